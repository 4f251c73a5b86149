/*
 * Shows one mission row. init sets the mission type, reads its stored completion state and fills
 * the localized labels and the done or not-done sprite. Unless reportButton is set, the row also
 * listens for completions and switches to the done sprite when its own mission completes.
 */
using UnityEngine;

public class Mission : MonoBehaviour
{
    public UILabel missionName;
    public UILabel missionInfo;

    public UISprite spriteDone;
    public UISprite spriteNotDone;

    public MissionsController.MissionList missionType;
    private bool _missionCompleted;

    private float _missionDisplayTimeOut;

    public bool reportButton = false;

    private CYNEVEL.GameDataManager gameDataManager;

    public void init(MissionsController.MissionList type)
    {
        this.missionType = type;

        // gameDataManager is fetched in Awake, so init must only be called after this object has
        // woken.
        _missionCompleted = gameDataManager.GetMission(missionType);

        Localization loc = Localization.instance;
        missionName.text = loc.Get(MissionsController.getMissionName(missionType));
        missionInfo.text = loc.Get(MissionsController.getMissionInfo(missionType));
        spriteDone.transform.gameObject.SetActiveRecursively(_missionCompleted);
        spriteNotDone.transform.gameObject.SetActiveRecursively(!_missionCompleted);
    }

    void Awake()
    {
        gameDataManager = CYNEVEL.GameDataManager.GetInstance();
        // reportButton is read only here and in OnDestroy, so changing it after Awake does not add
        // or remove the listener.
        if (!reportButton)
            MissionsController.OnMissionCompleted += onMissionCompleted;
    }

    void OnDestroy()
    {
        if (!reportButton)
            MissionsController.OnMissionCompleted -= onMissionCompleted;
    }

    void onMissionCompleted(MissionsController.MissionList mission)
    {
        if (mission == missionType)
        {
            Debug.Log("mission complete");
            spriteDone.transform.gameObject.SetActiveRecursively(true);
            spriteNotDone.transform.gameObject.SetActiveRecursively(false);
        }
    }
}
