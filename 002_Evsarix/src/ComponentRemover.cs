/*
 * Editor helper that leaves a game object with only its Transform. The work runs from Update under
 * ExecuteInEditMode, and the flag is cleared afterwards so one tick of the box triggers one pass.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ComponentRemover : MonoBehaviour {

	//This variable will be editable in the inspector
	//You can still access the variable via script normally
	public bool activate = false;

	//This will hold all the attached components
	public Component[] componentCollection;

	void Start () {

	}

	//This will remove all components from a gameobject
	void RemoveAllComponents() {
		//Fill the componentCollection array with all components attached to this gameobject.
		componentCollection = GetComponents(typeof(Component));
		//Loop through them all, last first: a component that another one requires was added before it
		for (int i = componentCollection.Length - 1; i >= 0; i--){
			Component component = componentCollection[i];
			if (component is Transform) {
				//Transforms are kept
				Debug.Log("dnt delete transform");
			}
			else {
				// DestroyImmediate is needed because Destroy is not allowed in edit mode.
				DestroyImmediate(component);
			}
		}
		//resets activate to false so you can change it in the inspector again
		activate = false;
	}

	// Update is called once per frame
	void Update () {
		//If you click the checkbox, execute the function.
		//This way you can call this function in edit mode, since Start() isn't called in edit mode.
		if (activate) {
			RemoveAllComponents ();
		}
	}
}
