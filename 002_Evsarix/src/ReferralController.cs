/*
 * Manages the player's referral code and referred-friend rewards. On startup it creates and stores
 * a six-character hex code with a checksum digit if none is saved, and a coroutine keeps probing
 * two URLs to track connectivity. Submitting a friend's code adds one referred friend.
 * checkReferral instead adds random friends for each elapsed day. Both paths end in
 * updateReferralStatus, which redraws the reward markers, friend count and code-entry panels from
 * GameDataManager.
 */
using UnityEngine;
using System.Collections;
using CYNEVEL;
using System.Collections.Generic;
using System;

/// <summary>
/// Pairs a reward with the referred-friend count that unlocks it.
/// </summary>
[System.Serializable]
public class ReferralRewardInfo{
	public ReferralReward reward;
	public int friends;
}

public class ReferralController : MonoBehaviour {
	
	public static System.Action OnVerificationFailed;
	public static System.Action OnVerificationSucceeded;

	public static System.Action<ReferralReward> OnReferralSuccess;
	public static System.Action<List<ReferralReward>> OnReferralReward;
	public static System.Action<int> OnNewFriends;

	private static ReferralController _instance;
	public UILabel uil_referralCode;

	/// <summary>
	/// Parallel to rewardStatus by index, so rewardStatus needs at least as many entries as
	/// rewards, because updateReferralStatus indexes it with the rewards index.
	/// </summary>
	public ReferralRewardInfo[] rewards;
	public GameObject[] rewardStatus;

	public GameObject codeEnterSet;
	public GameObject nonCodeEnterSet; 

	public UILabel inputLabel;

	public UILabel uil_fdNum;
	public UILabel uil_fd_label;

	/// <summary>
	/// Weights for how many friends one simulated day adds, indexed by that count: index 0 adds
	/// none and index 4 adds four. They need not sum to 1, since checkReferral draws against their
	/// total.
	/// </summary>
	public float[] chanceReferral = new float[]{0.35f,0.35f,0.2f,0.08f,0.02f };

	public string pingURL = "http://www.google.com";
	public string pingURL2 = "http://www.baidu.com";

	/// <summary>
	/// Written by the TestConnection coroutine and read before any referral check or submission. It
	/// is false until the first probe completes.
	/// </summary>
	bool IsThereConnection;
	bool WasThereConnection;

	Hashtable fbParams = new Hashtable ();

	public UIDraggablePanel panel;

	public UISprite uis_reward_icon;
	public UILabel uis_reward_amounts;
	public UILabel uis_reward_label;

	private GameDataManager gameDataManager;

	/// <summary>
	/// Returns the instance set in Awake, so it is null before any ReferralController has awoken.
	/// </summary>
	public static ReferralController GetInstance(){
		return _instance;
	}

	// Use this for initialization

	void Awake(){
		gameDataManager = GameDataManager.GetInstance ();
		_instance = this;
		StartCoroutine (TestConnection ());
	}
	void Start () {
		string curReferralCode = gameDataManager.GetReferralCode ();

		// A stored empty string means there is no code yet, so one is generated once and
		// persisted; later launches reuse it.
		if (curReferralCode == string.Empty) {
			curReferralCode = generateReferralCode ();
			gameDataManager.SetReferralCode (curReferralCode);
			Debug.Log ("REFERRALCONTROLLER: PLAYERDATA: referralCode: " + curReferralCode);
		}

		if (uil_referralCode) {
			uil_referralCode.text = curReferralCode;
		}

		updateReferralStatus ();
	}
	private bool d_test;
	private int d_fdNum;
	private bool d_shared;
	// Update is called once per frame
	void Update () {
	}
	void OnApplicationPause(bool b){
	}

	/// <summary>
	/// Builds five random hex digits, then inserts at position 1 a checksum equal to their sum mod
	/// 16. Example: digits 3A0F2 sum to 3+10+0+15+2=30, and 30 % 16 = 14 = E, giving 3EA0F2.
	/// </summary>
	private string generateReferralCode(){
		string code = string.Empty;

		for (int i = 0; i < 5; i++) {
			code += UnityEngine.Random.Range (0, 16).ToString ("X");
		}

		string s = code.Substring (0, 5);
		int j = 0;
		for (int i = 0; i < 5; i++) {
			j += int.Parse (s.Substring (i, 1),System.Globalization.NumberStyles.HexNumber);
		}

		return (s.Substring (0, 1) + (j  % 16).ToString ("X") + s.Substring (1, 4)).ToUpper();
	}

