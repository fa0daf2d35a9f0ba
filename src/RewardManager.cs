/*
 * Runs a daily-reward panel, with one block per day and a medal amount per block, using the saved
 * tick count of the last claim in GameManager.State. Start works out the seconds elapsed since
 * that claim and decides whether to show the panel at all. While the panel is active, Update calls
 * Check once a second to restyle every block, and draws a countdown every frame. Clicking a
 * claimable block runs AddReward, which advances the saved day, stamps the time, adds medals,
 * reports to Play Games Services and saves. The field diff is shared: Start and Check store
 * elapsed seconds there, while Update overwrites it with the seconds remaining.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class RewardManager : MonoBehaviour
{
    /// <summary>
    /// Inspector references for one day's block: its background panel, day label, reward label and
    /// claim button.
    /// </summary>
    [Serializable]
    public class RewardBlock
    {
        public GameObject panel;
        public Text day;
        public Text reward;
        public Button button;
    }

    /// <summary>
    /// Per-block background sprites, indexed by block position, so each list needs at least as many
    /// entries as blocks.
    /// </summary>
    public List<Sprite> backgroundOn;
    public List<Sprite> backgroundOff;
    public Sprite buttonOn;
    public Sprite buttonOff;
    public List<RewardBlock> blocks = new List<RewardBlock>();
    /// <summary>
    /// Medal amount for each block, matched to blocks by index, so it needs at least blocks.Count
    /// entries.
    /// </summary>
    public List<int> rewards = new List<int>();
    private ulong lastRewardedTime;
    private ulong lastRewardedDay;
    public Text totalMedals;
    public Text nextRewardTime;
    private ulong diff;
    public Button close;

    private bool isInit;
    private float delay;
    /// <summary>
    /// TimeSpan.TicksPerSecond is 10,000,000, which turns the tick differences below into whole
    /// seconds.
    /// </summary>
    private ulong ticksToSeconds = TimeSpan.TicksPerSecond;
    /// <summary>
    /// 86,400 seconds: the wait after a claim before the next block can be claimed.
    /// </summary>
    public ulong nextRewardSeconds = 1 * 60 * 60 * 24;
    /// <summary>
    /// 172,800 seconds: past this gap the streak resets to the first day.
    /// </summary>
    public ulong maxRewardSeconds = 2 * 60 * 60 * 24;

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < blocks.Count; i++)
        {
            // Copying into per-iteration locals makes each listener capture its own amount and
            // button rather than the loop variable.
            var reward = rewards[i];
            var button = blocks[i].button;
            blocks[i].button.onClick.AddListener(() =>
            {
                AddReward(button, reward);
            });
        }

        // An empty or null saved time leaves diff at 0, so a player with LastRewardedDay 0 still
        // sees the panel.
        if (GameManager.State.LastRewardedTime != null && GameManager.State.LastRewardedTime != string.Empty)
            diff = (ulong)(DateTime.Now.Ticks - (long)ulong.Parse(GameManager.State.LastRewardedTime)) / ticksToSeconds;

        if (diff > maxRewardSeconds)
            GameManager.State.LastRewardedDay = 0;

        // For example, day 2 claimed 10 hours ago gives diff 36,000, which is below 86,400, so the
        // panel stays hidden; at 25 hours it opens after 0.5 s.
        if (GameManager.State.LastRewardedDay > 0 && diff < nextRewardSeconds)
            gameObject.SetActive(false);
        else
            Invoke("SetActive", .5f);
    }

    /// <summary>
    /// Target of the delayed Invoke in Start, which can only call a parameterless method by name.
    /// </summary>
    public void SetActive()
    {
        gameObject.SetActive(true);
        GUIAnimSystem.Instance.MoveInAll();
    }

    /// <summary>
    /// Hiding plays the move-out animation first and deactivates after 0.5 s, so the animation is
    /// not cut off.
    /// </summary>
    public void SetActive(bool flag)
    {
        if (flag)
        {
            gameObject.SetActive(flag);
            GUIAnimSystem.Instance.MoveInAll();
        }
        else
        {
            GUIAnimSystem.Instance.MoveOutAll();
            Invoke("HidePanel", .5f);
        }
    }

    void HidePanel()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs once a second from Update to restyle every block from the streak day and the elapsed
    /// seconds.
    /// </summary>
    void Check()
    {
        if (GameManager.State.LastRewardedTime != null && GameManager.State.LastRewardedTime != string.Empty)
            diff = (ulong)(DateTime.Now.Ticks - (long)ulong.Parse(GameManager.State.LastRewardedTime)) / ticksToSeconds;
 
        if (diff > maxRewardSeconds)
            GameManager.State.LastRewardedDay = 0;

        // Once the day counter reaches 4 and the wait has passed, the cycle starts again at the
        // first block.
        if (GameManager.State.LastRewardedDay >= 4 && diff > nextRewardSeconds)
            GameManager.State.LastRewardedDay = 0;

        // Fresh cycle: only the first block is claimable and all the others are locked.
        if (GameManager.State.LastRewardedDay == 0)
        {
            blocks[0].panel.GetComponent<Image>().sprite = backgroundOn[0];
            blocks[0].button.GetComponent<Image>().sprite = buttonOn;
            blocks[0].button.GetComponentInChildren<Text>().text = "OK";
            blocks[0].button.enabled = true;
            blocks[0].reward.text = "+" + rewards[0];
            blocks[0].day.text = I2.Loc.ScriptLocalization.Get("Today");

            for (int i = 1; i < blocks.Count; i++)
            {
                blocks[i].panel.GetComponent<Image>().sprite = backgroundOff[i];
                blocks[i].button.GetComponent<Image>().sprite = buttonOff;
                blocks[i].button.enabled = false;
                blocks[i].button.GetComponentInChildren<Text>().text = "OK";
                blocks[i].day.text = I2.Loc.ScriptLocalization.Get("Day") + " " + (i + 1);
            }
        }
        else
        {
            for (int i = 0; i < blocks.Count; i++)
            {
                // Blocks below the saved day were already claimed, so they show a tick and cannot
                // be pressed.
                if (i < GameManager.State.LastRewardedDay)
                {
                    blocks[i].panel.GetComponent<Image>().sprite = backgroundOn[i];
                    blocks[i].button.GetComponent<Image>().sprite = buttonOn;
                    blocks[i].button.GetComponentInChildren<Text>().text = "✓";
                    blocks[i].button.enabled = false;
                    blocks[i].reward.text = "+" + rewards[i];
                    blocks[i].day.text = I2.Loc.ScriptLocalization.Get("Day") + " " + (i + 1);
                }
                else if (i == GameManager.State.LastRewardedDay && diff > nextRewardSeconds && diff < maxRewardSeconds)
                {
                    Debug.Log(diff + " " + GameManager.State.LastRewardedDay + " " + nextRewardSeconds + " " + maxRewardSeconds + " " + GameManager.State.LastRewardedTime);

                    blocks[i].panel.GetComponent<Image>().sprite = backgroundOn[i];
                    blocks[i].button.GetComponent<Image>().sprite = buttonOn;
                    blocks[i].button.GetComponentInChildren<Text>().text = "OK";
                    blocks[i].button.enabled = true;
                    blocks[i].reward.text = "+" + rewards[i];
                    blocks[i].day.text = I2.Loc.ScriptLocalization.Get("Today");
                }
                else
                {
                    blocks[i].panel.GetComponent<Image>().sprite = backgroundOff[i];
                    blocks[i].button.GetComponent<Image>().sprite = buttonOff;
                    blocks[i].button.GetComponentInChildren<Text>().text = "OK";
                    blocks[i].button.enabled = false;
                    blocks[i].reward.text = "+" + rewards[i];
                    blocks[i].day.text = I2.Loc.ScriptLocalization.Get("Day") + " " + (i + 1);
                }
            }
        }
    }

    /// <summary>
    /// Stores the claim time as a tick string, which Start, Check and Update parse back to compute
    /// elapsed seconds.
    /// </summary>
    void AddReward(Button button, int amount)
    {
        AudioManager.Play2D("Medal");
        GameManager.State.LastRewardedDay++;
        GameManager.State.LastRewardedTime = ((ulong)DateTime.Now.Ticks).ToString();
        GameManager.State.TotalMedals += amount;
        button.GetComponentInChildren<Text>().text = "✓";
        button.enabled = false;

        // An amount of 4 or more also unlocks the big-reward achievement.
        if (amount >= 4)
            SetAchievements(true);
        else
            SetAchievements(false);

        DataManager.Save();
    }

    /// <summary>
    /// Does nothing when the player is not signed in. Otherwise it submits the medal total to the
    /// leaderboard and unlocks every tier the total has reached; a total of 20 unlocks the 1, 5 and
    /// 15 tiers.
    /// </summary>
    void SetAchievements(bool flag)
    {
        if (!Prime31.PlayGameServices.isSignedIn())
            return;

        Prime31.PlayGameServices.submitScore("YOUR_LEADERBOARD_ID_MEDALS", GameManager.State.TotalMedals, string.Empty);

        if (flag)
            Prime31.PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_BIG_REWARD", true);

        if (GameManager.State.TotalMedals >= 1)
            Prime31.PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_MEDALS_1", true);
        if (GameManager.State.TotalMedals >= 5)
            Prime31.PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_MEDALS_5", true);
        if (GameManager.State.TotalMedals >= 15)
            Prime31.PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_MEDALS_15", true);
        if (GameManager.State.TotalMedals >= 30)
            Prime31.PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_MEDALS_30", true);
        if (GameManager.State.TotalMedals >= 60)
            Prime31.PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_MEDALS_60", true);
        if (GameManager.State.TotalMedals >= 100)
            Prime31.PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_MEDALS_100", true);
        if (GameManager.State.TotalMedals >= 200)
            Prime31.PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_MEDALS_200", true);
    }

    // Update is called once per frame
    void Update()
    {
        // The delay countdown limits Check to about once a second.
        if (delay <= 0 && gameObject.activeSelf)
        {
            Check();
            delay = 1;
        }

        delay -= Time.deltaTime;
        totalMedals.text = GameManager.State.TotalMedals + string.Empty;

        // Once the wait has passed, the countdown shows zero and diff is set back to elapsed
        // seconds for Check.
        if (diff > nextRewardSeconds)
        {
            nextRewardTime.text = "00:00:00";
            diff = (ulong)(DateTime.Now.Ticks - (long)ulong.Parse(GameManager.State.LastRewardedTime)) / ticksToSeconds;
            return;
        }

        if (GameManager.State.LastRewardedTime != null && GameManager.State.LastRewardedTime != string.Empty)
        {
            // Turns elapsed into remaining seconds. If elapsed is more than nextRewardSeconds, the
            // unsigned subtraction wraps to a huge value, so the ternary shows 0 and the next
            // frame takes the branch above.
            diff = nextRewardSeconds - (ulong)(DateTime.Now.Ticks - (long)ulong.Parse(GameManager.State.LastRewardedTime)) / ticksToSeconds;
            nextRewardTime.text = FloatToTime(diff > nextRewardSeconds ? 0 : diff, "#00:00:00");
        }
    }

    /// <summary>
    /// Formats a seconds value according to the chosen pattern string. Any pattern not listed
    /// returns an empty string.
    /// </summary>
    public string FloatToTime(float toConvert, string format)
    {
        string toReturn = string.Empty;

        switch (format)
        {
            case "00.0":
                {
                    toReturn = string.Format("{0:00}:{1:0}", Mathf.Floor(toConvert) % 60, Mathf.Floor((toConvert * 10) % 10));
                    break;
                }

            case "#0.0":
                {
                    toReturn = string.Format("{0:#0}:{1:0}", Mathf.Floor(toConvert) % 60, Mathf.Floor((toConvert * 10) % 10));
                    break;
                }

            case "00.00":
                {
                    toReturn = string.Format("{0:00}:{1:00}", Mathf.Floor(toConvert) % 60, Mathf.Floor((toConvert * 100) % 100));
                    break;
                }

            case "00.000":
                {
                    toReturn = string.Format("{0:00}:{1:000}", Mathf.Floor(toConvert) % 60, Mathf.Floor((toConvert * 1000) % 1000));
                    break;
                }

            case "#00.000":
                {
                    toReturn = string.Format("{0:#00}:{1:000}", Mathf.Floor(toConvert) % 60, Mathf.Floor((toConvert * 1000) % 1000));
                    break;
                }

            case "#0:00":
                {
                    toReturn = string.Format("{0:#0}:{1:00}", Mathf.Floor(toConvert / 60), (Mathf.Floor(toConvert) % 60));
                    break;
                }

            case "#00:00":
                {
                    toReturn = string.Format("{0:#00}:{1:00}", Mathf.Floor(toConvert / 60), (Mathf.Floor(toConvert) % 60));
                    break;
                }

            // For example, 3725 seconds gives floor(3725/3600)=1, floor(3725/60)%60=2 and
            // 3725%60=5, which prints "01:02:05".
            case "#00:00:00":
                {
                    toReturn = string.Format("{0:#00}:{1:00}:{2:00}", Mathf.Floor(toConvert / 3600), (Mathf.Floor(toConvert / 60) % 60), (Mathf.Floor(toConvert) % 60));
                    break;
                }

            case "0:00.0":
                {
                    toReturn = string.Format("{0:0}:{1:00}.{2:0}", Mathf.Floor(toConvert / 60), (Mathf.Floor(toConvert) % 60), Mathf.Floor((toConvert * 10) % 10));
                    break;
                }

            case "#0:00.0":
                {
                    toReturn = string.Format("{0:#0}:{1:00}.{2:0}", Mathf.Floor(toConvert / 60), (Mathf.Floor(toConvert) % 60), Mathf.Floor((toConvert * 10) % 10));
                    break;
                }

            case "0:00.00":
                {
                    toReturn = string.Format("{0:0}:{1:00}.{2:00}", Mathf.Floor(toConvert / 60), (Mathf.Floor(toConvert) % 60), Mathf.Floor((toConvert * 100) % 100));
                    break;
                }

            case "#0:00.00":
                {
                    toReturn = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(toConvert / 60), (Mathf.Floor(toConvert) % 60), Mathf.Floor((toConvert * 100) % 100));
                    break;
                }

            case "0:00.000":
                {
                    toReturn = string.Format("{0:0}:{1:00}.{2:000}", Mathf.Floor(toConvert / 60), (Mathf.Floor(toConvert) % 60), Mathf.Floor((toConvert * 1000) % 1000));
                    break;
                }

            case "#0:00.000":
                {
                    toReturn = string.Format("{0:#0}:{1:00}.{2:000}", Mathf.Floor(toConvert / 60), (Mathf.Floor(toConvert) % 60), Mathf.Floor((toConvert * 1000) % 1000));
                    break;
                }
        }

        return toReturn;
    }
}
