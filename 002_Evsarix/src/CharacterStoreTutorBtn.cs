/*
 * Advances the character store tutorial one page on each click and plays the named sound; the clip
 * is looked up, and the volume set from saved settings, each time the button is enabled.
 */
using UnityEngine;
using CYNEVEL;

public class CharacterStoreTutorBtn : MonoBehaviour 
{
	public string audioName = "generic";
	
	private AudioClip audioClip;

    GameDataManager gameDataManager;
	
	void Awake()
	{
        gameDataManager = GameDataManager.GetInstance();
    }
	
	void OnEnable()
	{
		audioClip = AudioContainer.getAudioClip(audioName);
        gameObject.audio.volume = gameDataManager.GetSettingSoundVolume();
	}
	
	void OnClick()
	{
		CharacterShopController.GetInstance().clickedTutorNextPage();
		audio.clip = audioClip;
		if (audio.clip != null)
		{
			audio.Stop();
			audio.Play();
		}
	}
}