	/// <summary>
	/// Accepts a six-character hex code whose second character equals the sum of the other five mod
	/// 16. It rejects the player's own code, ignoring case. Tracing 3EA0F2: skipping index 1,
	/// 3+10+0+15+2=30 and 30 % 16 = 14, which matches E. Any non-hex character returns false.
	/// </summary>
	private bool verifyReferralCode(string code ){
		string pCode = gameDataManager.GetReferralCode ();

		if (code.Length != 6) {
			return false;
		}

		if (pCode.ToLower () == code.ToLower ()) {
			//not verify code of user self
			return false;
		}

		int sum = 0;
		for (int i = 0; i < 6; i++) {
			if (i == 1) {
				continue;
			}

			int r = 0;
			if (!int.TryParse (code.Substring (i, 1), System.Globalization.NumberStyles.HexNumber, null, out r)) {
				return false;
			}
			sum += r;
		}

		int j = 0;
		if (!int.TryParse (code.Substring (1, 1), System.Globalization.NumberStyles.HexNumber, null, out j)) {
			Debug.LogWarning ("j false");
			return false;
		}

		if (sum % 16 != j) {
			Debug.LogWarning ("% false " + sum + " " + j);
			return false;
		}

		Debug.LogWarning ("" + sum + " " + j);

		return true;
	}

	/// <summary>
	/// Runs only with a connection and once the code has been shared. For each whole day since the
	/// last check, and only while the total stays under 20, it adds a weighted-random count of
	/// friends. It then grants every reward whose threshold is above the old count and at or below
	/// the new one.
	/// </summary>
	private void checkReferral(){
		bool isCodeSubmit = gameDataManager.GetIsReferralCodeShared ();
		int curReferralNum = gameDataManager.GetRefferedFriends ();
		string lastCheckDate = gameDataManager.GetLastTimeCheckReferral ();

		if (!IsThereConnection) {
			return;
		}


		if (!isCodeSubmit) {
			return;
		}

		int newReferralNum = curReferralNum;
		int oriReferralNum = newReferralNum;
		if (newReferralNum >= 20) {
			return;
		}

		// The first call only records a timestamp, so friends start accruing from the next day.
		if (lastCheckDate == string.Empty) {
			gameDataManager.SetLastTimeCheckReferral (System.DateTime.Now.ToString ());
			return;
		}

		System.DateTime lastCheck = System.DateTime.Parse (lastCheckDate);

		// Days roll over at 4:00 rather than midnight, so a time before 4 counts as the previous
		// day. A check at 2:00 and another at 23:00 on the same calendar date are therefore one
		// day apart.
		if(lastCheck.Hour < 4){
			lastCheck = lastCheck.AddDays (-1);
		}
		DateTime dteLastCheckDate = new DateTime(lastCheck.Year, lastCheck.Month, lastCheck.Day);
		System.DateTime curDate = System.DateTime.Now;
		if(curDate.Hour < 4){
			curDate = curDate.AddDays (-1);
		}
		DateTime dteCurDate = new DateTime(curDate.Year, curDate.Month, curDate.Day);
		double numOfDay = dteCurDate.Subtract (dteLastCheckDate).TotalDays;
		if (numOfDay < 1) {
			return;
		}

		float totalChanceReferral = 0f;
		for (int i = 0; i < chanceReferral.Length; i++) {
			totalChanceReferral += chanceReferral [i];
		}

		// Each day draws r in [0, total) and walks the cumulative weights. With the defaults, r =
		// 0.5 passes 0.35 and stops below 0.70, adding one friend. The clamp keeps the count at or
		// below 20.
		for (; numOfDay >= 1 && newReferralNum < 20; numOfDay--) {
			float r = UnityEngine.Random.Range (0.0f, totalChanceReferral);
			float c = 0f;
			for (int i = 0; i < chanceReferral.Length; i++) {
				c += chanceReferral [i];
				if(r<c){
					newReferralNum = Mathf.Clamp (newReferralNum + i,newReferralNum,20);
					Debug.LogWarning ("add fd: " + i);
					break;
				}
			}
		}


		gameDataManager.SetLastTimeCheckReferral (System.DateTime.Now.ToString ());
		gameDataManager.SetRefferedFriends (newReferralNum);

		List<ReferralReward> newRewards = new List<ReferralReward> ();
		for (int i = 0; i < rewards.Length; i++) {
			// A reward fires only if this call crossed its threshold, so rewards reached earlier
			// are not granted again.
			if (oriReferralNum < rewards [i].friends && rewards [i].friends <= newReferralNum) {
				newRewards.Add (rewards [i].reward);
				receiveReward (rewards [i].reward);
			}
		}

		updateReferralStatus ();
	}

