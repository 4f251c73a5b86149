/*
 * Keeps a Facebook score leaderboard. A new highscore is stored as pending and posted once a
 * session exists; then the app's score list is fetched, filtered to this app's namespace, sorted
 * and passed to OnScoresGet. init records what should happen after login, OnFacebookLogin carries
 * it out, and OnFacebookApiResponse routes each reply by _pendingApi, the name of the last call
 * started. Each listed player's profile picture then loads in its own coroutine and is reported
 * through OnThumbnailGet.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FBLeaderboardController : MonoBehaviour, Evsarix.Facebook.IFacebookSessionCallback, Evsarix.Facebook.IFacebookApiCallback
{
	public static event System.Action<string,Texture> OnThumbnailGet;
	public static event System.Action<List<ScoreInfo>> OnScoresGet;
	
	/// <summary>
	/// isCurrentPlayer compares Facebook ids against this value.
	/// </summary>
	public static string CurrentPlayerID;

	public string pictureURLPrefix = "http://graph.facebook.com/";
	
	/// <summary>
	/// Set by init and read when login completes: GetScore posts any pending score first and
	/// fetches scores afterwards, while PostScore only posts.
	/// </summary>
	public enum AfterTokenFetchAction { NULL, GetScore, PostScore};

	private static FBLeaderboardController _Instance;
	
	private List<ScoreInfo> _scoreInfos = new List<ScoreInfo>();
	private AfterTokenFetchAction _afterTokenFetchAction;
	private int _pendingToPostScore;
	/// <summary>
	/// Holds "getScore" or "postScore" for the last call started, because both calls report through
	/// the one OnFacebookApiResponse callback.
	/// </summary>
	private string _pendingApi = String.Empty;
	private bool _isReauthorizing;

	#region Main

	private CYNEVEL.GameDataManager gameDataManager;


	void Awake()
	{
		gameDataManager = CYNEVEL.GameDataManager.GetInstance ();

		// FindObjectsOfType counts this object too; when another exists, this one neither
		// persists, becomes _Instance nor subscribes to game events.
		if(FindObjectsOfType(typeof(FBLeaderboardController)).Length > 1)
		{
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		_Instance = this;
		addGameListeners();
		Evsarix.Evsarix.AddCallback(this);
	}

	public static FBLeaderboardController GetInstance()
	{
		return _Instance;
	}

	private void addGameListeners()
	{
		GameController.OnNewHighscore += onNewHighscore;
	}
	
	private void onNewHighscore(int score)
	{
		// The score waits in game data until a session exists; a stored 0 means nothing is
		// pending.
		gameDataManager.SetPendToPostHighestScore(score);
	}	
	
	public void OnFacebookLogin()
	{
		LogController.Log("fb logged in");
		int pendingScore = gameDataManager.GetPendToPostHighestScore();
		
		// With no requested action, login still posts a pending score.
		if(_afterTokenFetchAction == AfterTokenFetchAction.NULL)
		{
			if(pendingScore != 0)
			{
				FBLeaderboardController.GetInstance().postScore(pendingScore);
			}
		}
		else if(_afterTokenFetchAction == AfterTokenFetchAction.GetScore)
		{
			if(pendingScore != 0)
			{
				// The action stays GetScore here, so OnFacebookApiResponse fetches the scores once
				// the post is answered.
				postScore(pendingScore);
			}
			else
			{
				getScores();
				_afterTokenFetchAction = AfterTokenFetchAction.NULL;
			}
		}
		else if(_afterTokenFetchAction == AfterTokenFetchAction.PostScore)
		{
			postScore(pendingScore);
			_afterTokenFetchAction = AfterTokenFetchAction.NULL;
		}
		else
		{
			// other action
		}
	}

	public void OnFacebookLogout()
	{
		LogController.Log("fb logged out");
	}

    public void OnFacebookCancelLogin()
    {
		LogController.Log("fb login cancelled");
		_afterTokenFetchAction = AfterTokenFetchAction.NULL;
    }

	public void OnFacebookSessionFail(Exception e)
	{
		LogController.Log("fb session fail: " + e.Message);
		_afterTokenFetchAction = AfterTokenFetchAction.NULL;
	}
	
	/// <summary>
	/// Stores the action and runs it at once when a session exists; otherwise it starts a read
	/// login, and the action runs from OnFacebookLogin.
	/// </summary>
	public void init(AfterTokenFetchAction action)
	{
		Debug.Log("FB Leaderboard: init");
		_afterTokenFetchAction = action;
		if(Evsarix.Facebook.Facebook.IsLoggedIn())
		{
			OnFacebookLogin();
		}
		else
		{
			Evsarix.Facebook.Facebook.LoginForRead();
		}
	}
	
	private void getAccessToken()
	{
		Debug.Log("FB Leaderboard: getAccessToken");
	}
	
	private void onAppAccessTokenFetched(string token)
	{
		Debug.Log("FB Leaderboard: onAppAccessTokenFetched");
	}
	
	private void onAppAccessTokenExtended(DateTime? newDate)
	{			
		Debug.Log("FB Leaderboard: onAppAccessTokenExtended");
		getAccessToken();
	}	
	
	public void OnFacebookApiResponse(Hashtable response, Hashtable cargo)
	{
		int pendingScore = gameDataManager.GetPendToPostHighestScore();
		if(_pendingApi == "getScore")
		{
			onGetScoresCompleted(string.Empty, response);
			_pendingApi = string.Empty;
		}
		else if(_pendingApi == "postScore")
		{
			// Resetting the pending score to 0 keeps the next login from posting it again.
			gameDataManager.SetPendToPostHighestScore(0);
			
			if(_afterTokenFetchAction == AfterTokenFetchAction.GetScore)
			{
				getScores();
				_afterTokenFetchAction = AfterTokenFetchAction.NULL;
			}
		}
	}

	public void OnFacebookApiFail(Evsarix.Facebook.FacebookApiException e, Hashtable cargo)
	{
		// Clearing _pendingApi stops a later reply from being routed as this call.
		LogController.Log("FB Leaderboard: " + _pendingApi + " failed: " + e.Message);
		_pendingApi = string.Empty;
	}

	public void postScore(int score)
	{
		Debug.Log("FB Leaderboard: attempt PostScore: " + score);
		_pendingApi = "postScore";
		Hashtable parameters = new Hashtable();
		parameters["score"] = score;
		// Lists publish_actions as the permission this post requires.
		Evsarix.Facebook.Facebook.ExecuteApi("/me/scores", parameters, new ArrayList { "publish_actions" }, Evsarix.Facebook.HttpMethod.POST, null);
	}
	
	private void onPostScoreCompleted(bool result)
	{
		Debug.Log("FB Leaderboard: onPostScoreCompleted: " + result);
	}
	
	public void getScores()
	{
		Debug.Log("FB Leaderboard: getScores");
		_pendingApi = "getScore";
		Evsarix.Facebook.Facebook.ExecuteApi("/" + AppConfigController.GetCurrentAppConfig().facebookID + "/scores", null, null, Evsarix.Facebook.HttpMethod.GET, null);
	}
	
	private void onGetScoresCompleted(string key, object values)
	{
		Debug.Log("FB Leaderboard: onGetScoresCompleted: " + key);
		_scoreInfos = new List<ScoreInfo>();
		
		// Entries are expected under "data"; without it, the reply is logged key by key and no
		// event is raised.
		ArrayList items = (values as Hashtable)["data"] as ArrayList;
		bool containValidInfo = false;
		bool isValid;
		if(items == null)
		{
			Debug.Log("FB Leaderboard: onGetScoresCompleted invalid result");
			LogController.Log("FB Leaderboard: onGetScoresCompleted invalid result");
			string info = string.Empty;
			foreach(DictionaryEntry entry in values as Hashtable)
			{
				info += entry.Key + " " + entry.Value + "\n";
			}
			LogController.Log(info);
			return;
		}

		foreach(object item in items)
		{
			ScoreInfo si = new ScoreInfo();
			isValid = true;
			
			if(item is Hashtable)
			{
				// Takes the score from the "score" key, and id, name and namespace from nested
				// tables; an entry whose namespace differs from the app's facebookNamespace is
				// dropped.
				foreach(DictionaryEntry entry in item as Hashtable)
				{
					if(entry.Key.ToString() == "score")
					{
						si.score = entry.Value.ToString();
						containValidInfo = true;
					}
					if(entry.Value is Hashtable)
					{
						foreach(DictionaryEntry nsEntry in entry.Value as Hashtable)
						{
							if(nsEntry.Key.ToString() == "namespace")
							{
								if(nsEntry.Value.ToString() != AppConfigController.GetCurrentAppConfig().facebookNamespace)
								{
									isValid = false;
									break;
								}
							}
							else if(nsEntry.Key.ToString() == "id")
							{
								si.fbID = nsEntry.Value.ToString();
							}
							else if(nsEntry.Key.ToString() == "name")
							{
								si.name = nsEntry.Value.ToString();
							}
						}
					}
					
					if(!isValid)
					{
						break;
					}
				}
			}
			
			if(isValid)
			{
				_scoreInfos.Add(si);
			}
		}
		
		// CompareTo negates the integer comparison, so the list runs from highest to lowest score,
		// with "120" before "80".
		_scoreInfos.Sort();
		foreach(ScoreInfo scoreInfo in _scoreInfos)
		{
			getThumbnail(scoreInfo.fbID);
		}
		
		// OnScoresGet fires only when at least one entry carried a score.
		if(containValidInfo && OnScoresGet != null)
		{
			foreach(ScoreInfo s in _scoreInfos)
			{
				LogController.Log(s.fbID + " " + s.name + " " + s.score + " " + s.thumbnail);
			}
			LogController.Log("score get: ");
			OnScoresGet(_scoreInfos);
		}
	}
	
	#endregion
	
	#region Score
	
	public class ScoreInfo : IComparable<ScoreInfo>
	{
		public string fbID;
		public string name;
		public string score;
		public Texture thumbnail;
		
		public int CompareTo(ScoreInfo scoreInfo)
		{
			// Parses both strings on every comparison, so a non-numeric score throws a
			// FormatException during Sort.
			return - int.Parse(score).CompareTo(int.Parse(scoreInfo.score));
		}
	}
	
	public bool isCurrentPlayer(string fbID)
	{
		return (FBLeaderboardController.CurrentPlayerID == fbID);
	}
	
	#endregion
	
	
	#region Thumbnail
	
	public void getThumbnail(string fbID)
	{
		StartCoroutine(startGetThumbnail(fbID));
	}
	
	private IEnumerator startGetThumbnail(string fbID)
	{
		// With redirect=false the endpoint answers with JSON describing the picture rather than
		// the image, so the image URL is read from data.url.
		WWW www = new WWW(pictureURLPrefix + fbID + "/picture?redirect=false");
				
		yield return www;
		
		if(www.error == null)
		{
			var table = (MiniJSON.jsonDecode(www.text) as Hashtable);
			if(table.Contains("data"))
			{
				var data = (table["data"] as Hashtable);
				if(data.Contains("is_silhouette"))
				{
					bool isSil = (bool)data["is_silhouette"];
					
					// Default silhouette pictures are not downloaded and raise no event.
					if(!isSil)
					{
						if(data.Contains("url"))
						{
							var url = data["url"] as string;
							
							WWW www_img = new WWW(url);
							
							yield return www_img;
							if(www_img.error == null)
							{
								if(OnThumbnailGet != null)
								{
									OnThumbnailGet(fbID, www_img.texture);
								}
							}
							// Both WWW objects are disposed after use to release their downloads.
							www_img.Dispose();
						}
					}
					else
					{
						LogController.Log("try parse error: " + www.text);
					}
				}
			}
			else
			{
				LogController.Log("table not contain error: " + www.text);
			}
		}
		else
		{
			Debug.Log(www.error);
			LogController.Log("www error: " + www.error);
		}
		www.Dispose();
	}
	
	#endregion
}
