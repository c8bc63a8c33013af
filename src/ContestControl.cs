/*
 * Runs a screen with three timed hero contests. Each contest keeps its own ContestMap: up to two
 * assigned heroes, turns used, a start time and two flags. ButtonGo stores the start time to begin
 * a countdown, ShowTime and the once-a-second CoolDownTime track elapsed time, and SetReceive
 * marks the contest ready once the duration passes. The next ButtonGo then rolls for success
 * against team power and pays gold, diamonds and experience. While a countdown runs, ButtonGo can
 * instead spend diamonds, priced by the time remaining, to pay out at once. idContest and the
 * hours, minutes, seconds and coin fields are state shared by all of these methods, so ShowTime
 * must load the duration before the timer or price methods read it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using Spine.Unity;

public class ContestControl : MonoBehaviour
{
    MainControl _Main;
    /// <summary>
    /// _Main must be set here before Start runs, since Start reads its sprites and ButtonGo writes
    /// to its gold and diamond texts.
    /// </summary>
    public void GetObject(MainControl _Main)
    {
        this._Main = _Main;
    }
    /// <summary>
    /// Every array below is indexed by idContest - 1. coinNumber is the diamond price to skip a
    /// countdown at its very start; getHangSpeedCoin scales it down linearly with elapsed time.
    /// </summary>
    [Header("Data")]
    private int[] coinNumber = { 100, 200, 300 };
    /// <summary>
    /// Team power that gives a 100% success rate; getHangSuccessRate caps power/required at 1, so
    /// 15000 power against contest 1's 20000 gives 75.
    /// </summary>
    private int[] requiredPower = { 20000, 80000, 150000 };
    /// <summary>
    /// Experience paid on a win or a skip, given whole to one hero or split in half between two by
    /// SetExpHero.
    /// </summary>
    private int[] expReward = { 8000, 20000, 60000 };
    /// <summary>
    /// Min and max of the gold and diamond payouts. Random.Range on ints excludes the max, so
    /// contest 1 pays 500 to 999 gold and 2 to 4 diamonds.
    /// </summary>
    private int[,] goldReward = { { 500, 1000 }, { 1500, 2000 }, { 3000, 5000 } };
    private int[,] diamondReward = { { 2, 5 }, { 5, 10 }, { 15, 25 } };

    /// <summary>
    /// Countdown length as hours, minutes, seconds; contest 1 lasts 1*3600 + 59*60 + 59 = 7199
    /// seconds. ShowTime copies one row into the hours, minutes and seconds fields.
    /// </summary>
    private int[,] timeContest = { { 1, 59, 59 }, { 3, 59, 59 }, { 5, 59, 59 } };

    //Image
    public SkeletonAnimation[] heroAnim;
    public Image[] buttonHeroImage;
    public Text timeText;
    public Image timeBarImage;
    public Text[] powerHeroText;
    public Text[] levelHeroText;
    public Image[] expBarHeroImage;
    public GameObject[] borderChooseContest;
    public GameObject[] unlockContest;
    public Text[] unlockContestText;
    public Text ratePercent;
    public Text nameButtonGoText;
    /// <summary>
    /// Player's game level, read in Start; it gates contests at 0, 15 and 35 both for the lock
    /// overlays and in SetHero.
    /// </summary>
    int level;

    /// <summary>
    /// Holds 1 for each hero whose button is unlocked, set by GetImageUnlockHero; the ButtonHero
    /// methods ignore clicks while the entry is 0.
    /// </summary>
    int[] checkUnlockHero = new int[5];

    /// <summary>
    /// Selected contest, 1-based; every lstContest and data-array lookup uses idContest - 1, and
    /// ButtonGo only refreshes turn counts when it is 0.
    /// </summary>
    public int idContest;
    public GameObject dialogFail;
    /// <summary>
    /// level must be read before GetImageUnlockContest, which compares it with the thresholds to
    /// hide lock overlays.
    /// </summary>
    private void Start()
    {
        level = ObscuredPrefs.GetInt("LevelGamePlay");
        GetImageUnlockHero();
        GetImageUnlockContest();           
    }
    /// <summary>
    /// Acts on the selected contest according to its state: a ready reward means roll and pay, idle
    /// with heroes means start the countdown, and counting down means buy a skip with diamonds.
    /// Being out of turns, lacking diamonds, or being idle with no heroes shows the fail dialog.
    /// </summary>
    public void ButtonGo()
    {
        ContestData contestData = DataControl.Instance.GetContest();
        if (idContest > 0)
        {
            // Each contest allows two completed runs; a countNumber of 2 or more goes straight to
            // the fail dialog.
            if (contestData.lstContest[idContest - 1].countNumber < 2)
            {
                if (contestData.lstContest[idContest - 1].isReceiveReward)
                {
                    // Team power is the sum of each assigned hero's fight value, computed the same
                    // way ShowInfoContest shows it per hero.
                    int teamPower = 0;
                    for (int i = 0; i < contestData.lstContest[idContest - 1].lstContestMap.Count; i++)
                    {
                        int id = contestData.lstContest[idContest - 1].lstContestMap[i] - 1;
                        int[] hero = HeroRecipe.Instance.SumValueIndexHero(id);
                        int skillLevel = DataControl.Instance.GetLevelSkill(id, 1) + DataControl.Instance.GetLevelSkill(id, 2) + DataControl.Instance.GetLevelSkill(id, 3);
                        int fightValue = (int)HeroRecipe.Instance.getFightValue(hero[1], hero[2], hero[0], hero[3], skillLevel);
                        teamPower += fightValue;
                    }

                    int[] count = new int[2];
                    int[] type = new int[2];

                    // A failed roll still uses up the turn and clears the ready flag below, so
                    // that run ends with no reward.
                    if (this.getHangIsSuccess(requiredPower[idContest - 1], teamPower))
                    {
                        // count[k] pairs with type[k] in OpenDialogFree; the amounts are added to
                        // the player's totals before the dialog opens.
                        count[0] = Random.Range(goldReward[idContest - 1, 0], goldReward[idContest - 1, 1]);
                        count[1] = Random.Range(diamondReward[idContest - 1, 0], diamondReward[idContest - 1, 1]);
                        type[0] = 98;
                        type[1] = 101;
                        DataControl.Instance.AddGold(count[0], _Main.goldText);
                        DataControl.Instance.AddDiamond(count[1], _Main.diamondText);
                        _Main.OpenDialogFree(count, type);

                        SetExpHero(expReward[idContest - 1]);
                        ShowInfoContest();
                    }
                    else
                    {
                                            ShowDialog();
                    AudioManager.Instance.PlayAudioFail();
                    }

                    // Runs after both a win and a loss: it counts the turn, clears the ready flag
                    // so the contest returns to idle, and redraws the button and timer.
                    DataControl.Instance.SetCountNumberContest(idContest);
                    DataControl.Instance.SetReceiveRewardContest(idContest, false);
                    ShowTimeLine();
                }
                else if (!contestData.lstContest[idContest - 1].isCoolDown && idContest != 0 && contestData.lstContest[idContest - 1].lstContestMap.Count > 0)
                {
                    DataControl.Instance.SetTimeContest(idContest, System.DateTime.Now.ToBinary());
                    DataControl.Instance.SetIsCoolDownContest(idContest, true);
                    ShowTime();
                }
                else if (contestData.lstContest[idContest - 1].isCoolDown)
                {
                    int diamond = DataControl.Instance.GetDiamond();
                    if (diamond >= coin)
                    {
                        DataControl.Instance.SubDiamond(coin, _Main.diamondText);
                        int[] count = new int[2];
                        int[] type = new int[2];
                        count[0] = Random.Range(goldReward[idContest - 1, 0], goldReward[idContest - 1, 1]);
                        count[1] = Random.Range(diamondReward[idContest - 1, 0], diamondReward[idContest - 1, 1]);
                        type[0] = 98;
                        type[1] = 101;
                        DataControl.Instance.AddGold(count[0], _Main.goldText);
                        DataControl.Instance.AddDiamond(count[1], _Main.diamondText);
                        _Main.OpenDialogFree(count, type);

                        SetExpHero(expReward[idContest - 1]);
                        ShowInfoContest();

                        // Stops the per-second CoolDownTime and zeroes the shown price before the
                        // countdown flag is cleared and the turn is counted.
                        CancelInvoke();
                        coin = 0;
                        priceText.text = coin.ToString();
                        DataControl.Instance.SetIsCoolDownContest(idContest, false);
                        DataControl.Instance.SetCountNumberContest(idContest);
                        ShowTimeLine();
                    }
                    else
                    {
                    ShowDialog();
                    AudioManager.Instance.PlayAudioFail();
                    }
                }

                else
                {
                    ShowDialog();
                                    AudioManager.Instance.PlayAudioFail();
                }
            }
            else
            {
                ShowDialog();
                AudioManager.Instance.PlayAudioFail();
            }

        }
        // Turn counters for every contest are refreshed whichever branch ran; a countNumber of 1
        // shows as 1 / 2.
        ContestData _contestData = DataControl.Instance.GetContest();
        for (int i = 0; i < turnNumberText.Length; i++)
        {
            int turnsLeft = 2 - _contestData.lstContest[i].countNumber;
            turnNumberText[i].text = turnsLeft + " / 2";
        }
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// Adds experience to the selected contest's heroes. One hero gets all of numberExp; two heroes
    /// get half each by integer division, so 20000 gives 10000 apiece. Any other hero count gets
    /// nothing.
    /// </summary>
    private void SetExpHero(int numberExp)
    {
        ContestData contestData = DataControl.Instance.GetContest();
        if (contestData.lstContest[idContest - 1].lstContestMap.Count == 1)
        {
            int id = contestData.lstContest[idContest - 1].lstContestMap[0] - 1;
            int lvl = DataControl.Instance.GetLevel(id);
            int currentExp = DataControl.Instance.GetExp(id);
            numberExp += currentExp;
            int maxExp = (int)HeroRecipe.Instance.getMaxExpValue(id, lvl);
            // count is how many whole levels the gain could cover at the current level's cap. The
            // loop runs count + 1 times, and each pass either levels up and reloads the cap for
            // the new level or stores what is left.
            int count = numberExp / maxExp;

            if (count > 0)
            {
                for (int i = 0; i < (count + 1); i++)
                {
                    // Strict >, so exp exactly equal to the cap is stored without a level-up. With
                    // 500 current exp, 8000 gained and a cap of 3000, the total of 8500 levels up
                    // once to leave 5500, and the next pass compares that against the next level's
                    // cap.
                    if (numberExp > maxExp)
                    {
                        numberExp -= maxExp;
                        DataControl.Instance.SetLevel(id);
                        lvl++;
                        maxExp = (int)HeroRecipe.Instance.getMaxExpValue(id, lvl);
                    }
                    else
                    {
                        DataControl.Instance.SetExp(id, numberExp);
                    }
                }
            }
            else
            {
                DataControl.Instance.SetExp(id, numberExp);
            }
        }
        else if (contestData.lstContest[idContest - 1].lstContestMap.Count == 2)
        {
            // Halved once before the loop; each hero adds its own current exp to a fresh copy held
            // in heroExp.
            numberExp = numberExp / 2;
            for (int x = 0; x < 2; x++)
            {
                int heroExp = numberExp;
                int id = contestData.lstContest[idContest - 1].lstContestMap[x] - 1;
                int lvl = DataControl.Instance.GetLevel(id);
                int currentExp = DataControl.Instance.GetExp(id);
                heroExp += currentExp;
                int maxExp = (int)HeroRecipe.Instance.getMaxExpValue(id, lvl);
                int count = heroExp / maxExp;

                if (count > 0)
                {
                    for (int i = 0; i < (count + 1); i++)
                    {
                        if (heroExp > maxExp)
                        {
                            heroExp -= maxExp;
                            DataControl.Instance.SetLevel(id);
                            lvl++;
                            maxExp = (int)HeroRecipe.Instance.getMaxExpValue(id, lvl);
                        }
                        else
                        {
                            DataControl.Instance.SetExp(id, heroExp);
                        }
                    }
                }
                else
                {
                    DataControl.Instance.SetExp(id, heroExp);
                }
            }

        }
    }

    /// <summary>
    /// Loads the selected contest's duration into hours, minutes and seconds. If enough time has
    /// passed since the stored start, it marks the reward ready; otherwise it starts CoolDownTime
    /// every second and prices a skip. A contest already marked ready goes straight to SetReceive.
    /// </summary>
    private void ShowTime()
    {
        ContestData contestData = DataControl.Instance.GetContest();
        if (!contestData.lstContest[idContest - 1].isReceiveReward)
        {
            nameButtonGoText.text = I2.Loc.LocalizationManager.GetTranslation("Challenge/challenge_get");
            long binary = contestData.lstContest[idContest - 1].time;
            System.DateTime oldDate = System.DateTime.FromBinary(binary);
            System.TimeSpan dif = System.DateTime.Now.Subtract(oldDate);
            hours = timeContest[idContest - 1, 0];
            minutes = timeContest[idContest - 1, 1];
            seconds = timeContest[idContest - 1, 2];
            if (CheckCoolDownSuccess(dif))
            {
                SetReceive();
            }
            else
            {
                // A delay of 0 runs CoolDownTime at once and then every second; ShowTimeLine and
                // the skip branch stop it with CancelInvoke.
                InvokeRepeating("CoolDownTime", 0, 1);
                waiting[idContest-1].SetActive(true);
                coin = getHangSpeedCoin(dif);
                priceText.text = coin.ToString();
            }
        }
        else
        {
            SetReceive();
        }
    }
    /// <summary>
    /// Duration of the selected contest's countdown, loaded by ShowTime and read by CoolDownTime,
    /// CheckCoolDownSuccess and getHangSpeedCoin. coin is the current skip price in diamonds.
    /// </summary>
    public int hours;
    public int minutes;
    public int seconds;
    public int coin;
    /// <summary>
    /// Each time component is subtracted on its own, so a 1:59:59 duration with 0:10:30 elapsed
    /// reads 1:49:29. There is no zero padding, so 5 seconds shows as 5.
    /// </summary>
    private void CoolDownTime()
    {
        ContestData contestData = DataControl.Instance.GetContest();
        long binary = contestData.lstContest[idContest - 1].time;
        System.DateTime oldDate = System.DateTime.FromBinary(binary);
        System.TimeSpan dif = System.DateTime.Now.Subtract(oldDate);

        int h = hours - dif.Hours;
        int m = minutes - dif.Minutes;
        int s = seconds - dif.Seconds;

        timeText.text = h + ":" + m + ":" + s;
        // The bar fills with the elapsed share of the duration: 3600 of 7199 seconds gives about
        // 0.5.
        timeBarImage.fillAmount = (float)(dif.Hours * 3600 + dif.Minutes * 60 + dif.Seconds) / (float)(hours * 3600 + minutes * 60 + seconds);
        coin = getHangSpeedCoin(dif);
        priceText.text = coin.ToString();
        // Once time is up, the contest is marked ready and the repeating call stops.
        if (CheckCoolDownSuccess(dif))
        {
            SetReceive();
            CancelInvoke();
        }
    }
    /// <summary>
    /// Compares whole elapsed seconds from TotalSeconds, so days count too, with the loaded
    /// duration; exactly equal counts as done.
    /// </summary>
    private bool CheckCoolDownSuccess(System.TimeSpan timeSpan)
    {
        int currentTime = (int)timeSpan.TotalSeconds;
        int timeCount = hours * 3600 + minutes * 60 + seconds;

        if (currentTime >= timeCount)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// A locked hero (entry 0 in the unlock data) gets the locked sprite and stays 0 in
    /// checkUnlockHero; an unlocked one shows its head sprite. Index i is hero number i + 1.
    /// </summary>
    private void GetImageUnlockHero()
    {
        UnlockHero unlocked = DataControl.Instance.GetUnlockHero();
        for (int i = 0; i < buttonHeroImage.Length; i++)
        {
            if (unlocked.hero[i] == 0)
            {
                buttonHeroImage[i].sprite = _Main.unlockSprite;
            }
            else
            {
                buttonHeroImage[i].sprite = _Main.headHeroButtonSprite[i];
                checkUnlockHero[i] = 1;
            }
        }
    }

    /// <summary>
    /// Hides each contest's lock overlay once level reaches its threshold, then selects contests 3,
    /// 2 and 1 in turn so each one's state is redrawn. Finished countdowns become ready, and spent
    /// contests show their overlay again through SetOutTurn. Ending on contest 1 leaves it
    /// selected, and because ShowTimeLine cancels earlier timers, only contest 1's countdown keeps
    /// running.
    /// </summary>
    private void GetImageUnlockContest()
    {

        if (level >= 0)
        {
            unlockContest[0].SetActive(false);
        }
        if (level >= 15)
        {
            unlockContest[1].SetActive(false);
        }
        if (level >= 35)
        {
            unlockContest[2].SetActive(false);
        }
        coin = 0;
        priceText.text = coin.ToString();
        nameButtonGoText.text = I2.Loc.LocalizationManager.GetTranslation("Challenge/challenge_go");
        for (int i = 0; i < borderChooseContest.Length; i++)
        {
            borderChooseContest[i].SetActive(false);
        }
        borderChooseContest[2].SetActive(true);
        idContest = 3;
        ShowInfoContest();
        ShowTimeLine();

        coin = 0;
        priceText.text = coin.ToString();
        nameButtonGoText.text = I2.Loc.LocalizationManager.GetTranslation("Challenge/challenge_go");
        for (int i = 0; i < borderChooseContest.Length; i++)
        {
            borderChooseContest[i].SetActive(false);
        }
        borderChooseContest[1].SetActive(true);
        idContest = 2;
        ShowInfoContest();
        ShowTimeLine();

        coin = 0;
        priceText.text = coin.ToString();
        nameButtonGoText.text = I2.Loc.LocalizationManager.GetTranslation("Challenge/challenge_go");
        for (int i = 0; i < borderChooseContest.Length; i++)
        {
            borderChooseContest[i].SetActive(false);
        }
        borderChooseContest[0].SetActive(true);
        idContest = 1;
        ShowInfoContest();
        ShowTimeLine();

    }
    /// <summary>
    /// Clears all hero slots, then fills one slot per assigned hero with its animation, level, exp
    /// bar and fight value. The shown rate is the sum of per-hero rates capped at 100: heroes with
    /// 15000 and 10000 power against 20000 give 75 + 50 = 125, shown as 100 %.
    /// </summary>
    private void ShowInfoContest()
    {

        ratePercent.text = "0";
        for (int x = 0; x < heroAnim.Length; x++)
        {
            heroAnim[x].gameObject.SetActive(false);
            expBarHeroImage[x].fillAmount = 0f;
            levelHeroText[x].text = I2.Loc.LocalizationManager.GetTranslation("Challenge/challenge_level") + " 0";
            timeBarImage.fillAmount = 0;
            powerHeroText[x].text = 0 + "";
        }
        ContestData contestData = DataControl.Instance.GetContest();
        HeroInfo heroInfo = DataControl.Instance.GetObjectHeroInfo();
        int successRate = 0;
        for (int i = 0; i < contestData.lstContest[idContest - 1].lstContestMap.Count; i++)
        {

            int id = contestData.lstContest[idContest - 1].lstContestMap[i] - 1;
            heroAnim[i].gameObject.SetActive(true);
            heroAnim[i].skeletonDataAsset = _Main.HeroAsset[id];
            heroAnim[i].Initialize(true);

            int lvl = heroInfo.lstInfo[id].level;
            int exp = heroInfo.lstInfo[id].exp;
            int maxExp = (int)HeroRecipe.Instance.getMaxExpValue(id, lvl);
            levelHeroText[i].text = I2.Loc.LocalizationManager.GetTranslation("Challenge/challenge_level") + lvl;
            expBarHeroImage[i].fillAmount = (float)exp / (float)maxExp;
            int[] hero = HeroRecipe.Instance.SumValueIndexHero(id);
            int skillLevel = DataControl.Instance.GetLevelSkill(id, 1) + DataControl.Instance.GetLevelSkill(id, 2) + DataControl.Instance.GetLevelSkill(id, 3);
            int fightValue = (int)HeroRecipe.Instance.getFightValue(hero[1], hero[2], hero[0], hero[3], skillLevel);
            powerHeroText[i].text = fightValue.ToString();
            successRate += this.getHangSuccessRate(requiredPower[idContest - 1], fightValue);
        }
        if (successRate > 100)
        {
            successRate = 100;
        }
        ratePercent.text = successRate + " %";

        // turnNumberText[i] maps to contest i + 1, so the array must not be longer than
        // lstContest.
        for (int i = 0; i < turnNumberText.Length; i++)
        {
            int turnsLeft = 2 - contestData.lstContest[i].countNumber;
            turnNumberText[i].text = turnsLeft + " / 2";
        }
    }
    /// <summary>
    /// idHero is the 1-based hero number. A hero is added only when fewer than two are assigned,
    /// the hero is not already in the list, and no countdown is running or reward waiting.
    /// </summary>
    private void SetHero(int idHero)
    {
        ContestData contestData = DataControl.Instance.GetContest();
        // The three cases differ only in the level threshold (0, 15, 35) and the contest number
        // passed on. Clicking an assigned hero while the contest is idle removes it; clicking an
        // unassigned hero when the list is full or the contest is busy does nothing and shows no
        // dialog.
        switch (idContest)
        {
            case 1:
                if (level >= 0)
                {
                    if (contestData.lstContest[idContest - 1].lstContestMap.Count < 2 && !contestData.lstContest[idContest - 1].lstContestMap.Contains(idHero) && !contestData.lstContest[idContest - 1].isCoolDown && !contestData.lstContest[idContest - 1].isReceiveReward)
                    {
                        DataControl.Instance.SetHeroContest(1, idHero);
                        ShowInfoContest();
                    }
                    else if (contestData.lstContest[idContest - 1].lstContestMap.Contains(idHero))
                    {
                        if (!contestData.lstContest[idContest - 1].isReceiveReward && !contestData.lstContest[idContest - 1].isCoolDown)
                        {
                            DataControl.Instance.RemoveHeroContest(1, idHero);
                            ShowInfoContest();
                        }
                        else
                        {
                            ShowDialog();
                            AudioManager.Instance.PlayAudioFail();
                        }
                    }
                }
                else
                {
                    ShowDialog();
                AudioManager.Instance.PlayAudioFail();
                }
                break;
            case 2:
                if (level >= 15)
                {
                    if (contestData.lstContest[idContest - 1].lstContestMap.Count < 2 && !contestData.lstContest[idContest - 1].lstContestMap.Contains(idHero) && !contestData.lstContest[idContest - 1].isCoolDown && !contestData.lstContest[idContest - 1].isReceiveReward)
                    {
                        DataControl.Instance.SetHeroContest(2, idHero);
                        ShowInfoContest();
                    }
                    else if (contestData.lstContest[idContest - 1].lstContestMap.Contains(idHero))
                    {
                        if (!contestData.lstContest[idContest - 1].isReceiveReward && !contestData.lstContest[idContest - 1].isCoolDown)
                        {
                            DataControl.Instance.RemoveHeroContest(2, idHero);
                            ShowInfoContest();
                        }
                        else
                        {
                            ShowDialog();
                            AudioManager.Instance.PlayAudioFail();
                        }
                    }
                }
                else
                {
                    ShowDialog();
                AudioManager.Instance.PlayAudioFail();
                }
                break;
            case 3:
                if (level >= 35)
                {
                    if (contestData.lstContest[idContest - 1].lstContestMap.Count < 2 && !contestData.lstContest[idContest - 1].lstContestMap.Contains(idHero) && !contestData.lstContest[idContest - 1].isCoolDown && !contestData.lstContest[idContest - 1].isReceiveReward)
                    {
                        DataControl.Instance.SetHeroContest(3, idHero);
                        ShowInfoContest();
                    }
                    else if (contestData.lstContest[idContest - 1].lstContestMap.Contains(idHero))
                    {
                        if (!contestData.lstContest[idContest - 1].isReceiveReward && !contestData.lstContest[idContest - 1].isCoolDown)
                        {
                            DataControl.Instance.RemoveHeroContest(3, idHero);
                            ShowInfoContest();
                        }
                        else
                        {
                            ShowDialog();
                            AudioManager.Instance.PlayAudioFail();
                        }
                    }
                }
                else
                {
                    ShowDialog();
                AudioManager.Instance.PlayAudioFail();
                }
                break;
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the button sound below still plays.
    /// </summary>
    public void ButtonBack()
    {
        Destroy(this.gameObject);
        AudioManager.Instance.PlayAudioButton();
    }
    /// <summary>
    /// Clicks on a locked hero are ignored with no sound; the hero numbers passed to SetHero are
    /// 1-based.
    /// </summary>
    public void ButtonHero1()
    {
        if (checkUnlockHero[0] == 1)
        {
            SetHero(1);
            AudioManager.Instance.PlayAudioButton();
        }
    }
    public void ButtonHero2()
    {
        if (checkUnlockHero[1] == 1)
        {
            SetHero(2);
            AudioManager.Instance.PlayAudioButton();
        }
    }
    public void ButtonHero3()
    {
        if (checkUnlockHero[2] == 1)
        {
            SetHero(3);
            AudioManager.Instance.PlayAudioButton();
        }
    }
    public void ButtonHero4()
    {
        if (checkUnlockHero[3] == 1)
        {
            SetHero(4);
            AudioManager.Instance.PlayAudioButton();
        }
    }
    public void ButtonHero5()
    {
        if (checkUnlockHero[4] == 1)
        {
            SetHero(5);
            AudioManager.Instance.PlayAudioButton();
        }
    }
    /// <summary>
    /// Cancels any running CoolDownTime first. That method reads idContest, so a leftover timer
    /// would keep running against the newly selected contest and could mark it ready. State is then
    /// checked in order: out of turns, ready, counting down, idle.
    /// </summary>
    private void ShowTimeLine()
    {
        CancelInvoke();
        ContestData contestData = DataControl.Instance.GetContest();
        if (contestData.lstContest[idContest - 1].countNumber >= 2)
        {
            SetOutTurn();
        }

        else if (contestData.lstContest[idContest - 1].isReceiveReward)
        {
            SetReceive();
        }
        else if (contestData.lstContest[idContest - 1].isCoolDown)
        {
            ShowTime();
        }
        else
        {
            SetGo();
        }
    }
    public GameObject[] waiting;
    /// <summary>
    /// Shows the full duration with an empty bar and re-shows the contest's lock overlay carrying
    /// the closed text, which also ends up as the button label.
    /// </summary>
    private void SetOutTurn()
    {
        timeText.text = timeContest[idContest - 1, 0] + ":" + timeContest[idContest - 1, 1] + ":" + timeContest[idContest - 1, 2];
        nameButtonGoText.text = I2.Loc.LocalizationManager.GetTranslation("Challenge/challenge_out_turn");
        timeBarImage.fillAmount = 0;
        waiting[idContest - 1].SetActive(false);
        string nameText = I2.Loc.LocalizationManager.GetTranslation("Challenge/challenge_close");
        nameButtonGoText.text = nameText;
        unlockContestText[idContest - 1].text = nameText;
        unlockContest[idContest - 1].SetActive(true);
    }
    /// <summary>
    /// Stores ready and clears the countdown flag, so the next ButtonGo takes the roll-and-pay
    /// branch; the display shows a full bar and 0:00:00.
    /// </summary>
    private void SetReceive()
    {
        DataControl.Instance.SetReceiveRewardContest(idContest, true);
        DataControl.Instance.SetIsCoolDownContest(idContest, false);

        ContestData contestData = DataControl.Instance.GetContest();
        long binary = contestData.lstContest[idContest - 1].time;
        System.DateTime oldDate = System.DateTime.FromBinary(binary);
        System.TimeSpan dif = System.DateTime.Now.Subtract(oldDate);
        timeBarImage.fillAmount = 1f;
        timeText.text = "0:00:00";
        nameButtonGoText.text = I2.Loc.LocalizationManager.GetTranslation("Challenge/challenge_receive");
        waiting[idContest - 1].SetActive(false);
    }
    /// <summary>
    /// Idle display: full duration, empty bar and no waiting indicator.
    /// </summary>
    private void SetGo()
    {
        timeText.text = timeContest[idContest - 1, 0] + ":" + timeContest[idContest - 1, 1] + ":" + timeContest[idContest - 1, 2];
        nameButtonGoText.text = I2.Loc.LocalizationManager.GetTranslation("Challenge/challenge_go");
        timeBarImage.fillAmount = 0;
        waiting[idContest - 1].SetActive(false);
    } 
    /// <summary>
    /// The price is reset to 0 before ShowTimeLine, which sets it again only when the selected
    /// contest is counting down.
    /// </summary>
    public void ButtonChooseContest1()
    {
        coin = 0;
        priceText.text = coin.ToString();
        nameButtonGoText.text = I2.Loc.LocalizationManager.GetTranslation("Challenge/challenge_go");
        for (int i = 0; i < borderChooseContest.Length; i++)
        {
            borderChooseContest[i].SetActive(false);
        }
        borderChooseContest[0].SetActive(true);
        idContest = 1;
        ShowInfoContest();
        ShowTimeLine();
        AudioManager.Instance.PlayAudioButton();
    }
    public void ButtonChooseContest2()
    {
        coin = 0;
        priceText.text = coin.ToString();
        nameButtonGoText.text = I2.Loc.LocalizationManager.GetTranslation("Challenge/challenge_go");
        for (int i = 0; i < borderChooseContest.Length; i++)
        {
            borderChooseContest[i].SetActive(false);
        }
        borderChooseContest[1].SetActive(true);
        idContest = 2;
        ShowInfoContest();
        ShowTimeLine();
        AudioManager.Instance.PlayAudioButton();
    }
    public void ButtonChooseContest3()
    {
        coin = 0;
        priceText.text = coin.ToString();
        nameButtonGoText.text = I2.Loc.LocalizationManager.GetTranslation("Challenge/challenge_go");
        for (int i = 0; i < borderChooseContest.Length; i++)
        {
            borderChooseContest[i].SetActive(false);
        }
        borderChooseContest[2].SetActive(true);
        idContest = 3;
        ShowInfoContest();
        ShowTimeLine();
        AudioManager.Instance.PlayAudioButton();
    }
    public Text priceText;
    public Text[] turnNumberText;
    /// <summary>
    /// Shows the fail dialog for one second before a coroutine hides it; a second call made before
    /// then starts another coroutine.
    /// </summary>
    private void ShowDialog()
    {
        dialogFail.SetActive(true);
        StartCoroutine(HideDialogFail());
    }
    IEnumerator HideDialogFail()
    {
        yield return new WaitForSeconds(1.0f);
        dialogFail.SetActive(false);
    }
    /// <summary>
    /// Random.Range on ints excludes the max, so the roll is 1 to 99. A rate of 100 always wins, 0
    /// never does, and 75 wins on 75 of the 99 rolls.
    /// </summary>
    private bool getHangIsSuccess(int requiredPower, int power)
    {
        int numberSuccess = Random.Range(1, 100);
        if (numberSuccess <= getHangSuccessRate(requiredPower, power))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// power divided by requiredPower, capped at 1 and truncated to a whole percent; 13333 of 20000
    /// gives 66.
    /// </summary>
    private int getHangSuccessRate(int requiredPower, int power)
    {
        float percent = (float)power / (float)requiredPower;
        if (percent > 1)
        {
            percent = 1;
        }
        return (int)(percent * 100);
    }

    /// <summary>
    /// The price falls linearly from coinNumber at the start to 0 at the end. For contest 1 (7199
    /// s, 100 diamonds), after 3600 s it costs (3599 / 7199) * 100 = 49.99, truncated to 49. It
    /// uses the Hours, Minutes and Seconds components, not TotalSeconds.
    /// </summary>
    private int getHangSpeedCoin(System.TimeSpan timeSpan)
    {
        float targetSecond = hours * 3600 + minutes * 60 + seconds;
        float currentSecond = timeSpan.Hours * 3600 + timeSpan.Minutes * 60 + timeSpan.Seconds;
        return (int)((targetSecond - currentSecond) / targetSecond * coinNumber[idContest - 1]);
    }


}

/// <summary>
/// Holds one ContestMap per contest at index idContest - 1; ShowInfoContest and ButtonGo read as
/// many entries as there are turn labels.
/// </summary>
[System.Serializable]
public class ContestData
{
    public ContestMap[] lstContest;
    public ContestData(ContestMap[] lstContest)
    {
        this.lstContest = lstContest;
    }
}
/// <summary>
/// State of one contest: 1-based hero numbers (at most two, kept by SetHero), completed runs out of
/// 2, the countdown start as DateTime.ToBinary, and the countdown and ready flags. The code here
/// never leaves both flags set at once.
/// </summary>
[System.Serializable]
public class ContestMap
{
    public List<int> lstContestMap;
    public int countNumber;
    public long time;
    public bool isCoolDown;
    public bool isReceiveReward;
    public ContestMap(List<int> lstContestMap, int countNumber, long time, bool isCoolDown, bool isReceiveReward)
    {
        this.lstContestMap = lstContestMap;
        this.countNumber = countNumber;
        this.time = time;
        this.isCoolDown = isCoolDown;
        this.isReceiveReward = isReceiveReward;
    }
}

/// <summary>
/// Serializable holder of three ints, one per map.
/// </summary>
[System.Serializable]
public class CounterPart
{
    public int map1;
    public int map2;
    public int map3;

    public CounterPart(int _map1, int _map2, int _map3)
    {
        this.map1 = _map1;
        this.map2 = _map2;
        this.map3 = _map3;
    }
}
