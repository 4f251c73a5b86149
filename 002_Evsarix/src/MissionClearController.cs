/*
 * Runs the gem summary after a run. Each completed mission adds its gem reward to a list and a
 * total. When the game enters the mission report with a positive total, initAnimation sets up the
 * counters and the MissionClear view is added. Once AddViewFinished is called, Update first
 * reveals the rewards one by one, then moves the reward count into the gem count one gem per step.
 * The opening state resets the baseline, and Escape runs Skip.
 */
using UnityEngine;
using System.Collections.Generic;
using CYNEVEL;

public class MissionClearController : MonoBehaviour
{
    /// <summary>
    /// Gem amount per completed mission, in completion order, revealed in that order by Update.
    /// </summary>
    private List<int> rewardGems = new List<int>();

    public UITweener[] clearTween;
    public string missionClearSFX = "game_invis";
    public string gemAddSFX = "ui_on_off_items";

    public float clearTweenInterval;
    private float clearTimer;
    private bool startClearTween;
    private int currentRewardIndex;
    private int gems;
    private int totalRewardGems;
    private int currentRewardGems;

    private bool startAddGems;
    public float addGemInterval;
    private float addGemTimer;

    public UILabel rewardLabel;
    public UILabel gemLabel;

    private int startGems;

    private GameDataManager gameDataManager;

    void Awake()
    {
        gameDataManager = GameDataManager.GetInstance();
        GameController.OnGameStateChanged += HandleGameControllerOnGameStateChanged;
        GameController.OnGameFinishedDistance += HandleGameControllerOnGameFinishedDistance;
        MissionsController.OnMissionCompleted += HandleMissionsControllerOnMissionCompleted;
    }

    void OnDestroy()
    {
        GameController.OnGameStateChanged -= HandleGameControllerOnGameStateChanged;
        GameController.OnGameFinishedDistance -= HandleGameControllerOnGameFinishedDistance;
        MissionsController.OnMissionCompleted -= HandleMissionsControllerOnMissionCompleted;
    }

    void HandleMissionsControllerOnMissionCompleted(MissionsController.MissionList type)
    {
        MissionReward reward = GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().missionAchievementList.Find(item => item.missionKey == type).missionReward;
        totalRewardGems += reward.gemQuantity;
        rewardGems.Add(reward.gemQuantity);
    }

    void HandleGameControllerOnGameStateChanged(GameController.gameState oldState, GameController.gameState newState)
    {
        if (newState == GameController.gameState.missionReport)
        {
            if (totalRewardGems > 0)
            {
                initAnimation();
                MenuController.GetInstance().AddView(UIViewType.MissionClear);
            }
        }
        else if (newState == GameController.gameState.opening)
        {
            reset();
        }
    }

    void HandleGameControllerOnGameFinishedDistance(int obj)
    {
        if (GlobalSettings.GetInstance().saveMissionRewardsNonProgressively)
        {
            // With non-progressive saving, the baseline is taken again when the distance finishes,
            // so the summary counts the gems gained after this point.
            startGems = gameDataManager.GetGem();
        }
    }

