/*
 * Runs an in-game debug console: a shared log shown on a label, a panel toggled by holding the
 * Menu key or a hidden press for over a second, and a command interpreter. OnSubmit handles fixed
 * commands for logging, speed, difficulty, currency and pause mode, plus "msg <object> <method>
 * [argument]", which finds a component method by reflection, parses the argument to its type and
 * calls it by SendMessage. Update watches the input text to build suggestion buttons. The static
 * members work through _instance, so Awake must run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CYNEVEL;
using ExtensionMethods;

public class LogController : MonoBehaviour {

	/// <summary>
	/// Set between hiddenLogPressTrue and hiddenLogPressFalse; Update treats it like holding the
	/// Menu key.
	/// </summary>
	bool _hiddenLogPressed = false;
	/// <summary>
	/// Armed by a fresh press; the hold timer only runs while this is set and the panel is hidden.
	/// </summary>
	bool _startPollLog = false;
	public GameObject logDisplay;
	public bool _showLog = false;
	public bool _setLog = true;
	public UILabel uiLabel_log;
	public UILabel uiLabel_message;
	public UIInput uiInput;
	float logPressTimer;
	public static bool logInConsole = true;

	/// <summary>
	/// Shared by all calls to Log, with the newest entry first.
	/// </summary>
	static System.Text.StringBuilder log = new System.Text.StringBuilder();

	public UIGrid suggestionParent;
	public Object suggestionPrefab;

	/// <summary>
	/// Names of public methods with at most one parameter on suggestionParent's components,
	/// inherited ones included; msg method suggestions skip any name found here.
	/// </summary>
	List<string> avoidSuggestions;

	bool _hasInputFocus;
	int _lastInputLength = 0;
	GameDataManager gameDataManager;

	#region static
	static LogController _instance;

	public static LogController GetInstance()
	{
		if (_instance == null)
			Debug.LogWarning("LogController uninitialized");

		return _instance;
	}
	#endregion

	void Awake()
	{
		this.gameDataManager = GameDataManager.GetInstance();
		_instance = this;
		_instance.logDisplay.gameObject.SetActive(_showLog);

		DontDestroyOnLoad(this);

		avoidSuggestions = GetAllMethods(this.suggestionParent.gameObject);

		// Mathf.Max only raises balances: 50 gems become 999, while 2000 stays 2000.
		GameController.OnGameInit += () => {
			this.gameDataManager.SetGem(Mathf.Max(999, this.gameDataManager.GetGem())); 
			this.gameDataManager.SetCurrency(Mathf.Max(999999, this.gameDataManager.GetCurrency()));
		};
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKey(KeyCode.Menu) || this._hiddenLogPressed)
		{
			// The hold timer advances only while the panel is hidden; more than one second of
			// holding shows it.
			if(!_showLog)
			{
				if(_startPollLog)
				{
					logPressTimer += Time.deltaTime;
					if(logPressTimer > 1f)
					{
						_startPollLog = false;
						toggleLog();
						logPressTimer = 0;
					}
				}
			}
		}
		if(Input.GetKeyDown(KeyCode.Menu))
		{
			_startPollLog = true;
		}
		// A press while the panel is shown hides it at once and disarms the hold.
		if(Input.GetKeyDown(KeyCode.Menu))
		{
			if(_showLog)
			{
				toggleLog();
				logPressTimer = 0;
				_startPollLog = false;
			}
		}

		// Suggestions only change when the length changes: longer text ending in one space after a
		// non-space, e.g. "msg ", loads context suggestions; a first character of '/' or space
		// shows the defaults; an empty field removes them.
		if(this._lastInputLength != uiInput.label.text.Length)
		{
			if(uiInput.label.text.Length > 1)
			{
				if(uiInput.label.text[uiInput.label.text.Length - 1] == ' '
					&& uiInput.label.text[uiInput.label.text.Length - 2] != ' ')
				{
					this.loadSuggestions(this.uiInput.label.text);
				}
			}
			else if(this._lastInputLength != 1 && uiInput.label.text.Length == 1)
			{
				if(uiInput.label.text[uiInput.label.text.Length - 1] == '/'
					|| uiInput.label.text[uiInput.label.text.Length - 1] == ' ')
				{
					loadDefaultSuggestions();
				}
			}
			else
			{
				this.removeSuggestions();
			}
			
		}
		this._lastInputLength = this.uiInput.label.text.Length;
	}

	// Add to log
	public static void Log(string key)
	{
		// Does nothing before Awake or while logging is off, so the console's own messages are
		// dropped too.
		if(_instance == null)
			return;

		if(_instance._setLog == false)
			return;

		// Past 5000 characters the whole history is dropped, not trimmed, and the buffer memory is
		// released.
		if(log.Length > 5000)
		{
			log.Length = 0;
			log.Capacity = 0;
		}

		// Inserting the key at 0 and a newline right after it keeps the newest first: "a\n" plus
		// "b" gives "b\na\n".
		log.Insert(0, key);
		log.Insert(key.Length, "\n");

		if(_instance != null)
		{
			_instance.uiLabel_log.text = log.ToString();
		}

		if(logInConsole)
			Debug.Log("[LogController] " + key);
	}

	public void toggleLog()
	{
		_showLog = !_showLog;
		
		_instance.logDisplay.gameObject.SetActive(_showLog);
	}

	/// <summary>
	/// Acts like a Menu key-down: the first call arms the hold or hides a shown panel, and later
	/// calls before release only keep the flag set.
	/// </summary>
	void hiddenLogPressTrue()
	{
		if(!this._hiddenLogPressed)
		{
			_startPollLog = true;
		}
		if(!this._hiddenLogPressed)
		{
			if(_showLog)
			{
				toggleLog();
				logPressTimer = 0;
				_startPollLog = false;
			}
		}
		this._hiddenLogPressed = true;
	}

	void hiddenLogPressFalse()
	{
		// Releasing resets the timer, so a hold must last over a second without a break; polling
		// stays armed.
		this._hiddenLogPressed = false;
		this.logPressTimer = 0;
	}

	private void OnSubmit()
	{
		// Strips the trailing caret characters from the label text, which assumes the text is at
		// least that long.
		string msg = this.uiLabel_message.text.Substring(0,this.uiLabel_message.text.Length - this.uiInput.caratChar.Length);

		Log("onSubmit: " + msg);
		// Exact commands come first, then substring checks in order, so the first matching word
		// wins: "msg speedometer Run" contains "speed" and, having three tokens, does nothing.
		if(msg == "log on")
		{
			// Enabled before logging the notice, while the off branch logs before disabling, so
			// both notices get recorded.
			this._setLog = true;
			Log("turned logging on");
		}
		else if(msg == "log off")
		{
			Log("turned logging off");
			this._setLog = false;
		}
		else if(msg == "evsarix on")
		{
			Log("turned evsarix functions on");
		}
		else if(msg == "evsarix off")
		{

			Log("turned evsarix functions off");
		}
		else if(msg == "flurry on")
		{
			Log("turned flurry functions on");

			FlurryController.enabled = true;
		}
		else if(msg == "flurry off")
		{
			Log("turned flurry functions off");

			FlurryController.enabled = false;
		}
		else if(msg.Contains("speed"))
		{
			// Tokens come from the raw label text, split on spaces and '|'; exactly two are
			// needed, e.g. "speed 1.5", and a non-numeric value changes nothing.
			string[] ss = this.uiLabel_message.text.Split(' ','|');

			if(ss.Length == 2)
			{
				float y = 1f;
				if(float.TryParse(ss[1],out y))
				{
					GlobalSettings.GetInstance().setSpeed(y);
					Log("setting speed: " + y);
				}
			}

		}
		else if(msg.Contains("difficulty_inc"))
		{
			string[] ss = this.uiLabel_message.text.Split(' ','|');

			if(ss.Length == 2)
			{
				float y = 2.5f;
				if(float.TryParse(ss[1],out y))
				{
					RoadController.GetInstance().c_setDiffLerp(y);
					Log("setting difficulty interpolation: " + y);
				}
			}
			
		}
		else if(msg.Contains("difficulty_start"))
		{
			string[] ss = this.uiLabel_message.text.Split(' ','|');

			if(ss.Length == 2)
			{
				int y = 9;
				if(int.TryParse(ss[1],out y))
				{
					// The difficulty type is set to I_Tile before the start value.
					RoadController.GetInstance().c_setDiffType(RoadCell.cellType.I_Tile);
					RoadController.GetInstance().c_setDiffStartVal(y);
					Log("setting difficulty: " + y);
				}
			}
			
		}
		else if(msg.Contains("has_obstacle_space"))
		{
			string[] ss = this.uiLabel_message.text.Split(' ','|');

			if(ss.Length == 2)
			{
				bool y = true;
				if(bool.TryParse(ss[1],out y))
				{
					RoadController.GetInstance().alwaysITilesBetweenObstacles = y;
					Log("alwaysITilesBetweenObstacles: " + y);
				}
			}
			
		}
		else if(msg.Contains("add coins"))
		{
			string[] ss = this.uiLabel_message.text.Split(' ','|');
			
			// Needs three tokens, e.g. "add coins 100", with the amount in the third.
			if(ss.Length == 3)
			{
				int y = 0;
				if(int.TryParse(ss[2],out y))
				{
					GameController.d_OnVenderPointsReceived(y);
				}
			}
		}
		else if(msg.Contains("add gems"))
		{
			string[] ss = this.uiLabel_message.text.Split(' ','|');
			
			if(ss.Length == 3)
			{
				int y = 0;
				if(int.TryParse(ss[2],out y))
				{
					GameController.d_OnGemReceived(y);
				}
			}
		}
		else if(msg == "pause 1")
		{
			Log("instant resume");
			GameController.d_setPauseMode(1);
		}
		else if(msg == "pause 2")
		{
			Log("resume count down");
			GameController.d_setPauseMode(2);
		}
		else if(msg.Contains("msg"))
		{
			string[] ss = this.uiLabel_message.text.Split(' ','|');
			// Needs at least three tokens: object name, method name and an optional argument;
			// since spaces split tokens, object names containing spaces cannot be targeted.
			if(ss.Length >= 3)
			{
				string s1 = ss[1];
				GameObject go = GameObject.Find(s1);
				if(go == null)
				{
					Log("game object not found: " + s1);
					return;
				}

				Component[] components = go.GetComponents<Component>();

				List<MethodInfo> cMethods = new List<MethodInfo>();

				foreach(Component c in components)
				{
					// Every public method named ss[2] with zero or one parameter, inherited ones
					// included, across all components, becomes a candidate.
					MethodInfo[] methodInfos = c.GetType().GetMethods();
					foreach(var m in methodInfos)
					{
						if(m.Name == ss[2]
							&& m.GetParameters().Length <= 1)
						{
							cMethods.Add(m);
						}
					}
					
				}

				if(cMethods.Count == 0)
				{
					Log("method " + ss[2] + " not found from " + ss[1]);
					return;
				}

				bool trySuccess = false;
				System.Object savedParam = null;
				int parseInt = 0;
				float parseFloat = 0f;
				string parseString = string.Empty;
				bool parseBool = false;
				MethodInfo matchedMethodInfo = null;

				foreach (var item in cMethods) {
					var mParam = item.GetParameters();
					// With no argument the first parameterless candidate is taken; with one, the
					// first one-parameter candidate whose argument parses wins, so a one-parameter
					// method given no argument ends in a signature mismatch.
					if(ss.Length == 3)
					{
						if(mParam.Length == 0)
						{
							matchedMethodInfo = item;
							trySuccess = true;
							break;
						}
					}
					else if(mParam.Length > 0)
					{
						trySuccess = true;


						matchedMethodInfo = item;

						// The argument is everything from ss[3] on, found after the first three
						// tokens and their separators, so it may hold spaces: "msg Hud SetTitle
						// Game Over" passes "Game Over".
						int p1Index = this.uiLabel_message.text.IndexOf(ss[3], ss[0].Length + ss[1].Length + ss[2].Length + 3);
						string parse = this.uiLabel_message.text.Substring(p1Index);
						Log("param type is " + mParam[0].ParameterType.ToString());

						if(mParam[0].ParameterType == typeof(int))
						{
							if(!int.TryParse(parse, out parseInt))
							{ trySuccess = false; }
						}
						else if (mParam[0].ParameterType == typeof(float))
						{
							if(!float.TryParse(parse, out parseFloat))
							{ trySuccess = false; }
						}
						else if (mParam[0].ParameterType == typeof(string))
						{
							parseString = parse;
						}
						else if (mParam[0].ParameterType == typeof(bool))
						{
							if(!bool.TryParse(parse, out parseBool))
							{ trySuccess = false; }
						}
						else if (mParam[0].ParameterType.IsEnum)
						{
							object result = null;
							// Enum names match case-insensitively; an unknown name throws
							// ArgumentException, which marks this candidate as failed.
							try
							{ result = System.Enum.Parse(mParam[0].ParameterType, parse, true); }
							catch (System.ArgumentException)
							{ trySuccess = false; }

							if(result != null)
							{
								trySuccess = true;
								savedParam = result;
							}
						}
						else if(mParam[0].ParameterType == typeof(object))
						{
							// For object parameters a suffix picks the boxed type, e.g. "5:int"
							// gives 5 and "true:bool" gives true; without one the whole text is
							// passed as a string.
							if(parse.EndsWith(":bool"))
							{
								Log ("try parse : " + parse.Substring(0,parse.Length - 5));
								if(!bool.TryParse(parse.Substring(0,parse.Length - 5), out parseBool))
								{ trySuccess = false; }
								else
								{ savedParam = parseBool; }
							}
							else if(parse.EndsWith(":int"))
							{
								if(!int.TryParse(parse.Substring(0,parse.Length - 4), out parseInt))
								{ trySuccess = false; }
								else
								{ savedParam = parseInt; }
							}
							else if(parse.EndsWith(":float"))
							{
								if(!float.TryParse(parse.Substring(0,parse.Length - 6), out parseFloat))
								{ trySuccess = false; }
								else
								{ savedParam = parseFloat; }
							}
							else 
							{
								parseString = parse;
								savedParam = parseString;
							}
						}
						else
						{
							// Other parameter types reject this candidate, so the loop moves on to
							// the next overload.
							trySuccess = false;
						}
					}

					if(trySuccess)
					{
						Log("matched method: " + matchedMethodInfo.Name + ", p: " + mParam.ToString());
						break;
					}
				}

				if(!trySuccess)
				{
					Log("signature mismatch in method " + ss[2]);
					return;
				}

				// Primitive arguments are boxed here from the parse variables; enum and object
				// arguments already set savedParam in the loop.
				if(ss.Length > 3)
				{
					ParameterInfo[] mParam = matchedMethodInfo.GetParameters();

					if(mParam[0].ParameterType == typeof(int))
					{
						savedParam = parseInt;
					}
					else if (mParam[0].ParameterType == typeof(float))
					{
						savedParam = parseFloat;
					}
					else if (mParam[0].ParameterType == typeof(string))
					{
						savedParam = parseString;
					}
					else if (mParam[0].ParameterType == typeof(bool))
					{
						savedParam = parseBool;
					}
				}

				Log("sending message to " + ss[1] + ": " + ss[2] + ", p:" + ((savedParam == null) ? "None": savedParam.ToString()));
				// SendMessage calls the method by name on every component of the object that has
				// it, not only the matched one; DontRequireReceiver avoids an error when none
				// does.
				if(matchedMethodInfo.GetParameters().Length == 0)
				{
					go.SendMessage(matchedMethodInfo.Name,SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					go.SendMessage(matchedMethodInfo.Name,savedParam,SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	public void i_Log(string s)
	{
		LogController.Log(s);
	}

	public void LogAllMethods(string gameObject)
	{
		GameObject go = null;
		if((go = GameObject.Find(gameObject)) == null)
		{
			Log("Game object not found");
			return;
		}
		

		Component[] components = go.GetComponents<Component>();

		foreach(Component c in components)
		{
			MethodInfo[] methodInfos = c.GetType().GetMethods();
			foreach(var m in methodInfos)
			{
				if(m.GetParameters().Length <= 1)
				{
					if(m.GetParameters().Length == 0)
					{
						Log(m.Name);
					}
					else
					{
						var parameters = m.GetParameters();
						Log(m.Name + ": " + parameters[0].ParameterType.ToString());
					}
					
				}
			}
		}


	}

	public List<string> GetAllMethods(GameObject obj)
	{
		Component[] components = obj.GetComponents<Component>();
		
		List<string> trimmedMethods = new List<string>();
		
		foreach(Component c in components)
		{
			MethodInfo[] methodInfos = c.GetType().GetMethods();
			foreach(var m in methodInfos)
			{
				if(m.GetParameters().Length <= 1)
				{
					trimmedMethods.Add(m.Name);
					
				}
			}
		}

		return trimmedMethods;
	}

	/// <summary>
	/// Matches exact types only, so a method taking object does not match typeof(int); a null or
	/// empty list selects parameterless methods, and the filter runs lazily on enumeration.
	/// </summary>
	public static IEnumerable<MethodInfo> GetMethodsBySig(System.Type type, System.Type returnType, params System.Type[] parameterTypes) {
		return type.GetMethods()
			.Where(m => {
				if (m.ReturnType != returnType) return false;
				var parameters = m.GetParameters();
				if ((parameterTypes == null || parameterTypes.Length == 0))
					return parameters.Length == 0;
				if (parameters.Length != parameterTypes.Length)
					return false;
				for (int i = 0; i < parameterTypes.Length; i++) {
					if (parameters[i].ParameterType != parameterTypes[i])
						return false;
				}
				return true;
			});
	}

	#region Suggestion

	public static void Suggest(string message)
	{
		_instance.uiInput.text = message;
		_instance.removeSuggestions();
	}
	private void loadSuggestions(string text)
	{
		List<string> listSuggestions = new List<string>();
		List<string> listDisplay = new List<string>();

		// Only msg gets context help, and the token count picks the level: "msg " splits into two
		// tokens and lists objects, "msg GameController " gives three and lists methods, and a
		// fourth, empty token after a method lists its parameter's enum values.
		if(text.Contains("msg"))
		{
			string[] ss = this.uiLabel_message.text.Split(' ','|');
			if(ss.Length == 3 || ss.Length == 4)
			{
				string s1 = ss[1];
				GameObject go = GameObject.Find(s1);
				if(go != null)
				{
					Component[] components = go.GetComponents<Component>();
					
					foreach(Component c in components)
					{
						MethodInfo[] methodInfos = c.GetType().GetMethods();
						foreach(var m in methodInfos)
						{
							if(ss.Length == 3)
							{
								if(m.GetParameters().Length <= 1 && !avoidSuggestions.Contains(m.Name))
								{
									// Methods that take an argument get a trailing space, so
									// choosing one leaves the text ending in a space like typed
									// input.
									listSuggestions.Add(text + m.Name + (m.GetParameters().Length == 0 ? string.Empty : " "));
									listDisplay.Add(m.Name + (m.GetParameters().Length == 0 ? string.Empty : ": " + m.GetParameters()[0].ParameterType.ToString() + " "));
								}
							}
							else
							{
								if(m.GetParameters().Length == 1 && m.Name == ss[2] )
								{
									var paras = m.GetParameters();
									if(paras[0].ParameterType.IsEnum)
									{
										var Values = System.Enum.GetValues(paras[0].ParameterType);
										var valuesEnumerator = Values.GetEnumerator();
										valuesEnumerator.Reset();
										while (valuesEnumerator.MoveNext()) {
											listSuggestions.Add(text + valuesEnumerator.Current.ToString());
											listDisplay.Add(valuesEnumerator.Current.ToString());
										}
									}
								}
							}
						}
					}
				}
				else
				{
					Log("game object not found: " + s1);
				}
			}
			else if(ss.Length == 2)
			{
				var GameObjectList = FindObjectsOfType(typeof(GameObject));
				for (int i = 0; i < GameObjectList.Length; i++) {
					string name = (GameObjectList[i] as GameObject).name;
					if(name.Contains("Controller"))
					{
						listSuggestions.Add(text + name + " ");
						listDisplay.Add(name);
					}
				}
				listSuggestions.Add(text + "GlobalSettings ");
				listDisplay.Add("GlobalSettings");
			}
			
		}

		updateSuggestions(listSuggestions, listDisplay);
	}
	
	
	public static void loadDefaultSuggestions()
	{ 
		_instance.removeSuggestions();

		List<string> listSuggestions = new List<string>();
		listSuggestions.Add("evsarix on");
		listSuggestions.Add("evsarix off");
		listSuggestions.Add("flurry on");
		listSuggestions.Add("flurry off");
		listSuggestions.Add("speed ");
		listSuggestions.Add("add coins ");
		listSuggestions.Add("add gems ");
		listSuggestions.Add("pause 1");
		listSuggestions.Add("pause 2");
		listSuggestions.Add("difficulty_inc ");
		listSuggestions.Add("difficulty_start ");
		listSuggestions.Add("has_obstacle_space ");
		listSuggestions.Add("msg ");

		_instance.updateSuggestions(listSuggestions, listSuggestions);

	}

	private void updateSuggestions(List<string> sug, List<string> dis)
	{
		// Keyed by display text, so buttons come out sorted and entries with equal display text
		// keep only the last suggestion.
		SortedList<string, string> sl = new SortedList<string, string>();
		for(int i=0;i<dis.Count;++i)
		{
			sl[dis[i]] = sug[i];
		}

		removeSuggestions();
		foreach(var kp in sl)
		{
			GameObject go = (GameObject)Instantiate(this.suggestionPrefab);
			go.transform.parent = this.suggestionParent.transform;
			var logsb = go.GetComponent<LogSuggestionButton>();
			logsb.SetMessage(kp.Value,kp.Key);

			logsb.transform.localPosition = new Vector3(0,0,-10);
			logsb.transform.localScale = new Vector3(1,1,1);
			logsb.transform.localRotation = Quaternion.Euler(0,-180,-180);
		}

		this.suggestionParent.repositionNow = true;
	}

	private void removeSuggestions()
	{
		List<GameObject> toDestroy = new List<GameObject>();
		// Children are collected first because destroying them while iterating the transform would
		// change the list being walked.
		foreach(var sugg in this.suggestionParent.transform)
		{
			toDestroy.Add((sugg as Transform).gameObject);
		}
		for(int i=0;i<toDestroy.Count;++i)
		{
			DestroyImmediate(toDestroy[i]);
		}
		this.suggestionParent.repositionNow = true;
	}
	#endregion
	    
}
