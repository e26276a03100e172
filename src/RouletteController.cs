/*
 * Runs a chest-opening roulette. Create builds a strip of coin slots and unowned-skin slots, draws
 * a weighted winner and places it in slot length - 5. ChosePointAnim then slides the strip until
 * that slot stops at the origin, reveals the reward and shows the claim button. GetReward pays the
 * stored reward once per spin, and DisableRoulette hides the panel and destroys the slots. The
 * lootBox flag swaps the single weighted pool for a coin-or-skin split.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using I2.Loc;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;

/// <summary>
/// For a Coin entry, num is the coin amount; for a Character entry, num is the skin number. Only
/// coin entries set prefab. Because this is a struct, a copy taken from a list has to be written
/// back after it is changed.
/// </summary>
struct RandomInfo : IWeighted
{
    public int num;
    public int probability { get; set; }
    public PointType type;
    public GameObject prefab;
}

public static class WeightedRandomization
{
    /// <summary>
    /// Returns the first item whose cumulative weight range contains result, which is drawn from
    /// [0, total). For example, weights 10 and 30 give a total of 40. A result of 25 skips the
    /// first range (0..9) and lands in the second (10..39). An item with weight zero has an empty
    /// range, so it is never picked.
    /// </summary>
    public static T Choose<T>(List<T> list) where T : IWeighted
    {
        if (list.Count == 0)
        {
            return default(T);
        }

        int total = list.Sum(c => c.probability);
        int result = UnityEngine.Random.Range(0, total);

        var dist = 0;
        foreach (var item in list)
        {
            for (int i = dist; i < item.probability + dist; i++)
            {
                if (i >= result)
                    return item;
            }
            dist += item.probability;
        }

        // Reached when every weight is zero, because then no range covers any value.
        return list.First();
    }
}

public class RouletteController : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances. DisableRoulette invokes it the first time a roulette closes while
    /// Saver.isPopUpShowed is false.
    /// </summary>
    public static UnityEvent ue = null;

    [SerializeField]
    private bool isTest = false;
    [SerializeField]
    private CoinInfo[] coins;
    [SerializeField]
    private AvatarInfo[] avatars;
    [SerializeField]
    private GameObject redBack;
    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private RectTransform parent;
    [SerializeField]
    private Text counter;
    [SerializeField]
    private GameObject button;
    [SerializeField]
    private GameObject buttonX2;
    [SerializeField]
    private int length = 30;
    [SerializeField]
    private float distance = 300f;
    [SerializeField]
    private float startDelay = 1f;
    [SerializeField]
    private float time = 3f;

    private RandomInfo currentReward;
    private bool isGettedFlag = false;
    public bool lootBox;
    private Vector2 lastStep;

    /// <summary>
    /// Pays currentReward once per spin. isGettedFlag, which RouletteStart and Rewind clear, blocks
    /// any repeat call. Coins are multiplied by mult, so a 50-coin reward with mult 2 adds 100. A
    /// skin reward is unlocked and mult is ignored.
    /// </summary>
    public void GetReward(int mult = 1)
    {
        if (isGettedFlag)
            return;

        button.gameObject.SetActive(false);
        isGettedFlag = true;
        if (currentReward.type == PointType.Coin)
        {
            Saver.money = Saver.money + currentReward.num * mult;
            AudioPlayer.Instance.PlayApplause();
            MainMenu_manager.instance.MoneyCongrats.text = (currentReward.num * mult).ToString();
            MainMenu_manager.instance.MoneyCongratsGO.SetActive(true);
        }
        else
        {
            Saver.MakeAvailable(currentReward.num, true);
        }
        BattleStats.instance.UpdateAchievement(AchievementEnum.OpenChests);

    }

    public void DisableRoulette()
    {
        if (panel.activeSelf)
        {
            panel.SetActive(false);
            counter.text = string.Empty;
            // Destroy is deferred until the end of the frame, so childCount stays the same during
            // the loop and every slot is removed.
            for (int i = 0; i < parent.childCount; i++)
            {
                Destroy(parent.GetChild(i).gameObject);
            }
            if (ue != null && !Saver.isPopUpShowed)
            {
                ue.Invoke();
                Saver.isPopUpShowed = true;
            }
        }
    }

    /// <summary>
    /// Builds a fresh strip at the origin and resets the claim guard, without showing the panel or
    /// starting the animation.
    /// </summary>
    void Rewind()
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Destroy(parent.GetChild(i).gameObject);
        }
        parent.anchoredPosition = Vector2.zero;
        lastStep = parent.anchoredPosition;
        counter.gameObject.SetActive(false);
        isGettedFlag = false;
        Create();
    }

    public void FreeLootBox()
    {
        if (!Saver.isTookLootBoxFree)
        {
            RouletteStart();
            Saver.isTookLootBoxFree = true;
        }
    }

    public void RouletteStart()
    {
        if (lootBox)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Открыл_Профи_сундук");
            AppMetrica.Instance.ReportEvent("Открыл_Профи_сундук");
            AppsFlyer.trackRichEvent("Открыл_Профи_сундук", new Dictionary<string, string>());
            FB.LogAppEvent("Открыл_Профи_сундук");
        }
        else
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Открыл_простой_сундук");
            AppMetrica.Instance.ReportEvent("Открыл_простой_сундук");
            AppsFlyer.trackRichEvent("Открыл_простой_сундук", new Dictionary<string, string>());
            FB.LogAppEvent("Открыл_простой_сундук");
        }
        counter.gameObject.SetActive(false);
        isGettedFlag = false;
        if (buttonX2 != null)
            buttonX2.SetActive(false);

        // Slots are placed relative to the strip's origin, so it is reset before Create; the tick
        // sound in Update measures from lastStep, so it restarts there too.
        parent.anchoredPosition = Vector2.zero;
        lastStep = parent.anchoredPosition;

        Create();
        panel.SetActive(true);
        ChosePointAnim();
    }

    void OnEnable()
    {
        if (isTest)
            RouletteStart();
    }

    void Create()
    {
        // availableRandom is the pool the winner is drawn from, and selectRandom becomes the slots
        // that are shown. Both start with every skin the player does not own.
        List<RandomInfo> availableRandom = new List<RandomInfo>();
        List<RandomInfo> selectRandom = new List<RandomInfo>();
        int skinSum = 0;
        for (int i = 0; i < avatars.Length; i++)
        {
            if (!Saver.SkinIsAvailable(avatars[i].num))
            {
                RandomInfo r = new RandomInfo();
                r.type = PointType.Character;
                r.num = avatars[i].num;
                r.probability = avatars[i].probability;
                availableRandom.Add(r);
                selectRandom.Add(r);
                skinSum += r.probability;
            }
        }

        int IsFreeSkinAvailable = 0;
        // In a loot box where every unowned skin has weight 0, each of those skins is raised to
        // 1000 so the character draw is not all zero. IsFreeSkinAvailable counts them, and a
        // nonzero count widens the roll below.
        if (skinSum == 0 && lootBox)
        {
            for (int i = 0; i < availableRandom.Count; ++i)
            {
                // RandomInfo is a struct, so the changed copy must be stored back into the list.
                RandomInfo r = availableRandom[i];
                r.probability = 1000;
                availableRandom[i] = r;
                IsFreeSkinAvailable += 1;
            }
        }

        int skinCount = availableRandom.Count;

        // The strip loses one slot for every two owned skins (integer division), and this
        // overwrites the serialized length. For example, with 10 avatars, 4 coins and 4 owned
        // skins: 10 + 4 - 4/2 = 12 slots, 6 of them skins.
        length = avatars.Length + coins.Length - (avatars.Length - availableRandom.Count) / 2; 
        for (int i = 0; i < coins.Length; i++)
        {
            RandomInfo r = new RandomInfo();
            r.type = PointType.Coin;
            r.num = coins[i].reward;
            r.probability = coins[i].probability;
            r.prefab = coins[i].prefab;
            availableRandom.Add(r);
        }

        // The remaining slots are filled with coins, cycling through the coins array. In the
        // example above, the 6 fillers use indices 0, 1, 2, 3, 0, 1.
        for (int i = 0, total = length - selectRandom.Count; i < total; i++)
        {
            RandomInfo r = new RandomInfo();
            r.type = PointType.Coin;
            int index = i % coins.Length;
            r.num = coins[index].reward;
            r.probability = coins[index].probability;
            r.prefab = coins[index].prefab;
            selectRandom.Add(r);
        }

        int circles = selectRandom.Count;

        float startValue4Circles = 0;

        List<RandomInfo> finals = new List<RandomInfo>();
        for (int i = 0; i < circles; i++)
        {
            int index = UnityEngine.Random.Range(0, selectRandom.Count);
            finals.Add(selectRandom[index]);
            selectRandom.RemoveAt(index);

        }

        RandomInfo winner;
        if (lootBox)
        {
            float roll = 0;
            if(IsFreeSkinAvailable > 0)
                roll = UnityEngine.Random.Range(0f, 104.0f * 10.0f);
            else
                roll = UnityEngine.Random.Range(0f, 100.0f);
            if (roll <= 40f || skinCount == 0)
            {
                winner = WeightedRandomization.Choose(availableRandom.FindAll(el => el.type == PointType.Coin));
            }
            else
            {
                winner = WeightedRandomization.Choose(availableRandom.FindAll(el => el.type == PointType.Character));
            }
        }
        else
        {
            winner = WeightedRandomization.Choose(availableRandom);
        }

        int indexOfWinner = finals.FindIndex((el) => el.num == winner.num && el.type == winner.type);
        // The winner's first matching slot is swapped with slot length - 5, which is the slot the
        // animation stops on.
        finals[indexOfWinner] = finals[length - 5];
        finals[length - 5] = winner;
        currentReward = winner;

        for (int i = 0; i < circles; i++)
        {
            RandomInfo r = finals[i];
            if (r.type == PointType.Coin)
            {
                GameObject instance0 = Instantiate(redBack, parent);
                Instantiate(r.prefab, instance0.transform);
                instance0.GetComponent<RectTransform>().anchoredPosition = new Vector2(startValue4Circles, 0f);
                startValue4Circles += distance;
            }
            else
            {
                GameObject instance = Instantiate(redBack, parent);
                Image img = instance.GetComponent<Image>();
                img.sprite = AssetBundles_Manager.instance.avatarSelect.LoadAsset<Sprite>("Assets/InBundles/avatarSelect/avatar" + r.num.ToString() + ".png");
                img.SetNativeSize();

                instance.GetComponent<RectTransform>().anchoredPosition = new Vector2(startValue4Circles, 0f);
                startValue4Circles += distance;
            }
        }
    }

    void ChosePointAnim()
    {
        button.SetActive(false);
        if (buttonX2 != null)
            buttonX2.SetActive(false);
        int index = length - 5;

        // Moving the strip to -index * distance brings the winning slot to x = 0. With length 12
        // and distance 300, slot 7 sits at 2100 and the strip travels to -2100.
        float endValue = index * distance;

        Sequence seq = DOTween.Sequence();

        seq.AppendInterval(startDelay);

        seq.Append(parent.DOAnchorPos(new Vector2(-endValue, 0f), time).SetEase(Ease.InOutQuad));
        seq.AppendCallback(() =>
        {
            counter.gameObject.SetActive(true);
        });
        if (currentReward.type == PointType.Coin)
        {
            seq.Append(counter.DOText(currentReward.num.ToString(), 0.5f, true, ScrambleMode.Numerals));
            // The double-reward button appears only for a coin win from an ordinary chest when ads
            // are enabled. The claim button is always revealed last.
            if (!lootBox && buttonX2 != null && Saver.isAdsEnabled)
            {
                seq.AppendCallback(() =>
                {
                    buttonX2.SetActive(true);
                });
            }
        }
        else
        {
            string text = LocalizationManager.GetTermTranslation("Characters/char" + currentReward.num.ToString());
            seq.Append(counter.DOText(text, 0.5f, true, ScrambleMode.All));
        }
        seq.AppendCallback(() =>
        {
            button.SetActive(true);
        });
    }

    void Update()
    {
        // Plays one tick each time the strip passes another 250 units left of lastStep. lastStep
        // moves by only 250 per frame, so a fast slide catches up one tick per frame.
        if (parent.anchoredPosition.x < lastStep.x - 250)
        {
            AudioPlayer.Instance.PlayPlayerSelection();

            lastStep = new Vector2(lastStep.x - 250f, lastStep.y);

        }

    }
}
