/*
 * Shows a banner when a mission is unlocked. The handler fills the labels with the localized name
 * and info, shows the done sprite and sets the timer to 2. Each frame, Update eases the button
 * toward an on-screen spot while the timer is above 1, then toward an off-screen spot until the
 * timer runs out. The event subscription lasts from Awake to OnDestroy.
 */
using UnityEngine;

public class IngameMissionBtn : MonoBehaviour
{
    public UILabel missionName;
    public UILabel missionInfo;

    public UISprite spriteDone;
    public UISprite spriteNotDone;

    public MissionsController.MissionList missionType;
    private bool _missionCompleted;

    private float _missionDisplayTimeOut;

    void Awake()
    {
        MissionsController.OnMissionUnlocked += onMissionUnlocked;
    }

    void OnDestroy()
    {
        MissionsController.OnMissionUnlocked -= onMissionUnlocked;
    }

    void Update()
    {
        updateMissionButton();
    }

    void updateMissionButton()
    {
        if (_missionDisplayTimeOut > 0)
        {
            // The timer falls at a quarter of real time, so from 2 the button heads on screen for
            // four seconds and off screen for four more. A new unlock resets the timer to 2.
            _missionDisplayTimeOut -= Time.deltaTime * 0.25f;

            if (_missionDisplayTimeOut > 1.0f)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(180f, 111f, 0), Time.deltaTime * 5f);
            }
            else
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(-300f, 111f, 0), Time.deltaTime * 5f);
            }
        }
    }

    void onMissionUnlocked(MissionsController.MissionList mission)
    {
        this.missionType = mission;
        this._missionDisplayTimeOut = 2f;
        Localization loc = Localization.instance;
        missionName.text = loc.Get(MissionsController.getMissionName(missionType));
        missionInfo.text = loc.Get(MissionsController.getMissionInfo(missionType));
        spriteDone.transform.gameObject.SetActiveRecursively(true);
        spriteNotDone.transform.gameObject.SetActiveRecursively(false);
    }
}