    void Update()
    {
        if (startClearTween)
        {
            clearTimer -= Time.deltaTime;
            // initAnimation sets both timers to 0, so the first reveal or gem step happens on the
            // first frame after its phase starts.
            if (clearTimer <= 0)
            {
                clearTimer = clearTweenInterval;

                if (currentRewardIndex < rewardGems.Count)
                {
                    currentRewardGems += rewardGems[currentRewardIndex++];
                    // D2 pads to two digits, and negatives get a "- " prefix with the absolute
                    // value. For example, -3 shows as "- 03" and 12 shows as "+12".
                    rewardLabel.text = (currentRewardGems >= 0 ? "+" : "- ") + Mathf.Abs(currentRewardGems).ToString("D2");
                    AudioController.GetInstance().secondAudioTrack.PlayOneShot(AudioContainer.getAudioClip(gemAddSFX));
                    int len = clearTween.Length;
                    for (int i = 0; i < len; i++)
                    {
                        clearTween[i].gameObject.SetActive(true);
                        clearTween[i].Reset();
                        clearTween[i].Play(true);
                    }
                    // The clear sound plays once per reward, and only when there are tweens to
                    // play.
                    if (len > 0)
                        AudioController.GetInstance().secondAudioTrack.PlayOneShot(AudioContainer.getAudioClip(missionClearSFX));
                }
                else
                {
                    // After the last reward the second phase starts. The first phase keeps ticking
                    // but only sets this flag again.
                    startAddGems = true;
                }
            }
        }

        if (startAddGems)
        {
            addGemTimer -= Time.deltaTime;
            if (addGemTimer <= 0)
            {
                addGemTimer = addGemInterval;

                // Each step moves one gem between the reward count and the shown total until the
                // reward count is zero. After that, each step asks to remove the view.
                if (currentRewardGems != 0)
                {
                    if (currentRewardGems > 0)
                    {
                        currentRewardGems--;
                        gems++;
                    }
                    else
                    {
                        currentRewardGems++;
                        gems--;
                    }
                    rewardLabel.text = (currentRewardGems >= 0 ? "+" : "- ") + Mathf.Abs(currentRewardGems).ToString("D2");
                    gemLabel.text = gems.ToString("D3");
                    AudioController.GetInstance().secondAudioTrack.PlayOneShot(AudioContainer.getAudioClip(gemAddSFX));
                }
                else
                {
                    MenuController.GetInstance().RemoveView(UIViewType.MissionClear);
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Skip();
        }
    }

    void initAnimation()
    {
        int len = clearTween.Length;
        for (int i = 0; i < len; i++)
        {
            clearTween[i].gameObject.SetActive(false);
            clearTween[i].enabled = false;
        }
        startClearTween = false;
        clearTimer = 0;
        currentRewardIndex = 0;

        startAddGems = false;
        addGemTimer = 0;

        gems = startGems;
        // Example: startGems 10, rewards 3 and 2, stored gems 15 gives 15 - (10 + 5) = 0. The
        // reveal raises this to 3 and then 5, and the count-down then moves 5 gems so the label
        // ends at 15. Gems gained beyond the rewards start out in this value, so the count ends at
        // GetGem().
        currentRewardGems = gameDataManager.GetGem() - (startGems + totalRewardGems);

		rewardLabel.text = (currentRewardGems >= 0 ? "+" : "- ") + Mathf.Abs(currentRewardGems).ToString("D2");
		gemLabel.text = gems.ToString("D3");
    }

    void reset()
    {
        // Sets the baseline for the next run to the stored gems at the opening, and empties the
        // reward list.
        startGems = gameDataManager.GetGem();
        totalRewardGems = 0;
        rewardGems.Clear();
    }

    void AddViewFinished()
    {
        startClearTween = true;
    }

    void Skip()
    {
        Debug.Log("Skip Mission Clear!!!!!!!!");
        // Skipping jumps to the end state, showing a zero reward and the stored gem total, and
        // stops both phases.
        rewardLabel.text = "+" + 0.ToString("D2");
        gemLabel.text = (gameDataManager.GetGem()).ToString("D3");
        if (MenuController.GetInstance().ContainsView(UIViewType.MissionClear))
        {
            MenuController.GetInstance().RemoveView(UIViewType.MissionClear);
        }
        for (int i = 0; i < clearTween.Length; i++)
        {
            clearTween[i].gameObject.SetActive(false);
        }
        startAddGems = false;
        startClearTween = false;
    }

    [ContextMenu("test open")]
    void d_open()
    {
        reset();

        for (int i = 0; i < 5; i++)
        {
            // Random.Range with ints excludes the upper bound, so each test reward is 1 to 3 gems.
            int gem = Random.Range(1, 4);
            totalRewardGems += gem;
            rewardGems.Add(gem);
        }

        initAnimation();

        MenuController.GetInstance().AddView(UIViewType.MissionClear);
    }
}
