/*
 * Turns touch swipes, arrow keys and on-screen button presses into four swipe actions, which it
 * broadcasts through the static InputEvent. A touch is adopted only when it begins in an allowed
 * screen area. Its travel from the start point is checked against a threshold that scales with
 * screen width and the sensitivity setting, and the event fires at most once per touch. Game-state
 * changes show the gamepad only in button mode. A run preparation calls init, which reloads
 * sensitivity and screen values.
 */
using UnityEngine;
using CYNEVEL;

public class InputController : MonoBehaviour {
	
	/// <summary>
	/// Static, so subscribers need no reference to the instance. Nothing is raised while the
	/// not-enough-coins popup is active.
	/// </summary>
	public static InputEventHandler InputEvent;
	public bool initialized = false;
	
	private static InputController _instance;
	public enum inputAction{
		swipeUp, swipeDown, swipeLeft, swipeRight
	}
	
	private float _sensitivity;
	
	private bool _startTouchCount = false;
	public float yInputBias = 1.2f;
	private Vector3 _v_startPosition = Vector3.zero;
	public float swipeTolerance = 0.004f;

	public bool checkInvalidBounds = false;
	public Transform TLInvalid;
	public Transform BRInvalid;
	public Transform TLCharStoreValid;
	public Transform BRCharStoreValid;
	private Rect _invalidRect;
	
	/// <summary>
	/// Holds Screen.width after init; until init runs it is 0, which makes every swipe threshold 0.
	/// </summary>
	private float dpc;
	
	private bool _isEnabledForNewInput = true;
	private Vector3 _lastTouchPosition = Vector3.zero;
	public float moveCmToActive = 0.3f;

	public GameObject go_gamePad;
	
	private Rect CharStoreValidRect;

	public Camera CharStoreCamera;
	public Camera GameCamera;

	private GameDataManager gameDataManager;
	
	void Awake(){
		gameDataManager = GameDataManager.GetInstance();
		// The most recently awakened instance replaces any earlier one.
		_instance = this;
		addListeners();
	}
	
	void OnDestroy(){
		removeListeners();
	}

	public static InputController GetInstance(){
		if(_instance == null)
			Debug.LogError("InputController uninitialized");
		
		return _instance;
	}
	
	public void init(){
		_sensitivity = gameDataManager.GetSettingSensitivity();
		Debug.Log("Screen heigth: " +Screen.height + "        " + Screen.dpi);
		dpc = Screen.width;
		swipeTolerance = 0.007f;
		
		Debug.Log("DPI: " + dpc + "          SwipeTolerance: " + swipeTolerance);
		
		if(checkInvalidBounds){
			Vector3 tl =  GameCamera.WorldToScreenPoint(TLInvalid.position);
			Vector3 br =  GameCamera.WorldToScreenPoint(BRInvalid.position);
			// Screen y grows upward, so the rect starts at the lower corner. For example, tl
			// (100,500) and br (300,200) give x 100, y 200, width 200 and height 300.
			_invalidRect = new Rect(tl.x, br.y, Mathf.Abs(tl.x - br.x), Mathf.Abs(tl.y - br.y));
			Debug.Log("invlaid rect: " + _invalidRect);
		}
		
		_isEnabledForNewInput = true;
		_startTouchCount = false;
	}
	
	// Use this for initialization
	void Start () {
		updateCharStoreInputRect();
	}
	
	void updateCharStoreInputRect(){
		Vector3 tl =  CharStoreCamera.WorldToScreenPoint(TLCharStoreValid.position);
		Vector3 br =  CharStoreCamera.WorldToScreenPoint(BRCharStoreValid.position);
		CharStoreValidRect = new Rect(tl.x, br.y, Mathf.Abs(tl.x - br.x), Mathf.Abs(tl.y - br.y));
	}
	
	void addListeners(){
		GameController.OnGameStateChanged += 	onGameStateChanged;
		GameController.OnPrepareRun +=	onPrepareRun;
	}
	
	void removeListeners(){
		GameController.OnGameStateChanged -= 	onGameStateChanged;
		GameController.OnPrepareRun -= onPrepareRun;
	}
	
	private Touch t = new Touch();
	/// <summary>
	/// -1 means no finger is tracked; it is reset after each swipe event and when all touches end.
	/// </summary>
	private int _currentFingerId = -1;
	