	/// <summary>
	/// Every 10 seconds it tests the first URL and tries the second only if the first fails.
	/// IsThereConnection is true when either request finishes with no error. With d_test set, no
	/// probe runs and the flag keeps its last value.
	/// </summary>
	IEnumerator TestConnection() {
		while(true){
		if(d_test) {
			yield return true;
			yield return new WaitForSeconds(10f);
		}else {
			//Test Ping
			WWW testPing = new WWW(pingURL);
			yield return testPing;
			IsThereConnection = string.IsNullOrEmpty(testPing.error);
			testPing.Dispose();

			if (!IsThereConnection) {
				WWW test2Ping = new WWW(pingURL2);
				yield return test2Ping;
				IsThereConnection = string.IsNullOrEmpty(test2Ping.error);
				test2Ping.Dispose();
			}

			//Wait 10 seconds for next test
			yield return new WaitForSeconds(10f);
		}
		}
	}


	/// <summary>
	/// Clears the input and requires a connection. It then rejects codes that fail the checksum or
	/// appear in the saved list. An accepted code is appended to that PlayerPrefs list with an
	/// underscore separator, raises OnVerificationSucceeded and adds one referred friend.
	/// </summary>
	private void submitReferralCode(string code){
		inputLabel.text = string.Empty;

		if (!IsThereConnection) {
			MenuController.ShowPopUP (Localization.instance.Get ("Please ensure you are connected to the Internet"));
			return;
		}

		// The duplicate test is a case-insensitive substring match against the whole
		// underscore-joined string.
		if (verifyReferralCode (code) && !PlayerPrefs.GetString ("REFERRAL_SubmittedCodes", string.Empty).ToUpper ().Contains (code.ToUpper ())) {
		

			string curSubmitCode = PlayerPrefs.HasKey ("REFERRAL_SubmittedCodes") ? PlayerPrefs.GetString ("REFERRAL_SubmittedCodes", string.Empty) + "_" : string.Empty;

			PlayerPrefs.SetString ("REFERRAL_SubmittedCodes", curSubmitCode + code);

			if (OnVerificationSucceeded != null) {
				OnVerificationSucceeded.Invoke ();
			}

			gameDataManager.UpdateRefferedFriends (1);
			int num = gameDataManager.GetRefferedFriends ();

			List<ReferralReward> newRewards = new List<ReferralReward> ();
			for (int i = 0; i < rewards.Length; i++) {
				// Here a reward needs exact equality, because each accepted code raises the count
				// by exactly one. For example, going from 4 to 5 grants only rewards set at 5.
				if (num == rewards [i].friends) {
					receiveReward (rewards [i].reward);
				}
			}

			updateReferralStatus ();

		} else {

			if (OnVerificationFailed != null) {
				OnVerificationFailed.Invoke ();
			}

			MenuController.ShowPopUP (Localization.instance.Get ("The referral code is invalid."));
		}
	}

	void OnSubmit(){
		submitReferralCode (inputLabel.text);
	}

	/// <summary>
	/// Editor context-menu check that a freshly generated code passes verifyReferralCode.
	/// </summary>
	[ContextMenu("code")]
	void d_gen(){
		string code = generateReferralCode ();
		bool b = verifyReferralCode (code);
		Debug.LogWarning (code + " " + b);
	}

	/// <summary>
	/// Redraws the page from the saved friend count. Each reward marker is on once its threshold is
	/// reached. The label reads singular only at exactly 1, and both count and label are hidden at
	/// 0. The code-entry set swaps with the other set once a code has been entered. Missing
	/// references are logged instead of used.
	/// </summary>
	void updateReferralStatus(){
		int num = gameDataManager.GetRefferedFriends ();
		for (int i = 0; i < rewards.Length; i++) {
			if (rewards [i].friends <= num) {
				rewardStatus [i].SetActive (true);
			} else {
				rewardStatus [i].SetActive (false);
			}
		}

		if (uil_fdNum)
			uil_fdNum.text = num.ToString ();
		else
			Debug.LogError ("NullReferenceException: uil fdnum");

		if (uil_fd_label)
		{
			if(num == 1)
				uil_fd_label.text = Localization.instance.Get("Friend");
			else
				uil_fd_label.text = Localization.instance.Get("Friends");
		}
		else
		{
			Debug.LogError ("NullReferenceException: uil fd label");
		}

		if (num == 0)
		{
			if (uil_fdNum)
				uil_fdNum.gameObject.SetActive (false);
			else
				Debug.LogError ("NullReferenceException: uil fdnum");

			if (uil_fd_label)
				uil_fd_label.gameObject.SetActive (false);
			else
				Debug.LogError ("NullReferenceException: uil fd label");
		}
		else
		{
			if (uil_fdNum)
				uil_fdNum.gameObject.SetActive (true);
			else
				Debug.LogError ("NullReferenceException: uil fdnum");

			if (uil_fd_label)
				uil_fd_label.gameObject.SetActive (true);
			else
				Debug.LogError ("NullReferenceException: uil fd label");
		}

		bool b = gameDataManager.GetIsReferralCodeEntered ();
		if (b) {
			if (codeEnterSet)
				codeEnterSet.SetActive (false);
			else
				Debug.LogError ("NullReferenceException: codeEnterSet");
				
			if (nonCodeEnterSet)
				nonCodeEnterSet.SetActive (true);
			else
				Debug.LogError ("NullReferenceException: nonCodeEnterSet");
		} else {
			if (codeEnterSet)
				codeEnterSet.SetActive (true);
			else
				Debug.LogError ("NullReferenceException: codeenterset");
			
			if (nonCodeEnterSet)
				nonCodeEnterSet.SetActive (false);
			else
				Debug.LogError ("NullReferenceException: noncodeenterset");
		}
	}

