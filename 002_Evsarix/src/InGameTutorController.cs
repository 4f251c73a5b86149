using System;
using UnityEngine;

/// <summary>
/// In Game Tutor.
/// </summary>
public class InGameTutorController : MonoBehaviour {

    /**
    * TAG
    */
    private const string TAG = "InGameTutorController";
    /**
   * In game tutor data.
   */
    [Serializable]
    public class InGameTutorData {
        public string[] iconSpriteName;
        public string descriptionKey;
    }
	/**
	* Array for in game tutor data using the swipe mode.
	*/
    public InGameTutorData[] inGameTutorData;
	/**
	* Array for in game tutor data using the button mode.
	*/
    public InGameTutorData[] inGameTutorData_Btn;
	
	/**
	* UISprite
	*/
    public UISprite uis_Icon;
	/**
	* Finger Print
	*/
    public UISprite uis_fingerPrint;
	/**
	*Background
	*/
    public UISlicedSprite uiss_Bg;
	/**
	* Description
	*/
    public UILabel uiLabel_Desc;
	/**
	* Swipe tutorial animation.
	*/
    public TweenTransform tt_FingerPrint;
	/**
	* Button tutorial animation.
	*/
    public TweenScale ts_arrow;
	
	/**
	* UILocalizeWithFont
	*/
    private UILocalizeWithFont _UILocalizeWithFont_tutorialDescSwipe;
	/**
	* instance of RoadTutorialController
	*/
    private RoadTutorialController roadTutorialController;
	/**
	* Instance of RoadEventManager
	*/
    private CYNEVEL.RoadEventManager roadEventManager;
	
	/**
	* Transform for swiping left, right, top, bottom.
	*/
    public Transform trans_Left;
    public Transform trans_Right;
    public Transform trans_Top;
    public Transform trans_Bot;
	
	/**
	* Stamina and Add button in the in game.
	*/
	public GameObject ui_stamina;
	public GameObject ui_add;
    public GameObject ui_stamina_arrow;

    /** 
     * Camera and add button in the in game. 
     */
    public GameObject ui_camera_add;

    

    void Awake() {
        roadEventManager = CYNEVEL.RoadEventManager.GetInstance();
        roadTutorialController = RoadTutorialController.GetInstance();
        _UILocalizeWithFont_tutorialDescSwipe = uiLabel_Desc.GetComponent<UILocalizeWithFont>();
        Debug.Log("InGameTutorController Awake .............................................................................!!!!!!!!! ");
	}
	
	void Start () {
        addListener();
	}

    void OnDestroy() {
        removeListener();
    }

	/**
	* For listening to the events.
	*/
    private void addListener() {
        roadEventManager.OnRoadTutorialTriggered += onRoadTutorTriggered;
    }

    private void removeListener() {
        roadEventManager.OnRoadTutorialTriggered -= onRoadTutorTriggered;
    }
	
	/**
	* (Callback) - functions that are called by the events above.
	*/
    private void onRoadTutorTriggered(int roadIndex, RoadCell.cellDirection direction) {
        updateTutor(roadIndex, direction);
        updateTutorAnimation(roadIndex, direction);
        Debug.Log("InGameTutorController onRoadTutorTriggered .............................................................................!!!!!!!!! ");
    }

