/*
 * Draws an immediate-mode test panel in which each button calls one SDK entry point (core, virtual
 * store, Facebook, app events, app state, takeovers, banner ads, push, Android test hooks).
 * Results are appended as color-tagged lines to a log string shown in a scrollable box on the
 * right. Start sets up banner zones and creates the callback and API-handler objects. Those
 * objects reach the SDK only when the "Add Callback" and "Register ApiHandler" buttons are
 * pressed. Both receive this component as IColorizedOutput and write into the same log through
 * print(text, color). MyApiHandler answers for "myApi", the method name the core "Execute Api"
 * button sends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Evsarix;
using Evsarix.BannerAd;
using Evsarix.Takeover;
using Evsarix.Facebook;
using Evsarix.AppEvent;
using Evsarix.AppState;
using Evsarix.VirtualStore;
using Evsarix.PushNotification;

/// <summary>
/// Implements IColorizedOutput so that MyCallback and MyApiHandler can append lines to this
/// component's on-screen log.
/// </summary>
public class EvsarixUnityDemo : MonoBehaviour, MyCallback.IColorizedOutput
{
	/// <summary>
	/// Minimum height in pixels passed to every button in the panel.
	/// </summary>
	const int buttonHeight = 40;

    /// <summary>
    /// Index into selStrings chosen by the selection grid; it starts at 0, which picks "test".
    /// </summary>
    int selection; 

	/// <summary>
	/// Immediate-mode GUI keeps no state between frames, so both scroll offsets are stored here and
	/// passed back into BeginScrollView on every OnGUI call.
	/// </summary>
	private  Vector2 buttonAreaScrollPosition = Vector2.zero;
	private  Vector2 textAreaScrollPosition = Vector2.zero;
    MyCallback callback;
	MyApiHandler apiHandler;
	string[] selStrings = new string[] {"test", "1", "2", "3", "4", "5"};
	/// <summary>
	/// Log buffer that grows with every print call and is never trimmed.
	/// </summary>
	string text = "Callback Debug Information\n";
	/// <summary>
	/// Contents of the three AppState text fields, kept across frames and used as arguments by the
	/// Get/Set/Save/Unset buttons.
	/// </summary>
	string owner = "owner";
	string name = "name";
	string value = "value";
	GUIStyle boxStyle;
	GUIStyle horizontalScrollbarStyle;
	GUIStyle verticalScrollbarStyle;
	
	/// <summary>
	/// Built on first access, which happens inside OnGUI where GUI.skin can be read. It copies the
	/// skin's box style, then uses a 20-point font, no word wrap so long log lines scroll sideways
	/// instead, and top-left alignment.
	/// </summary>
	public GUIStyle BoxStyle
	{
		get
		{
			if(null == boxStyle)
			{
				boxStyle = new GUIStyle(GUI.skin.box);
				boxStyle.fontSize = 20;
				boxStyle.wordWrap = false;
				boxStyle.alignment = TextAnchor.UpperLeft;
			}
			return boxStyle;
		}
	}
	/// <summary>
	/// Copy of the skin's horizontal scrollbar with its height fixed at 32 pixels, created once and
	/// reused by both scroll views.
	/// </summary>
	public GUIStyle HorizontalScrollbarStyle
	{
		get
		{
			if(null == horizontalScrollbarStyle)
			{
				horizontalScrollbarStyle = new GUIStyle(GUI.skin.horizontalScrollbar);
				horizontalScrollbarStyle.fixedHeight = 32;
			}
			return horizontalScrollbarStyle;
		}
	}
	/// <summary>
	/// Copy of the skin's vertical scrollbar with its width fixed at 32 pixels, created once like
	/// the horizontal one.
	/// </summary>
	public GUIStyle VerticalScrollbarStyle
	{
		get
		{
			if(null == verticalScrollbarStyle)
			{
				verticalScrollbarStyle = new GUIStyle(GUI.skin.verticalScrollbar);
				verticalScrollbarStyle.fixedWidth = 32;
			}
			return verticalScrollbarStyle;
		}
	}
	
	void Start () 
	{
		Takeovers.ShowBuiltinUI = true;
        BannerAds.SetDefaultBannerAd(BannerPosition.BOTTOM, BannerSize.SMALL, true);
        BannerAds.RegisterBannerAd("adZone", BannerPosition.TOP, BannerSize.SMALL, true);
		
		callback = new MyCallback(this);
		apiHandler = new MyApiHandler(this);
	}
	
	void OnGUI () 
	{

		GUILayout.BeginHorizontal();
		// Left pane: a scroll view two thirds of the screen wide and full height. Integer division
		// runs first, so a width of 1000 gives 1000/3 = 333, then 333*2 = 666 pixels.
		buttonAreaScrollPosition = GUILayout.BeginScrollView (buttonAreaScrollPosition, HorizontalScrollbarStyle, VerticalScrollbarStyle, GUILayout.Width(Screen.width/3*2), GUILayout.Height(Screen.height));
		GUILayout.BeginVertical();
	    GUILayout.Space(20);

		GUILayout.Label("Evsarix Core");
		
		GUILayout.BeginHorizontal();
		GUILayout.Space(20);
		if(GUILayout.Button("Add \nCallback", GUILayout.MinHeight(buttonHeight))) 
		{
			Evsarix.Evsarix.AddCallback(callback);
		}
		GUILayout.Space(20);
		if(GUILayout.Button("Get \nDeviceId", GUILayout.MinHeight(buttonHeight))) 
		{
			// Calls this class's two-argument print, so the text goes to the on-screen log rather
			// than the Unity console.
			print("DeviceId = " + Evsarix.Evsarix.Instance.GetDeviceId().ToString(), "yellow");
		}
		GUILayout.Space(20);
		if(GUILayout.Button("Get \nCargo", GUILayout.MinHeight(buttonHeight))) 
		{
			// Cargo is serialized to JSON with MiniJSON so the whole structure shows as one log
			// line.
			print("Cargo = " + MiniJSON.jsonEncode(Evsarix.Evsarix.Instance.GetCargo()), "yellow");
		}
		GUILayout.Space(20);
		if(GUILayout.Button("IsReady?", GUILayout.MinHeight(buttonHeight))) 
		{
			print("IsReady = " + Evsarix.Evsarix.Instance.IsReady, "yellow");
		}
        GUILayout.EndHorizontal();
		
		GUILayout.Space(10);
        GUILayout.BeginHorizontal();
		GUILayout.Space(20);
		if(GUILayout.Button("Register\nApiHandler", GUILayout.MinHeight(buttonHeight))) 
		{
			Evsarix.Evsarix.RegisterApiHandler(apiHandler);
		}
		GUILayout.Space(20);
        if (GUILayout.Button("Execute Api", GUILayout.MinHeight(buttonHeight)))
        {
            Hashtable payload = new Hashtable();
            payload.Add("someId", "123456");
            // The method name "myApi" is the one MyApiHandler.GetApiMethod returns.
            Evsarix.Evsarix.ExecuteApi("myApi", payload);
        }
		GUILayout.EndHorizontal();
		
		GUILayout.Space(20);

		GUILayout.Label("VirtualStore");
        GUILayout.BeginHorizontal();
        selection = GUILayout.SelectionGrid(selection, selStrings, 6);
		GUILayout.Space(20);
        if (GUILayout.Button("Purchase", GUILayout.MinHeight(buttonHeight)))
        {
            VirtualStore.Purchase(selStrings[selection]);
        }
		GUILayout.Space(20);
        if (GUILayout.Button("Restore", GUILayout.MinHeight(buttonHeight)))
        {
            VirtualStore.Restore();
        }
		GUILayout.Space(20);
        if (GUILayout.Button("Query \nProductPackages", GUILayout.MinHeight(buttonHeight)))
        {
            VirtualStore.QueryProductPackages();
            // Only writes a note to the Unity console; query results are not printed here.
            Debug.Log("Query ProductPackages 100points");
        }
		GUILayout.Space(20);
        if (GUILayout.Button("Query \nProducts", GUILayout.MinHeight(buttonHeight)))
        {
            VirtualStore.QueryProducts();
            Debug.Log("Query Product");
        }
        GUILayout.EndHorizontal();
		
		GUILayout.Space(20);			
		GUILayout.Label("Facebook");
		GUILayout.BeginHorizontal();
		GUILayout.Space(20);
        if (GUILayout.Button("Log in", GUILayout.MinHeight(buttonHeight)))
        {
            Evsarix.Facebook.Facebook.LoginForRead();
        }
		GUILayout.Space(20);
        if (GUILayout.Button("Log out", GUILayout.MinHeight(buttonHeight)))
        {
            Evsarix.Facebook.Facebook.Logout();
        }
		GUILayout.Space(20);
        if (GUILayout.Button("Show \nDialog", GUILayout.MinHeight(buttonHeight)))
        {
			// Opens the "feed" dialog with two empty parameter tables.
			Evsarix.Facebook.Facebook.ShowDialog("feed", new Hashtable(), new Hashtable());
        }
		GUILayout.Space(20);
        if (GUILayout.Button("Execute \nApi", GUILayout.MinHeight(buttonHeight)))
        {
			// FQL query for the uid, name and square picture of one friend of the current user. It
			// is sent as parameter "q" with GET, together with a request for "publish_actions".
			string fql = "SELECT uid, name, pic_square FROM user WHERE uid IN (SELECT uid2 FROM friend WHERE uid1 = me() LIMIT 1)";
			Hashtable payload = new Hashtable();
			payload.Add("q", fql);
			ArrayList permissions = new ArrayList(new string[]{"publish_actions"});
			Evsarix.Facebook.Facebook.ExecuteApi("/fql", payload, permissions, HttpMethod.GET, null);
        }
		GUILayout.Space(20);
        if (GUILayout.Button("Snapshot and\nUpload Photo", GUILayout.MinHeight(buttonHeight)))
        {
			// Runs as a coroutine because taking the screenshot and waiting for its file spans
			// several frames.
			StartCoroutine(SnapshotAndUploadPhoto());
        }
		GUILayout.EndHorizontal();

		GUILayout.Space(20);
		
		GUILayout.Label("AppEvent");
        GUILayout.BeginHorizontal();			
		GUILayout.Space(20);
        if (GUILayout.Button("featured", GUILayout.MinHeight(buttonHeight)))
        {
            AppEvents.Report("featured");
		}
		GUILayout.Space(20);
        if (GUILayout.Button("offers", GUILayout.MinHeight(buttonHeight)))
        {
            AppEvents.Report("offers");
		}
		GUILayout.Space(20);
        if (GUILayout.Button("moreapps", GUILayout.MinHeight(buttonHeight)))
        {
            AppEvents.Report("moreapps");
		}
		GUILayout.Space(20);
        if (GUILayout.Button("adZone", GUILayout.MinHeight(buttonHeight)))
        {
            AppEvents.Report("adZone");
		}
		GUILayout.Space(20);
        if (GUILayout.Button("customersupport", GUILayout.MinHeight(buttonHeight)))
        {
            AppEvents.Report("customersupport");
        }
        GUILayout.EndHorizontal();

        GUILayout.Label("AppState");
		GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Label("owner", GUILayout.MaxWidth(50));
        owner = GUILayout.TextField(owner);
		GUILayout.Space(20);
        GUILayout.Label("name", GUILayout.MaxWidth(50));
        name = GUILayout.TextField(name);
		GUILayout.Space(20);
        GUILayout.Label("value", GUILayout.MaxWidth(50));
        value = GUILayout.TextField(value);
        GUILayout.EndHorizontal();

		GUILayout.Space(10);
		
        GUILayout.BeginHorizontal();
		GUILayout.Space(20);
        if (GUILayout.Button("Get", GUILayout.MinHeight(buttonHeight)))
        {
            // Every AppState button wraps its call in the same pattern. An AppStateException is
            // written to the log in red, and any other exception type escapes OnGUI.
            try
            {
                print(string.Format("AppState, owner={0},name={1},value={2}", owner, name, AppState.Get(owner, name)), "white");
            }
            catch (AppStateException e)
            {
                print(e.ToString(), "red");
            }
        }
		GUILayout.Space(20);
        if (GUILayout.Button("Set", GUILayout.MinHeight(buttonHeight)))
        {
            try
            {
                AppState.Set(owner, name, value); 
                print(string.Format("AppState, owner={0}, name={1}, value={2} set", owner, name, value), "white");
            }
            catch (AppStateException e)
            {
                print(e.ToString(), "red");
            }	
        }
		GUILayout.Space(20);
        if (GUILayout.Button("ContainsName", GUILayout.MinHeight(buttonHeight)))
        {
            try
            {
                bool containsName = AppState.ContainsName(owner, name);
                print(string.Format("AppState, owner={0},name={1},contains={2}", owner, name, containsName), "white");
            }
            catch (AppStateException e)
            {
                print(e.ToString(), "red");
            }
        }
		GUILayout.Space(20);
        if (GUILayout.Button("GetNames", GUILayout.MinHeight(buttonHeight)))
        {
            try
            {
                // The list of names is joined with commas; for names a and b the line ends
                // "names=a,b".
                print(string.Format("AppState, owner={0},names={1}", owner, String.Join(",", AppState.GetNames(owner).ToArray())), "white");
            }
            catch (AppStateException e)
            {
                print(e.ToString(), "red");
            }
        }
		GUILayout.EndHorizontal();

		GUILayout.Space(10);
		
        GUILayout.BeginHorizontal();
		GUILayout.Space(20);
        if (GUILayout.Button("Resolve Conflict by Replace", GUILayout.MinHeight(buttonHeight)))
        {
            // These buttons only store a choice on the callback object; nothing is resolved at the
            // moment of the press.
            callback.ConflictResolution = MyCallback.AppStateConflictResolution.Replace;
        }
		GUILayout.Space(20);
        if (GUILayout.Button("Resolve Conflict by Restore", GUILayout.MinHeight(buttonHeight)))
        {
            callback.ConflictResolution = MyCallback.AppStateConflictResolution.Restore;
        }
		GUILayout.EndHorizontal();

		GUILayout.Space(10);	
		
        GUILayout.BeginHorizontal();
		GUILayout.Space(20);
        if (GUILayout.Button("Save", GUILayout.MinHeight(buttonHeight)))
        {
            try
            {
                // Save, Backup and Restore act on the whole owner, so the name and value fields
                // are not used.
                AppState.Save(owner);
                print(string.Format("AppState, owner={0} saved", owner), "white");
            }
            catch (AppStateException e)
            {
                print(e.ToString(), "red");
            }
        }
		GUILayout.Space(20);
        if (GUILayout.Button("Backup", GUILayout.MinHeight(buttonHeight)))
        {
            try
            {
                AppState.Backup(owner);
                print(string.Format("AppState, owner={0} backuped", owner), "white");
            }
            catch (AppStateException e)
            {
                print(e.ToString(), "red");
            }
        }
		GUILayout.Space(20);
        if (GUILayout.Button("Restore", GUILayout.MinHeight(buttonHeight)))
        {
            try
            {
                AppState.Restore(owner);
                print(string.Format("AppState, owner={0} restored", owner), "white");
            }
            catch (AppStateException e)
            {
                print(e.ToString(), "red");
            }
        }
		GUILayout.Space(20);
        if (GUILayout.Button("Unset", GUILayout.MinHeight(buttonHeight)))
        {
            try
            {
                // Unset removes a single name under the owner; the value field is ignored.
                AppState.Unset(owner, name);
                print(string.Format("AppState, owner={0},name = {1} unset", owner, name), "white");
            }
            catch (AppStateException e)
            {
                print(e.ToString(), "red");
            }
        }
        GUILayout.EndHorizontal();
		
		GUILayout.Space(20);
		GUILayout.Label("Takeover");
        GUILayout.BeginHorizontal();
		GUILayout.Space(20);
        if (GUILayout.Button("Load Takeover", GUILayout.MinHeight(buttonHeight)))
        {
            Takeovers.LoadTakeover("tapjoy", "featured", new Hashtable());
        }
		GUILayout.Space(20);
        if (GUILayout.Button("Should Show", GUILayout.MinHeight(buttonHeight)))
        {
            // Same flag Start sets to true; these two buttons toggle it at run time.
            Takeovers.ShowBuiltinUI = true;
        }
		GUILayout.Space(20);
        if (GUILayout.Button("Should not Show", GUILayout.MinHeight(buttonHeight)))
        {
            Takeovers.ShowBuiltinUI = false;
        }
		GUILayout.EndHorizontal();
		
		GUILayout.Space(20);		
        GUILayout.Label("BannerAd");
        GUILayout.BeginHorizontal();
		GUILayout.Space(20);
        if (GUILayout.Button("LoadBannerAd", GUILayout.MinHeight(buttonHeight)))
        {
            BannerAds.LoadBannerAd("tapjoy", new Hashtable());
        }
		GUILayout.Space(20);
        if (GUILayout.Button("Hide", GUILayout.MinHeight(buttonHeight)))
        {
            // BannerAdResponse can be null, for example before any banner response has been stored
            // on the callback. The check keeps Hide, Show and Remove from throwing in that case.
            if (null != callback.BannerAdResponse)
            {
                callback.BannerAdResponse.Hide();
            }
        }
		GUILayout.Space(20);
        if (GUILayout.Button("Show", GUILayout.MinHeight(buttonHeight)))
        {
            if (null != callback.BannerAdResponse)
            {
                callback.BannerAdResponse.Show();
            }
        }
		GUILayout.Space(20);
        if (GUILayout.Button("Remove", GUILayout.MinHeight(buttonHeight)))
        {
            if (null != callback.BannerAdResponse)
            {
                callback.BannerAdResponse.Remove();
            }
        }
        GUILayout.EndHorizontal();
		
		GUILayout.Space(20);		
        GUILayout.Label("PushNotification");
        GUILayout.BeginHorizontal();
		GUILayout.Space(20);
        if (GUILayout.Button("Get Google Registration Id", GUILayout.MinHeight(buttonHeight)))
        {
            // Both push identifiers are read as properties and printed unchanged, including when
            // empty.
            print("Google RegistrationId = " + PushNotification.GooglePushNotificationRegistrationId, "yellow");
        }
		GUILayout.Space(20);
        if (GUILayout.Button("Get Apple Device Token", GUILayout.MinHeight(buttonHeight)))
        {
            print("Apple Device Token = " + PushNotification.ApplePushNotificationDeviceToken, "yellow");
        }
        GUILayout.EndHorizontal();
		

		GUILayout.Space(20);		 
        GUILayout.Label("Test");
        GUILayout.BeginHorizontal();
		GUILayout.Space(20);
        if (GUILayout.Button("TextMessage\nCallback", GUILayout.MinHeight(buttonHeight)))
        {
			// Each test button looks up the Java class through ReferenceManager and invokes one
			// static method on it. This is a way of triggering the matching callback path on
			// Android by hand.
			AndroidJavaClass cls_Test = ReferenceManager.INSTANCE.GetAndroidJavaClass("evsarix.unity.androidbridge.Test");
			cls_Test.CallStatic("onTextMessageReceive");
        }
		GUILayout.Space(20);
        if (GUILayout.Button("UntypedMessage\nCallback", GUILayout.MinHeight(buttonHeight)))
        {
			AndroidJavaClass cls_Test = ReferenceManager.INSTANCE.GetAndroidJavaClass("evsarix.unity.androidbridge.Test");
			cls_Test.CallStatic("onUntypedMessageReceive");
        }
		GUILayout.Space(20);
		if (GUILayout.Button("Crash\nCallback", GUILayout.MinHeight(buttonHeight)))
		{
			AndroidJavaClass cls_Test = ReferenceManager.INSTANCE.GetAndroidJavaClass("evsarix.unity.androidbridge.Test");
			cls_Test.CallStatic("crashCallback");
		}
		GUILayout.Space(20);
        if (GUILayout.Button("Push Message\nCallback", GUILayout.MinHeight(buttonHeight)))
        {
			AndroidJavaClass cls_Test = ReferenceManager.INSTANCE.GetAndroidJavaClass("evsarix.unity.androidbridge.Test");
			cls_Test.CallStatic("onPushMessageReceive");
        }
		GUILayout.Space(20);
 		if (GUILayout.Button("Api Response", GUILayout.MinHeight(buttonHeight)))
        {
			AndroidJavaClass cls_Test = ReferenceManager.INSTANCE.GetAndroidJavaClass("evsarix.unity.androidbridge.Test");
			cls_Test.CallStatic("apiResponse");
        }
		GUILayout.Space(20);
 		if (GUILayout.Button("New Version", GUILayout.MinHeight(buttonHeight)))
        {
			AndroidJavaClass cls_Test = ReferenceManager.INSTANCE.GetAndroidJavaClass("evsarix.unity.androidbridge.Test");
			cls_Test.CallStatic("onNewAppVersionAvailable");
        }
		GUILayout.EndHorizontal();

		GUILayout.EndVertical();
		// The left pane must be closed before the log pane opens, so that both sit side by side
		// inside the outer horizontal group.
		GUILayout.EndScrollView();

		GUILayout.Space(20);
		// Right pane: no size options are given, so it takes the width left after the button pane
		// and the spacers.
		textAreaScrollPosition = GUILayout.BeginScrollView (textAreaScrollPosition, HorizontalScrollbarStyle, VerticalScrollbarStyle);
		// Shows the whole log in one box. print pins the scroll to the bottom, so the newest line
		// is the one in view.
		GUILayout.Box(text, BoxStyle);
		GUILayout.EndScrollView();
		GUILayout.Space(20);
		GUILayout.EndHorizontal();
	}

	// The screenshot is written after the frame ends: the upload waits until the new file is there.
	IEnumerator SnapshotAndUploadPhoto()
	{
		// Deleting the old file first means the Exists loop waits for this capture, not for a
		// screenshot left by an earlier press. File.Delete does not throw when the file is absent.
		string path = Application.persistentDataPath+"/Screenshot.png";
		System.IO.File.Delete(path);
		Application.CaptureScreenshot("Screenshot.png");
		while (!System.IO.File.Exists(path))
		{
			// Yields one frame between checks and keeps polling until the file exists.
			yield return null;
		}
		Hashtable parameter = new Hashtable();
		parameter.Add("message", "Evsarix Demo Upload Photo Message");
		// The upload gets the local file path, a message parameter and an empty second table.
		Evsarix.Facebook.Facebook.ExecuteUploadPhotoApi(path, parameter, new Hashtable());
	}

	/// <summary>
	/// Appends one line wrapped in a color tag. For example, print("IsReady = True", "yellow") adds
	/// "&lt;color=yellow&gt;IsReady = True&lt;/color&gt;\n". It then sets the log's vertical scroll
	/// to positive infinity, which the next scroll view clamps to the bottom.
	/// </summary>
	public void print(string text, string color)
	{
		this.text += string.Format("<color={0}>{1}</color>\n", color, text);
		this.textAreaScrollPosition.y = float.PositiveInfinity;
	}
}

/// <summary>
/// API handler that reports responses and failures for one method name into the shared log.
/// </summary>
public class MyApiHandler : Evsarix.IApiHandler
{
	private MyCallback.IColorizedOutput output;
	
	public MyApiHandler(MyCallback.IColorizedOutput output)
	{
		this.output = output;
	}
	
    /// <summary>
    /// Must return the same string the "Execute Api" button passes to ExecuteApi.
    /// </summary>
    public string GetApiMethod()
    {
		
		return "myApi";
	}
	
    public void HandleResponse(Hashtable apiPayload)
    {
		// Writes the whole response payload to the log as JSON, in green.
		output.print("[HandleResponse] apiPayload = " + MiniJSON.jsonEncode(apiPayload), "green");
	}
	
    public void HandlerFailure(Hashtable apiPayload, ArrayList exceptions)
    {
		// Writes only a tag; the payload and the exceptions list are not shown.
		output.print("[HandlerFailure]", "green");
	}
}
