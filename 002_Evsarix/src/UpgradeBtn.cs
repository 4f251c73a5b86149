/*
 * Runs one button on an item panel, whose type picks its action and sound. OnEnable chooses the
 * clip for the type and sets the volume from settings. OnClick logs an analytics event and calls
 * the matching UpgradeBtnController method: equipItem, upgradeItem or showInfoDesc. The sound
 * plays only when a clip was found, and for Upgrade only when upgradeItem returns true.
 */
using System;
using UnityEngine;

public class UpgradeBtn : MonoBehaviour
{

    public enum UpgradeBtnType { Upgrade, Enable, Info };
    public UpgradeBtnController upgradeBtnController;
    public UpgradeBtnType upgradeBtnType;

    public string upgradeAudioName = "ui_purchase";
    public string infoAudioName = "generic";
    public string enableAudioName = "ui_on_off_items";
    AudioClip audioClip;
    CYNEVEL.GameDataManager gameDataManager;
    // Use this for initialization
    void Awake ()
    {
        gameDataManager = CYNEVEL.GameDataManager.GetInstance();
	}

    void OnEnable()
    {
        // The clip is fixed each time the button is enabled; changing upgradeBtnType later takes
        // effect only on the next enable.
        switch (upgradeBtnType)
        {
            case UpgradeBtnType.Enable:
                audioClip = AudioContainer.getAudioClip(enableAudioName);
                break;
            case UpgradeBtnType.Info:
                audioClip = AudioContainer.getAudioClip(infoAudioName);
                break;
            case UpgradeBtnType.Upgrade:
                audioClip = AudioContainer.getAudioClip(upgradeAudioName);
                break;
        }
        gameObject.audio.volume = gameDataManager.GetSettingSoundVolume();
    }

    private void OnClick()
    {
        switch (upgradeBtnType)
        {
            case UpgradeBtnType.Enable:
                FlurryController.LogEvent("@ Clicked Enable/Disable Char Item");
                upgradeBtnController.equipItem();
                audio.clip = audioClip;
                if (audio.clip != null)
                {
                    // Stop before Play restarts the clip from the beginning on rapid clicks
                    // instead of letting two plays overlap.
                    audio.Stop();
                    audio.Play();
                }
                break;
            case UpgradeBtnType.Upgrade:
                FlurryController.LogEvent("@ Clicked Upgrade Char Item");
                // A failed upgrade stays silent, while Enable and Info always play their clip when
                // one exists.
                if (upgradeBtnController.upgradeItem() == true)
                {
                    audio.clip = audioClip;
                    if (audio.clip != null)
                    {
                        audio.Stop();
                        audio.Play();
                    }
                }
                break;
            case UpgradeBtnType.Info:
                FlurryController.LogEvent("@ Clicked Item Info");
                upgradeBtnController.showInfoDesc();
                audio.clip = audioClip;
                if (audio.clip != null)
                {
                    audio.Stop();
                    audio.Play();
                }
                break;
        }
    }
}