	/**
	* Function that handles the appearance of the text.
	*/
    private void updateTutor(int index, RoadCell.cellDirection direction) {
        if (index >= inGameTutorData.Length) {
            disableTutor();
            return;
        }
        
        InGameTutorData[] tutorDataToUse = inGameTutorData;
		
		/**
		* Determines which tutorial method to use.
		*/
        if (inGameTutorData_Btn.Length > 0) {
            if (GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameControlType == GameCharSceneSetting.GameControlType.SWIPE) {
                tutorDataToUse = inGameTutorData;
            }else {
                tutorDataToUse = inGameTutorData_Btn;
            }
        }

        for (int i = 0; i < tutorDataToUse.Length; i++) {
            if (i == index) {
                // Shows the collectables
                if (i < 3) {
                    uis_Icon.spriteName = tutorDataToUse[i].iconSpriteName[0];
                    uis_Icon.enabled = true;
                    uis_Icon.MakePixelPerfect();
                }
				//show the forked parts
                else if (i == 3) {
                    if (direction == RoadCell.cellDirection.north_east) {
                        uis_Icon.spriteName = tutorDataToUse[i].iconSpriteName[1];
                    } else if (direction == RoadCell.cellDirection.north_west) {
                        uis_Icon.spriteName = tutorDataToUse[i].iconSpriteName[0];
                    }
                    uis_Icon.enabled = true;
                    uis_Icon.MakePixelPerfect();
                }
				//show the the stamina parts
				else if(i==4)
				{
					uis_Icon.enabled = true;
                    uis_Icon.MakePixelPerfect();
					ui_add.SetActive(true);
					ui_stamina.SetActive(true);
                    ui_stamina_arrow.SetActive(true);
				}
                // shows the camera and addition tutorial
                else if (i == 5)
                {
                    ui_camera_add.SetActive(true);
                }

                _UILocalizeWithFont_tutorialDescSwipe.key = tutorDataToUse[i].descriptionKey;
                _UILocalizeWithFont_tutorialDescSwipe.Localize();
                // Will disable the tutor after 5 or 2 seconds. 
				CancelInvoke("disableTutor");
				if(i ==4 || i==5)
				{
                	Invoke("disableTutor", 5f);
				}
				else
				{
					Invoke("disableTutor",2f);
				}

				
            }
        }
        uiLabel_Desc.enabled = true;
        uiss_Bg.enabled = true;
    }

	/**
	* Function that shows swipe tutorial animation or button tutorial animation.
	*/
    private void updateTutorAnimation(int roadIndex, RoadCell.cellDirection direction) {
        if (roadIndex == 0 || roadIndex > 3) { return; ; }                      // No animation for the very first road

        if (GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().gameControlType == GameCharSceneSetting.GameControlType.SWIPE) {
            this.tt_FingerPrint.Reset();
            this.uis_fingerPrint.enabled = true;

            if (roadIndex == 3) {
                switch (direction) {
                    case (RoadCell.cellDirection.north_east):
                        this.tt_FingerPrint.from = this.trans_Left;
                        this.tt_FingerPrint.to = this.trans_Right;
                        break;
                    case (RoadCell.cellDirection.north_west):
                        this.tt_FingerPrint.from = this.trans_Right;
                        this.tt_FingerPrint.to = this.trans_Left;
                        break;
                }
            } else if (roadIndex == 1) {
                this.tt_FingerPrint.from = this.trans_Bot;
                this.tt_FingerPrint.to = this.trans_Top;
            } else if (roadIndex == 2) {
                this.tt_FingerPrint.from = this.trans_Top;
                
                this.tt_FingerPrint.to = this.trans_Bot;
            }
            this.tt_FingerPrint.Play(true);
        }else {
            if (ts_arrow == null) { return; }
            this.ts_arrow.Reset();
            this.ts_arrow.Play(true);
                
        }
        
    }
	
    private void disableTutor() {
        Debug.LogWarning("disable tutor");
        this.uis_Icon.enabled = false;
        this.uiLabel_Desc.enabled = false;
        this.uiss_Bg.enabled = false;
        this.uiLabel_Desc.text = string.Empty;
        this.uis_fingerPrint.enabled = false;

        this.tt_FingerPrint.Reset();
        if (ts_arrow != null) {
            this.ts_arrow.enabled = false;
            this.ts_arrow.Reset();
        }
        if (inGameTutorData.Length >= 5)
        {
            ui_add.SetActive(false);
            ui_stamina.SetActive(false);
            ui_stamina_arrow.SetActive(false);
            ui_camera_add.SetActive(false);
        }
    }
}
