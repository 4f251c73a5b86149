/*
 * Builds the Facebook friends leaderboard list. Entering the facebookList state shows the login
 * button when logged out; otherwise it shows the loading label and asks the leaderboard controller
 * for scores. When scores arrive, the old rows are destroyed and one row is created per score, and
 * thumbnails that arrive later are matched to rows by Facebook id. Returning to the start menu or
 * logging out destroys the rows.
 */
using UnityEngine;
using System.Collections.Generic;
using CYNEVEL;

public class FacebookRankingController : MonoBehaviour, Evsarix.Facebook.IFacebookSessionCallback {

	public GameObject facebookLoginBtn;
	public float btnDistance = -125;
	public Transform facebookBtnGenTran;
	public GameObject go_FacebookBtn;
	public UIDraggableCamera uiDragCam;
	public Material userMaterial;
	public TweenColor tc_Loading;
	public UILabel uiLabel_Loading;
	/// <summary>
	/// Created rows, kept in the same order as _scoreInfo so that the reset can find each row's id
	/// by index.
	/// </summary>
	private List<GameObject> _go_GenedBtn = new List<GameObject>();
	/// <summary>
	/// Maps a Facebook id to its row for placing thumbnails; for a repeated id, only the first row
	/// is kept.
	/// </summary>
	private Dictionary<string,FacebookBtnInfo> _facebookUserMap = new Dictionary<string, FacebookBtnInfo>();
	private List<FBLeaderboardController.ScoreInfo> _scoreInfo = new List<FBLeaderboardController.ScoreInfo>();
	private string currentPlayerBtnBgName = "UI_icon_v2";
	private string friendBtnBgName = "UI_icon_v";

	
	void Awake(){   
		addListener();
	}
	
	void OnDestroy(){   
		removeListener();
	}
	
	private void Init(){
		facebookLoginBtn.SetActive(!Evsarix.Facebook.Facebook.IsLoggedIn());
		if (Evsarix.Facebook.Facebook.IsLoggedIn()){
			loadingLeaderBoard();
			FBLeaderboardController.GetInstance().init(FBLeaderboardController.AfterTokenFetchAction.GetScore);
		}
	}

	private void addListener(){
		FBLeaderboardController.OnScoresGet += onScoreGet;
		FBLeaderboardController.OnThumbnailGet += onThmubnailGet;
		GameController.OnGameStateChanged += onGameStateChanged;
		Evsarix.Evsarix.AddCallback(this);
	}
	
	private void removeListener(){
		FBLeaderboardController.OnScoresGet -= onScoreGet;
		FBLeaderboardController.OnThumbnailGet -= onThmubnailGet;
		GameController.OnGameStateChanged -= onGameStateChanged;
		Evsarix.Evsarix.RemoveCallback(this);
	}
	
	private void onGameStateChanged(GameController.gameState oldState, GameController.gameState newState){
		if (newState == GameController.gameState.facebookList){ 
			Init();
			return;
		}
		if (newState == GameController.gameState.startMenu){
			resetFBFDScore();
			return;
		}
	}

	private void onScoreGet(List<FBLeaderboardController.ScoreInfo> ls){
		uiLabel_Loading.enabled = false;
		// Clears the previous rows while _scoreInfo still matches them, before genFacebookFdScore
		// replaces it.
		resetFBFDScore();
		genFacebookFdScore(ls);
	}
	
	private void onThmubnailGet(string id,Texture t){
		placeTexture(id,t);
	}
	
	public void OnFacebookLogin(){
		facebookLoginBtn.SetActive(false);
		loadingLeaderBoard();
	}
	
	public void OnFacebookLogout(){
		resetFBFDScore();
		facebookLoginBtn.SetActive(true);
	}
	
	public void OnFacebookCancelLogin(){
		facebookLoginBtn.SetActive(true);
	}
	
	public void OnFacebookSessionFail(System.Exception e){
		facebookLoginBtn.SetActive(true);
	}

	private void genFacebookFdScore(List<FBLeaderboardController.ScoreInfo> ls){
		_scoreInfo = ls;
		for (int i = 0 ; i<ls.Count ;i++){
			_go_GenedBtn.Add(Instantiate(go_FacebookBtn)as GameObject);
			_go_GenedBtn[i].transform.parent = facebookBtnGenTran;
			// Rows stack by btnDistance: with -125, the third row sits at y = -250.
			_go_GenedBtn[i].transform.localPosition = new Vector3(0,i*btnDistance,0);
			_go_GenedBtn[i].transform.localScale = new Vector3(1,1,1);

			FacebookBtnInfo info = _go_GenedBtn[i].GetComponent<FacebookBtnInfo>();
			UIDragCamera dc = _go_GenedBtn[i].GetComponent<UIDragCamera>();
			dc.draggableCamera = uiDragCam;
			info.uiLabel_Score.text = ls[i].score;
			info.uiLabel_UserName.text = ls[i].name;
			info.uiLabel_Rank.text = (i+1).ToString();
			// Each row gets its own material copy, so each row's picture can differ.
			Material m = Instantiate(userMaterial) as Material;
			info.uiTexture_UserPic.material = m;
			info.uiss_BackGround.spriteName = (FBLeaderboardController.GetInstance().isCurrentPlayer(ls[i].fbID))?currentPlayerBtnBgName:friendBtnBgName;
			if(!_facebookUserMap.ContainsKey(ls[i].fbID)){
				_facebookUserMap.Add(ls[i].fbID,info);
			}
		}
	}
	
	private void placeTexture(string s,Texture t){
		// Thumbnails for ids with no row, including any that arrive after a reset, are ignored.
		if (!_facebookUserMap.ContainsKey(s))
			return;
		_facebookUserMap[s].uiTexture_UserPic.gameObject.SetActive(true);
		_facebookUserMap[s].uiTexture_UserPic.mainTexture = t;
	}
	
	private void resetFBFDScore(){
		// Walks backwards so RemoveAt does not shift the rows still to be visited.
		for (int i = _go_GenedBtn.Count-1 ; i >=0  ; i--){
			Destroy(_go_GenedBtn[i]);
			_go_GenedBtn.RemoveAt(i);
			if (_facebookUserMap.ContainsKey(_scoreInfo[i].fbID)){
				_facebookUserMap.Remove(_scoreInfo[i].fbID);
			}
		}
		_scoreInfo = new List<FBLeaderboardController.ScoreInfo>();
	}
	
	public void loadingLeaderBoard(){
		// Does nothing while the loading label's object is inactive; otherwise it shows the label
		// fully opaque and restarts its colour tween forward.
		if (!uiLabel_Loading.gameObject.active)
			return;
		uiLabel_Loading.enabled = true;
		uiLabel_Loading.color = new Color(1,1,1,1);
		tc_Loading.Reset();
		tc_Loading.Play(true);
	}
}
