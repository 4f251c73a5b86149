/*
 * Popup close button. On each enable it loads the "generic" clip and applies the saved sound
 * volume to its AudioSource. On click it plays that clip and asks MenuController to close the
 * popup.
 */
using UnityEngine;
using SimpleJSON;
using CYNEVEL;

public class PopUpBtn : MonoBehaviour {
	private const string TAG = "PopUpBtn";
	
	private AudioClip audioActivate;
	
	private GameDataManager gameDataManager;
	
	
	// Use this for initialization
	void Awake()
	{
		gameDataManager = GameDataManager.GetInstance();
	}
	
	void OnEnable()
	{
		audioActivate = AudioContainer.getAudioClip("generic");
		
		audio.volume = gameDataManager.GetSettingSoundVolume();
		audio.clip = audioActivate;
	}
	
	void OnClick () 
	{
		Debug.Log("PopUpBtn on back button pop up!!!! ");
		
		//pop sound on back btn onclick
		if(audio.clip != null)
		{
			audio.Play();
		}
		
		MenuController.ClosePopUp();
	}
}
