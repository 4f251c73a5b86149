/*
 * Pops up gem reward notices during play. Each completed mission queues its gem amount, unless
 * rewards are saved non-progressively. Update spawns the reward prefab under this object for the
 * last queued amount, at most one per second, and destroys each one after three seconds. Entering
 * the opening state clears the queue and the wait.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionRewardController : MonoBehaviour {

    public Object rewardPrefab;

    private List<MissionsController.MissionList> completed = new List<MissionsController.MissionList>();
    private List<int> rewardGems = new List<int>();

    private int totalGems;

    private bool displayingNotification;
    private float timeout;

    void Awake()
    {
        MissionsController.OnMissionCompleted += HandleMissionsControllerOnMissionCompleted;
        GameController.OnGameStateChanged += HandleGameControllerOnGameStateChanged;
    }

    void HandleGameControllerOnGameStateChanged(GameController.gameState oldState, GameController.gameState newState)
    {
        if (newState == GameController.gameState.opening)
        {
            rewardGems.Clear();
            timeout = 0;
        }
    }

    void Update()
    {
        if (timeout > 0)
        {
            timeout -= Time.deltaTime;
            timeout = timeout < 0 ? 0 : timeout;
        }
        // Amounts are taken from the end of the list, so the most recent completion is shown
        // first.
        if (rewardGems.Count > 0 && timeout <= 0)
        {
            GameObject reward = Instantiate(rewardPrefab) as GameObject;
            // Amounts below 10 get a leading space so the number keeps two characters. For
            // example, 7 shows as "+ 7" and 12 shows as "+12".
            reward.GetComponentInChildren<UILabel>().text = "+" + (rewardGems[rewardGems.Count - 1] >= 10 ? string.Empty + rewardGems[rewardGems.Count - 1] : " " + rewardGems[rewardGems.Count - 1]);
            reward.transform.parent = transform;
            reward.transform.localScale = new Vector3(1, 1, 1);
            reward.transform.localPosition = Vector3.zero;
            Destroy(reward, 3);
            rewardGems.RemoveAt(rewardGems.Count - 1);
            timeout = 1;
        }
    }

    void OnEnable()
    {
    }

    void OnDestroy()
    {
        MissionsController.OnMissionCompleted -= HandleMissionsControllerOnMissionCompleted;
        GameController.OnGameStateChanged -= HandleGameControllerOnGameStateChanged;
    }

    void HandleMissionsControllerOnMissionCompleted(MissionsController.MissionList type)
    {
        if (GlobalSettings.GetInstance().saveMissionRewardsNonProgressively)
        {
            return;
        }
        MissionReward reward = GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().missionAchievementList.Find(item => item.missionKey == type).missionReward;
        rewardGems.Add(reward.gemQuantity);
    }
}

/// <summary>
/// Serializable, so Unity stores and shows these reward fields in the inspector, as in each mission
/// achievement entry's missionReward.
/// </summary>
[System.Serializable]
public class MissionReward
{
    public bool hasGems;
    public int gemQuantity;
    public bool hasCoins;
    public int coinQuantity;
}
