/*
 * End-of-run panel. Each time it is enabled it shows the current multiplier, initialises the
 * next-mission display and spawns one button per mission finished in this run. Each time it is
 * disabled it destroys those buttons. missionButtons is the list shared between generation and
 * cleanup.
 */
using UnityEngine;
using System.Collections.Generic;
using CYNEVEL;

public class PostMortem : MonoBehaviour {
    public UILabel multiplier;

    private UILocalizeWithFont _UILocalizeWithFont_multiplier;

    private GameDataManager gameDataManager;

    public Mission nextMission;

    public UICamera scrollCam;

    public GameObject go_MissionBtn;
    public Transform scrollPageTran;
    public UIDraggableCamera uiDragCam;
    public List<GameObject> missionButtons = new List<GameObject>();

    public float btnDistance = 110f;

    #region standard
    void Awake ()
	{
        this.gameDataManager = GameDataManager.GetInstance();
	}
	
	void Start ()
	{
        this._UILocalizeWithFont_multiplier = multiplier.GetComponent<UILocalizeWithFont>();
	}
    #endregion

    void OnDisable() {
        this.resetBtn();
    }

    void OnEnable() {
        this.updateData();
    }

    #region public functions
    public void updateData() {
        MissionsController.MissionList nextMissionType = this.gameDataManager.getNextMission();
        // The localizer is fetched again here because OnEnable can run before Start has set it.
        this._UILocalizeWithFont_multiplier = multiplier.GetComponent<UILocalizeWithFont>();
        this._UILocalizeWithFont_multiplier.key = "Multiplier:";
        _UILocalizeWithFont_multiplier.Localize();
        // Keeps the localized text up to its last colon and appends the two-digit multiplier, so a
        // multiplier of 3 gives "Multiplier: 03x". Without a colon, the prefix is empty.
        multiplier.text = multiplier.text.Substring(0,multiplier.text.LastIndexOf(':')+1) + " " + GameController.GetInstance().currentMultiplier.ToString("D2") + "x";
        this.nextMission.init(nextMissionType);

        this.genFinishedMission();
    }
    #endregion

    private void resetBtn() {
        if (missionButtons.Count <= 0) { return; }
        // Walks backwards so RemoveAt does not shift the items still to visit.
        for (int i = (missionButtons.Count - 1); i >= 0; i-- ) {
            Destroy(missionButtons[i]);
            missionButtons.RemoveAt(i);
        }
    }

    private void genFinishedMission() {
        int missionCount = MissionsController.GetInstance().accomplishedThisRun.Count;

        Debug.Log("Finished Missions in this Run:" + missionCount);

        if (missionCount <= 0) { return; }

        for (int i=0; i<missionCount; i++) {

            // Buttons are appended and then read back at index i, which lines up only because
            // resetBtn emptied the list on the previous disable.
            missionButtons.Add(Instantiate(go_MissionBtn) as GameObject);
            missionButtons[i].transform.parent = this.scrollPageTran.transform;
            // Button i sits i * btnDistance below the page origin, so with 110 the third button is
            // at y = -220.
            missionButtons[i].transform.localPosition = new Vector3(0, -(i * btnDistance), 0.0f);
            missionButtons[i].transform.localScale = Vector3.one;
            UIDragCamera dragCamera = missionButtons[i].GetComponent<UIDragCamera>();
            dragCamera.draggableCamera = this.uiDragCam;
            Mission mission = missionButtons[i].GetComponent<Mission>();
            mission.init(MissionsController.GetInstance().accomplishedThisRun[i]);
            Debug.Log("mission finish:" + MissionsController.GetInstance().accomplishedThisRun[i]);
        }
    }
}
