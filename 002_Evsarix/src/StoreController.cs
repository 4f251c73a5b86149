/*
 * Builds the consumable-item list of the store and plays purchase sounds. On Awake it empties the
 * grid and then creates one prefab per UtilMapping from the current scene setting. Each item gets
 * its mapping, its owned count, a reset local transform and a link to the shared draggable camera,
 * and then the grid is asked to lay them out. OnEnable sets the buttons for this screen and reads
 * the sound volume from settings. The two purchase handlers swap the clip on the required
 * AudioSource and play it.
 */
using UnityEngine;

/// <summary>
/// The handlers and OnEnable use gameObject.audio, so an AudioSource must be present on this
/// object.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class StoreController : MonoBehaviour
{
    public UIGrid utilsGrid;
    public GameObject utilsPrefab;

    public UIDraggableCamera uiCamera;
    public string chingAudioName_consumable = "ui_consumable";
    public string chingAudioName_purchase = "ui_purchase";
    AudioClip audioChing;

    public GameObject buttonBack;
    public GameObject buttonCharStore;

    CYNEVEL.GameDataManager gameDataManager;

    void Awake()
    {
        gameDataManager = CYNEVEL.GameDataManager.GetInstance();
        // Destroy takes effect at the end of the frame, so the old children are still under the
        // grid while the new ones are added.
        foreach (Transform child in utilsGrid.transform)
        {
            Destroy(child.gameObject);
        }
        UtilMapping[] maps = GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().utilMappings;

        for(int i = 0; i < maps.Length; i++)
        {
            // One list entry is made for each mapping, in array order; an empty array leaves the
            // grid empty.
            GameObject go = (GameObject)Instantiate(utilsPrefab);
            go.transform.parent = utilsGrid.transform;
            StoreUtil storeUtil = go.GetComponent<StoreUtil>();
            // The mapping is set first so that LoadUtils finds a non-null map and skips building
            // its own default.
            storeUtil.initFromMapping(maps[i]);
            storeUtil.LoadUtils();
            storeUtil.transform.parent = utilsGrid.transform;
            // Setting parent keeps the world transform, so the local scale, rotation and position
            // are reset to sit cleanly in the grid.
            storeUtil.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
            storeUtil.transform.localRotation = UnityEngine.Quaternion.identity;
            storeUtil.transform.localPosition = UnityEngine.Vector3.zero;
            // The prefab must carry a UIDragCamera; dragging an item then scrolls this camera.
            storeUtil.GetComponent<UIDragCamera>().draggableCamera = uiCamera;
         }
        utilsGrid.repositionNow = true;
    }

    // Use this for initialization
    void Start ()
    {
    }
	private void AddEventListener()
	{
		GameController.OnGUIEvent += OnGUIEvent;
	}
	
	private void RemoveEventListener()
	{
		GameController.OnGUIEvent -= OnGUIEvent;
	}
	
	private void ShowHideButtonBack(bool val)
	{
		buttonBack.gameObject.SetActive(val);
	}
	
	private void ShowCharStoreButton(bool val)
	{
		buttonCharStore.gameObject.SetActive(val);
	}

    private void HandlePurchaseControllerOnPowerupUpgraded(PowerupsController.PowerupType powerupType)
    {
        audioChing = AudioContainer.getAudioClip(chingAudioName_purchase);
        gameObject.audio.clip = audioChing;
        gameObject.audio.Play();
    }

    private void HandlePurchaseControllerOnUtilUpgraded(StoreUtil.UtilityType utilityType)
    {
        audioChing = AudioContainer.getAudioClip(chingAudioName_consumable);
        gameObject.audio.clip = audioChing;
        gameObject.audio.Play();
    }
	
	void OnEnable()
	{
        ShowHideButtonBack(false);
        ShowCharStoreButton(true);
        // Volume is read on every enable, so a settings change takes effect the next time the
        // store is shown.
        gameObject.audio.volume = gameDataManager.GetSettingSoundVolume();
    }
	
	private void OnGUIEvent(GuiEvents.GuiEventType type)
	{

	}
}
