/*
 * Settings-menu button whose action is chosen by gameSettingBtnType: support opens customer
 * support, more-games opens the app list, and the Facebook type toggles the login. Each click
 * plays the ching clip, then clickedBtn routes by type. Only a Facebook button registers itself as
 * a session callback in Awake. For that button, OnFacebookLogin and OnFacebookLogout rewrite its
 * label through updateBtnWording, which also runs on every enable so the text matches the session
 * state.
 */
using UnityEngine;
using CYNEVEL;

public class GameSettingsBtn : MonoBehaviour, Evsarix.Facebook.IFacebookSessionCallback {
    public GameSettingBtnType gameSettingBtnType;
    public UILabel uiLabel_BtnWording;
    private UILocalizeWithFont _UILocalizeWithFont_btnWording;

    public string chingAudioName = "generic";
    public string activateAudioName = "generic";

    private AudioClip audioChing;
    private AudioClip audioActivate;
    private GameDataManager gameDataManager;
    private EvsarixManager evsarixManager;

    public enum GameSettingBtnType {
        Support,
        LoginFb,
        MoreGame
    }


    void Awake() {
        this.gameDataManager = GameDataManager.GetInstance();
        this.evsarixManager = EvsarixManager.GetInstance();

        this.audioChing = AudioContainer.getAudioClip(this.chingAudioName);
        this.audioActivate = AudioContainer.getAudioClip(this.activateAudioName);
        // The localizer is fetched only for the Facebook type. updateBtnWording returns early for
        // the other types, so it never reads the unset field.
        if (gameSettingBtnType == GameSettingBtnType.LoginFb) {
            _UILocalizeWithFont_btnWording = uiLabel_BtnWording.GetComponent<UILocalizeWithFont>();
            Evsarix.Evsarix.AddCallback(this);
        }
    }
    void OnDestroy() {
        Evsarix.Evsarix.RemoveCallback(this);
    }
    void OnEnable() {
        // Volume is reapplied on every enable, so a changed sound setting takes effect the next
        // time the button is shown.
        this.gameObject.audio.volume = gameDataManager.GetSettingSoundVolume();
        updateBtnWording();
    }

    void OnClick() {
        this.audio.clip = audioChing;
        if (this.audio.clip != null) { this.audio.Play(); }
        this.clickedBtn();
    }

    #region Action
    private void clickedBtn() {
        switch (gameSettingBtnType) {
            case GameSettingBtnType.LoginFb:
                this.clickedFacebookBtn();
                
                break;
            case GameSettingBtnType.Support:
                evsarixManager.ShowCustomerSupport("customersupport");
                break;
            case GameSettingBtnType.MoreGame:
                evsarixManager.ShowMoreApps("moreapps");
                break;
        }
     
    }
    #region toggle FB button
    private void clickedFacebookBtn() {
		// While logged in, a click only logs out and returns, and the label is refreshed if the
		// session calls OnFacebookLogout. Otherwise login is started through the leaderboard
		// controller's init.
		if (Evsarix.Facebook.Facebook.IsLoggedIn()) {
			Evsarix.Facebook.Facebook.Logout();
			return;
		}
		FlurryController.LogEvent("@ Login Facebook From Options");
		FBLeaderboardController.GetInstance().init(FBLeaderboardController.AfterTokenFetchAction.NULL);
	}
	#endregion
    #region display text
	private void updateBtnWording () {
        if (gameSettingBtnType != GameSettingBtnType.LoginFb) {
            return;
        }
        if (uiLabel_BtnWording == null) {
            return;
        }
        // The key is picked from the live session state, so the label shows the Logout wording
        // while logged in and the Login wording otherwise, in the active language.
        _UILocalizeWithFont_btnWording.key = Evsarix.Facebook.Facebook.IsLoggedIn() ? "Logout Facebook" : "Login Facebook";
        _UILocalizeWithFont_btnWording.Localize();
	}
    #endregion
	#endregion
	#region FB SDK
    public void OnFacebookLogin() {
        Debug.Log("game setting btn login success");
        this.updateBtnWording();
    }
	
	public void OnFacebookLogout() {
        Debug.Log("game setting btn logout success");
        this.updateBtnWording();
	}

	public void OnFacebookCancelLogin () {
	}
	
	public void OnFacebookSessionFail (System.Exception e) {
	}
	#endregion
}