	void Update(){
		if(MenuController.GetInstance().isNotEnoughCoinActive)
				return;
		
		if(!initialized){
			initialized = true;
		}
		
		// Button mode ignores gestures and arrow keys; pressedBtn handles the opposite case.
		if(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameControlType == GameControlType.Button)
			return;

// KEYBOARD INPUT FOR TESTING 
		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			raiseEvent (inputAction.swipeLeft);
		}
		if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			raiseEvent (inputAction.swipeRight);
		}
		if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			raiseEvent (inputAction.swipeUp);
		}
		if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			raiseEvent (inputAction.swipeDown);
		}
		
		if(_currentFingerId == -1){
			// Both branches break after the first touch, so each frame checks only touch index 0
			// and adopts it only in its Began phase.
			for( int i = 0; i < (!Application.isEditor?Input.touchCount:Mathf.Min(Input.touchCount, 1)); i++ ){
				t = Input.touches[i];
				if( GameController.GetInstance().currentGameState == GameController.gameState.characterStore )
				{
					// on character store, only get valid touch from valid region
					
					if( t.phase == TouchPhase.Began ){
						// In the character store, a touch must start inside the valid rect; in any
						// other state, it must start outside the invalid rect.
						if(checkInvalidBounds == false || CharStoreValidRect.Contains( new Vector2( t.position.x, t.position.y )  ) ){
							_currentFingerId = t.fingerId;
							_v_startPosition = t.position;
							_lastTouchPosition = _v_startPosition;
						}
					}
					
					break;
				}else{
					
					if( t.phase == TouchPhase.Began ){
						if(checkInvalidBounds == false || !_invalidRect.Contains( new Vector2( t.position.x, t.position.y ) ) ){
							_currentFingerId = t.fingerId;
							_v_startPosition = t.position;
							_lastTouchPosition = _v_startPosition;
						}
					}
					break;
				}
			}
		}

		if(_currentFingerId != -1){
			if(Input.touchCount>0){
				bool finded = false;
				for(int i=0;i<Input.touchCount;i++){
					if(Input.touches[i].fingerId == _currentFingerId){
						finded = true;
						t = Input.touches[i];
						break;
					}	
				}		
				
				// When the tracked finger is missing but other touches remain, nothing happens and
				// the id stays set.
				if(finded){
					Vector3 vec3Current = t.position;
					
					float disX = _v_startPosition.x - vec3Current.x;
	                float disY = _v_startPosition.y - vec3Current.y;
					// Example: width 1080, moveCmToActive 0.3 and sensitivity 0.5 give 1080 × 0.3
					// × 1.5 = 486 px vertically, and 607.5 px horizontally after the 1.25 factor.
					float target = dpc * moveCmToActive * (1 + (1 - _sensitivity));
					
					// A ratio below tan 30° (about 0.577) counts as horizontal. The distance is
					// start minus current, so a positive disX means the finger moved left. A touch
					// that has not moved gives 0/0 = NaN, which goes to the vertical branch and
					// fires nothing.
					if( Mathf.Abs(disY) / Mathf.Abs(disX) < Mathf.Tan( Mathf.Deg2Rad*30 ) ){
						if(disX > target*1.25f){
							raiseEvent( inputAction.swipeLeft );
							_currentFingerId = -1;
						}
						if(disX < -target*1.25f){
							raiseEvent( inputAction.swipeRight );
							_currentFingerId = -1;
						}
					}else{
						if(disY > target){
							raiseEvent( inputAction.swipeDown );
							_currentFingerId = -1;
						}
						if(disY < -target){
							raiseEvent( inputAction.swipeUp );
							_currentFingerId = -1;
						}
					}
					// Saving the last position lets the release branch judge the swipe after the
					// finger lifts.
					_lastTouchPosition = vec3Current;
				}
			}else{
				Vector3 vec3Current = _lastTouchPosition;
				float disX = _v_startPosition.x - vec3Current.x;
                float disY = _v_startPosition.y - vec3Current.y;
				// On release, the threshold drops to a fifth: 97.2 px vertically and 121.5 px
				// horizontally in the example above.
				float target = dpc * moveCmToActive * (1 + (1 - _sensitivity))*0.2f;
				if( Mathf.Abs(disY) / Mathf.Abs(disX) < Mathf.Tan( Mathf.Deg2Rad*30 ) ){
					if(disX > target*1.25f){
						raiseEvent( inputAction.swipeLeft );
						_currentFingerId = -1;
					}
					if(disX < -target*1.25f){
						raiseEvent( inputAction.swipeRight );
						_currentFingerId = -1;
					}
				}else{
					if(disY > target){
						raiseEvent( inputAction.swipeDown );
						_currentFingerId = -1;
					}
					if(disY < -target){
						raiseEvent( inputAction.swipeUp );
						_currentFingerId = -1;
					}
				}
				// The tracked touch is always dropped once no touches remain, even if no swipe
				// fired.
				_currentFingerId = -1;
			}
		}
	}
	
	void onGameStateChanged(GameController.gameState oldState, GameController.gameState newState){
		activeInputControlRelated();
	}
	
	void onPrepareRun(){
		init();
	}
	
	void raiseEvent(inputAction action){
		if(MenuController.GetInstance().isNotEnoughCoinActive)
				return;
		
		if(InputEvent!=null)
			InputEvent(action);
	}
	
	public void pressedBtn(InputBtnType ibt){
		if(MenuController.GetInstance().isNotEnoughCoinActive)
				return;
		
		// Gesture mode ignores on-screen buttons.
		if(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameControlType == GameControlType.Gesture)
			return;
		
		switch(ibt){
			case InputBtnType.Up: raiseEvent(inputAction.swipeUp); break;
			case InputBtnType.Down: raiseEvent(inputAction.swipeDown); break;
			case InputBtnType.Right: raiseEvent(inputAction.swipeRight); break;
			case InputBtnType.Left: raiseEvent(inputAction.swipeLeft); break;
		}
	}
	
	void activeInputControlRelated(){
		if(MenuController.GetInstance().isNotEnoughCoinActive)
				return;
		
		if(go_gamePad == null)
			return;
		// Shows the gamepad only in button mode and hides it in every other mode on each state
		// change.
		go_gamePad.SetActiveRecursively( (GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameControlType == GameControlType.Button) );
	}
	
	public delegate void InputEventHandler(inputAction action);
}