	/// <summary>
	/// Applies one reward through GameDataManager and fills the success popup's icon, amount and
	/// label before opening it. A value with no matching case grants nothing but still opens the
	/// popup with its previous contents.
	/// </summary>
	void receiveReward(ReferralReward reward){
		Debug.Log ("r " + reward.ToString ());
		switch (reward) { 
		case ReferralReward.Gem_1:
			gameDataManager.UpdateGem (1);

			uis_reward_amounts.text = "1";
			uis_reward_label.text = Localization.instance.Get ("Gem");
			uis_reward_icon.spriteName = "popup_iap_gem1";

			break;
		case ReferralReward.Gem_5:
			gameDataManager.UpdateGem (5);

			uis_reward_amounts.text = "5";
			uis_reward_label.text = Localization.instance.Get ("Gem");
			uis_reward_icon.spriteName = "popup_iap_gem1";
			break;
		case ReferralReward.cha_7:
			gameDataManager.SetCharacterUnlocked ("Puppy_7", true);

			uis_reward_amounts.text = Localization.instance.Get("Puppy");
			uis_reward_label.text = Localization.instance.Get("Lucky");
			uis_reward_icon.spriteName = "referral_char_2";
			break;

		case ReferralReward.cha_6:
			gameDataManager.SetCharacterUnlocked ("Puppy_6", true);

			uis_reward_amounts.text = Localization.instance.Get("Puppy");
			uis_reward_label.text = Localization.instance.Get("Cloudy");
			uis_reward_icon.spriteName = "referral_char_1";
			break;

		case ReferralReward.cha_cos_3:
			gameDataManager.SetCharacterUnlocked ("Puppy_Cos_3", true);

			uis_reward_amounts.text = Localization.instance.Get("Puppy");
			uis_reward_label.text = Localization.instance.Get("Bee");
			uis_reward_icon.spriteName = "referral_char_3";
			break;

		case ReferralReward.cha_10:
			gameDataManager.SetCharacterUnlocked ("Puppy_10", true);

			uis_reward_amounts.text = Localization.instance.Get("Cocker");
			uis_reward_label.text = Localization.instance.Get("Cookie");
			uis_reward_icon.spriteName = "referral_char_4";
			break;

		case ReferralReward.cha_14:
			gameDataManager.SetCharacterUnlocked ("Puppy_14", true);

			uis_reward_amounts.text = Localization.instance.Get("Jindo");
			uis_reward_label.text = Localization.instance.Get("Kimchi");
			uis_reward_icon.spriteName = "referral_char_5";
			break;

		case ReferralReward.Coin_1000:
			// Coin rewards raise both the spendable currency and the running coin total.
			gameDataManager.UpdateCurrency (1000);
			gameDataManager.UpdateTotalCoins (1000);

			uis_reward_amounts.text = "1000";
			uis_reward_label.text = Localization.instance.Get ("Coins");
			uis_reward_icon.spriteName = "popup_iap_coin1";
			break;
		case ReferralReward.Coin_500:
			gameDataManager.UpdateCurrency (500);
			gameDataManager.UpdateTotalCoins (500);

			uis_reward_amounts.text = "500";
			uis_reward_label.text = Localization.instance.Get ("Coins");
			uis_reward_icon.spriteName = "popup_iap_coin1";
			break;

		}

		MenuController.GetInstance ().AddView (UIViewType.Referral_success);
	}

	public void shareFB(){
	}

	public void test(){
	}
	public void OnFacebookDialogCancel(Hashtable cargo) {
	}

	public void OnFacebookDialogDialogResponse( Hashtable value, Hashtable cargo ) {
	}

	public void OnFacebookDialogFail( Exception e, Hashtable cargo ) {
	}

	void endAnimation(){
	}

	[ContextMenu("Emulate add friend")]
	void d_add(){
	}

	[ContextMenu("Set friend num")]
	void d_fd() {
	}

	[ContextMenu("Success")]
	void d_s(){
	}

	[ContextMenu("Test")]
	void d_t(){
	}

	void d_st(){
	}

	void OnG2UI(){
	}
}
