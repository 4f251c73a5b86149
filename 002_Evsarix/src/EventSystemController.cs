/*
 * Connects the game to a remote event service. On start it logs in with locally stored
 * credentials, or registers to obtain them, then loads the saved per-event show counts, fetches
 * the current events with a signed request, and picks one banner to download. The coroutines in
 * Start must run in that order: fetchEvents needs auth_token and access_id from login, and it
 * appends to eventSaves, which loadEventSaves fills. Results reach other code only through the
 * static events. eventSaves is written back to local storage whenever a new event appears or a
 * banner is shown.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public class EventSystemController : MonoBehaviour 
{
	/// <summary>
	/// Set by the first instance to wake; GetInstance returns null before that Awake has run.
	/// </summary>
	private static EventSystemController _Instance;
	public static event System.Action<Texture2D, string> OnEventBannerLoadCompleted;
	public static event System.Action<string> OnEventBannerLoadFailed;
	public static event System.Action OnLoginCompleted;
	public static event System.Action OnRegisterCompleted;
	public static event System.Action OnQueryCompleted;

	/// <summary>
	/// Stored credentials, filled by loadUser from local storage or by a successful registration.
	/// </summary>
	public EventUserData eventUserData { get; set; }
	/// <summary>
	/// Per-event records of how often each banner was shown, persisted under the "EventSave" key
	/// and matched to events by event_id.
	/// </summary>
	public List<EventSave> eventSaves { get; set; }


    /// <summary>
    /// Null until a list response arrives in fetchEvents; loadEventBanner does nothing while it is
    /// null.
    /// </summary>
    public List<EventData> eventDatas { get; set; }
    public bool isLoggedIn { get; set; }
    /// <summary>
    /// auth_token is the HMAC key for signing event queries, and access_id is sent beside the
    /// signature; both come from the login or registration response.
    /// </summary>
    public string auth_token { get; set; }
    public int access_id { get; set; }

    public string apiURLPrefix = "https://events-api.example/tycoon/api.php";

    void Awake()
    {
		// FindObjectsOfType counts this object too, so a count above one means another controller
		// already exists, and this one removes itself before taking _Instance.
		if (FindObjectsOfType(typeof(EventSystemController)).Length > 1)
		{
			Debug.LogWarning("! More than 1\tEventSystemController. Destroy and return.");
			DestroyImmediate(gameObject);
			return;
		}
		_Instance = this;
	}

	public static EventSystemController GetInstance()
	{
		return _Instance;
	}

    /// <summary>
    /// Runs as a coroutine so each network step finishes before the next starts; if neither login
    /// nor registration succeeds, nothing further is loaded.
    /// </summary>
    IEnumerator Start()
	{
		yield return StartCoroutine(registerOrLogin());
        if (isLoggedIn)
        {
			// Must precede fetchEvents, which iterates over and appends to eventSaves.
			loadEventSaves();
			yield return StartCoroutine(fetchEvents());
			loadEventBanner();
        }
    }

    /// <summary>
    /// Clears isLoggedIn first, so every failure path below leaves the controller logged out; only
    /// a 200 (login) or 201 (registration) http_status sets it back.
    /// </summary>
    IEnumerator registerOrLogin()
    {
		isLoggedIn = false;
        if (loadUser())
        {
			Debug.Log("- Trying to login event system");
			// For a stored name n and password p, getURL builds apiURLPrefix + "?user/n/p".
			string url = getURL("user", eventUserData.user_name, eventUserData.user_passwd);
			HTTP.Request request = new HTTP.Request("GET", url);
			request.Send();
			// Polls once per frame until the request finishes; failures are reported through
			// request.exception rather than thrown.
			while (!request.isDone)
			{
				yield return new WaitForEndOfFrame();
			}
			if (request.exception != null)
			{
				Debug.LogWarning("! Cannot login user: " + request.exception);
			}
			else
			{
				HTTP.Response response = request.response;
				System.Object jsonObject = MiniJSON.jsonDecode(response.Text);
				if (jsonObject != null)
				{
					if (jsonObject is IDictionary)
					{
						IDictionary jsonO = (IDictionary)jsonObject;
						// The status is read from the JSON body, not from the transport, and
						// Convert.ToInt32 turns the decoded value into an int for the comparison.
						if (Convert.ToInt32(jsonO["http_status"]) == 200)
						{
							isLoggedIn = true;
							auth_token = (string)jsonO["auth_token"];
							access_id = Convert.ToInt32(jsonO["access_id"]);
							Debug.Log("- Login completed");
							if (OnLoginCompleted != null)
							{
								OnLoginCompleted();
							}
						}
						else
						{
							Debug.LogWarning("! Login error: " + jsonO["http_status"]);
						}
					}
					else
					{
						Debug.LogWarning("! Login error: cannot intrepret response: " + response.Text);
					}
				}
				else
				{
					Debug.LogWarning("! Login error: cannot intrepret response: " + response.Text);
				}
			}
        }
        else
        {
			Debug.Log("- Trying to register to event system");
			// With no parameters the URL is apiURLPrefix + "?user"; registration sends an empty
			// form, and a 201 reply carries generated credentials.
			string url = getURL("user");
			WWWForm form = new WWWForm();
			HTTP.Request request = new HTTP.Request(url, form);
			request.Send();
			while (!request.isDone)
			{
				yield return new WaitForEndOfFrame();
			}
			if (request.exception != null)
			{
				Debug.LogWarning("! Cannot register user: " + request.exception);
			}
			else
			{
				HTTP.Response response = request.response;
				System.Object jsonObject = MiniJSON.jsonDecode(response.Text);
				if (jsonObject != null)
				{
					if (jsonObject is IDictionary)
					{
						IDictionary jsonO = (IDictionary)jsonObject;
						if (Convert.ToInt32(jsonO["http_status"]) == 201)
						{
							isLoggedIn = true;
							Debug.Log("- Registration completed");
							eventUserData = new EventUserData();
							eventUserData.user_name = (string)jsonO["user_name"];
							eventUserData.user_passwd = (string)jsonO["user_passwd"];
							// Persisting the returned name and password makes loadUser succeed on
							// the next launch, so that launch logs in instead of registering
							// again.
							saveUser();
							auth_token = (string)jsonO["auth_token"];
							access_id = Convert.ToInt32(jsonO["access_id"]);
							if (OnRegisterCompleted != null)
							{
								OnRegisterCompleted();
							}
						}
						else
						{
							Debug.LogWarning("! Registration error: " + jsonO["http_status"]);
						}
					}
					else
					{
						Debug.LogWarning("! Registration error: cannot intrepret response: " + response.Text);
					}
				}
				else
				{
					Debug.LogWarning("! Registration error: cannot intrepret response: " + response.Text);
				}
			}
        }
    }
    
    private void saveUser()
    {
        if (eventUserData == null)
        {
			Debug.LogWarning("! Event user is null, cannot save");
        }
        else
        {
			ESXMLSerializer.Serialize<EventUserData>("EventUserData", eventUserData);
        }
    }

    /// <summary>
    /// Returns true only when a save file exists and deserializes to a non-null user; any other
    /// outcome sends registerOrLogin down the registration path.
    /// </summary>
    private bool loadUser()
    {
        string path = LocalSaveConfig.GetSavePath("EventUserData");

        if (ES2.Exists(path, LocalSaveConfig.ES2Config))
        {
			eventUserData = ESXMLSerializer.Deserialize<EventUserData>("EventUserData");
            return eventUserData != null;
        }
        return false;
    }

	private void saveEventSaves()
	{
		if (eventSaves == null)
		{
			Debug.LogWarning("! eventSaves is null, cannot save");
		}
		else
		{
			ESXMLSerializer.Serialize<List<EventSave>>("EventSave", eventSaves);
		}
	}

    private List<EventSave> loadEventSaves()
    {
        string path = LocalSaveConfig.GetSavePath("EventSave");

        // On first run no file exists, so an empty list is created and written at once, giving
        // fetchEvents a non-null list to append to.
        if (ES2.Exists(path, LocalSaveConfig.ES2Config))
        {
			eventSaves = ESXMLSerializer.Deserialize<List<EventSave>>("EventSave");
        }
        else
        {
			eventSaves = new List<EventSave>();
			ESXMLSerializer.Serialize<List<EventSave>>("EventSave", eventSaves);
        }
		return eventSaves;
    }
	

	/// <summary>
	/// Needs auth_token from login; it signs the request, parses the reply into eventDatas and
	/// creates an EventSave for every event id not yet saved.
	/// </summary>
	IEnumerator fetchEvents()
	{
		if (!isLoggedIn)
		{
			yield return null;
		}
		Debug.Log("- Trying to query events");
		string url = getURL("events", AppConfigController.GetCurrentAppConfig().bundleID, AppConfigController.GetCurrentAppConfig().version);
		HMACSHA1 sha = new HMACSHA1();
		// The signature is an HMAC-SHA1 over "GET" + "events" + bundleID + version, keyed with the
		// ASCII bytes of auth_token, so the server can check it with the same token.
		sha.Key = Encoding.ASCII.GetBytes(auth_token);
		byte[] hashed = sha.ComputeHash(Encoding.ASCII.GetBytes("GET" + "events" + AppConfigController.GetCurrentAppConfig().bundleID + AppConfigController.GetCurrentAppConfig().version));
		// BitConverter yields text like "AB-01"; removing the dashes and lowercasing gives "ab01",
		// the hex form placed in the header.
		string signature = BitConverter.ToString(hashed).Replace("-", string.Empty).ToLower();
		HTTP.Request request = new HTTP.Request("GET", url);
		// The header takes the form "DCCS <access_id>:<signature>", for example "DCCS 7:ab01..."
		// for access_id 7.
		request.SetHeader("Authorization", "DCCS " + access_id + ":" + signature);
		request.Send();
		while (!request.isDone)
		{
			yield return new WaitForEndOfFrame();
		}
		if (request.exception != null)
		{
			Debug.LogWarning("Event query failed: " + request.exception);
			yield return null;
		}
		else
		{
			Debug.Log("- Event query sent");
			HTTP.Response response = request.response;
			System.Object jsonObject = MiniJSON.jsonDecode(response.Text);
			// A JSON object here means the server reported an error under "error"; only a JSON
			// array is treated as the event list.
			if (jsonObject is IDictionary)
			{
				string error = (string)((IDictionary)jsonObject)["error"];
				Debug.LogWarning("! Eveny query failed: " + error);
			}
			else if (jsonObject is IList)
			{
				Debug.Log("- Event query completed");
				// Replaced on every successful query, so events from an earlier query are dropped.
				eventDatas = new List<EventData>();
				IList jsonO = (IList)jsonObject;
				foreach (System.Object msg in jsonO)
				{
					IDictionary m = (IDictionary)msg;
					EventData eventData = new EventData();
					eventData.event_id = Convert.ToInt32(m["event_id"]);
					eventData.start_date = DateTime.Parse((String)m["start_date"]);
					eventData.end_date = DateTime.Parse((String)m["end_date"]);
					eventData.now = DateTime.Parse((String)m["now"]);
					eventData.repeats = (String)m["repeats"];
					eventData.priority = Convert.ToInt32(m["priority"]);
					eventData.type = (String)m["type"];
					eventData.eventConfigData.default_lang = (String)((IDictionary)m["config"])["default_lang"];
					eventData.eventConfigData.delete = Convert.ToInt32(((IDictionary)m["config"])["delete"]);
					eventData.eventConfigData.disable = Convert.ToInt32(((IDictionary)m["config"])["disable"]);
					// A banner entry is taken for every config key that matches a
					// UnityEngine.SystemLanguage name, such as "English" or "German".
					string[] systemLanguages = Enum.GetNames(typeof(SystemLanguage));
					foreach (string l in systemLanguages)
					{
						if (((IDictionary)m["config"]).Contains(l))
						{
							EventBannerData ebData = new EventBannerData();
							ebData.language = l;
							ebData.imgsd = (String)((IDictionary)((IDictionary)m["config"])[l])["imgsd"];
							ebData.imghd = (String)((IDictionary)((IDictionary)m["config"])[l])["imghd"];
							ebData.linkurl = (String)((IDictionary)((IDictionary)m["config"])[l])["linkurl"];
							eventData.eventConfigData.eventBannerDatas.Add(l, ebData);
						}
					}
					string defaultLang = eventData.eventConfigData.default_lang;
					// Covers a default_lang that is not a SystemLanguage name and so was missed
					// above; if config lacks that key too, the event has no fallback banner.
					if (!eventData.eventConfigData.eventBannerDatas.ContainsKey(defaultLang))
					{
						IDictionary config = (IDictionary)((IDictionary)m["config"])[defaultLang];
						if (config != null)
						{
							EventBannerData ebData = new EventBannerData();
							ebData.language = defaultLang;
							ebData.imgsd = (String)config["imgsd"];
							ebData.imghd = (String)config["imghd"];
							ebData.linkurl = (String)config["linkurl"];
							eventData.eventConfigData.eventBannerDatas.Add(defaultLang, ebData);
						}
						else
						{
							Debug.LogWarning("! No default language setting is found from event response");
						}
					}

					eventDatas.Add(eventData);
					// check if event in in save, otherwise create one
					bool isSaved = false;
					// Linear search by event_id; each new EventSave is written to storage
					// immediately, once per new event.
					foreach (EventSave eSave in eventSaves)
					{
						if (eSave.event_id == eventData.event_id)
						{
							isSaved = true;
						}
					}
					if (!isSaved)
					{
						eventSaves.Add(new EventSave { event_id = eventData.event_id });
						saveEventSaves();
					}
				}
				// Raised after the whole array is processed, even when it was empty.
				if (OnQueryCompleted != null)
				{
					OnQueryCompleted();
				}
			}
			else
			{
				Debug.LogWarning("! Event query failed: cannot intrepret response: " + response.Text);
			}
		}
	}
	
	/// <summary>
	/// Picks at most one event to show. The event must be in progress, below its show limit, and
	/// have a banner in the system language or in its default_lang. Among those, the lowest
	/// priority number wins.
	/// </summary>
	public void loadEventBanner()
	{
		if (eventDatas == null || !isLoggedIn)
		{
			return;
		}
		Debug.Log("- Seeking event banner to show");
		string currentLang = Application.systemLanguage.ToString();
		EventData selectedEvent = null;
		EventSave selectedSave = null;
		foreach (EventData ed in eventDatas)
		{
			string tempLang = Application.systemLanguage.ToString();
			// Uses the server-sent now rather than the device clock, with both bounds inclusive.
			if (ed.now >= ed.start_date && ed.now <= ed.end_date)
			{
				foreach (EventSave es in eventSaves)
				{
					if (es.event_id == ed.event_id)
					{
						int rep;
						// A numeric repeats caps the shows: with repeats "3" and shownCount 3 the
						// event is skipped. A non-numeric repeats allows a single show. break
						// leaves the loop over saves, which skips this event.
						if (Int32.TryParse(ed.repeats, out rep))
						{
							if (es.shownCount >= rep)
							{
								break;
							}
						}
						else
						{
							if (es.shownCount > 0)
							{
								break;
							}
						}
						bool isValid = true;
						// tempLang falls back to default_lang only when the system language has no
						// banner; with neither, a failure is dispatched and the event is not
						// chosen.
						if (!ed.eventConfigData.eventBannerDatas.ContainsKey(tempLang))
						{
							if (ed.eventConfigData.eventBannerDatas.ContainsKey(ed.eventConfigData.default_lang))
							{
								tempLang = ed.eventConfigData.default_lang;
							}
							else
							{
								isValid = false;
								dispatchFailMsg("Language setting error");
								continue;
							}
						}
						if (isValid)
						{
							// A lower priority value replaces the current pick, so priority 1
							// beats 2; on equal values the earlier event stays.
							if (selectedEvent == null || selectedEvent.priority > ed.priority)
							{
								selectedEvent = ed;
								selectedSave = es;
								currentLang = tempLang;
							}
						}
					}
				}
			}
		}
		if (selectedEvent != null)
		{
			// Uses the HD image URL; currentLang holds the language that was verified for
			// selectedEvent, so both lookups find an entry.
			StartCoroutine(loadTexture(
				selectedSave, 
				selectedEvent, 
				selectedEvent.eventConfigData.eventBannerDatas[currentLang].imghd, 
				selectedEvent.eventConfigData.eventBannerDatas[currentLang].linkurl));
		}
	}

	/// <summary>
	/// Counts a show only after the image has downloaded, then persists the count and passes the
	/// texture and link URL to OnEventBannerLoadCompleted listeners.
	/// </summary>
	private IEnumerator loadTexture(EventSave eventSave, EventData eventData, String bannerURL, String bannerLinkTo)
	{
		Debug.Log("- Try to load event texture: " + eventSave.event_id);
		WWW www = new WWW(bannerURL);
		yield return www;
		if (www.error != null)
		{
			dispatchFailMsg(www.error);
		}
		else
		{
			if (eventSave != null)
			{
				Debug.Log("- Successfully loaded event texture: " + eventSave.event_id);
				eventSave.shownCount++;
				saveEventSaves();
				if (OnEventBannerLoadCompleted != null)
				{
					OnEventBannerLoadCompleted(www.texture, bannerLinkTo);
				}
			}
		}
	}

	/// <summary>
	/// Language and download failures both end here; they are logged and forwarded to any
	/// OnEventBannerLoadFailed listeners.
	/// </summary>
	private void dispatchFailMsg(string error)
	{
		Debug.Log("- Banner loading error: " + error);
		if (OnEventBannerLoadFailed != null)
		{
			OnEventBannerLoadFailed(error);
		}
	}

    /// <summary>
    /// Appends each parameter after a slash; for example, getURL("events", "b", "1") gives
    /// apiURLPrefix + "?events/b/1".
    /// </summary>
    private String getURL(String method, params String[] parameters)
    {
        String url = apiURLPrefix + "?" + method;
        if (parameters != null && parameters.Length > 0)
        {
            for (int i = 0; i < parameters.Length; i++)
            {
                url += "/" + parameters[i];
            }
        }
        return url;
    }
}
