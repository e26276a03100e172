/*
 * Runs the championship cup picker. The cups sit in a horizontal row, and the player steps through
 * them with the left and right buttons while the panel shows the current cup's name, description,
 * price, prize and whether it is open yet. Awake lays out the cups and either shows the picker or,
 * if a championship is already under way, resumes it at once. Start then fills every text for the
 * current cup. Each step slides the parent with DOTween and calls SetAllParam again. StartChampion
 * charges the price, records the choice in Saver, closes the hands and starts the championship
 * once the hand animation ends.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChampionCupSelector : MonoBehaviour
{
    [SerializeField] private float animTime = 1f;
    [SerializeField] private float handAnimTime = 0.3f;
    /// <summary>
    /// Entry price per cup, indexed like cups; a price of 0 makes that cup free.
    /// </summary>
    [SerializeField] private int[] prices = null;

    [SerializeField] private RectTransform parent;
    [SerializeField] private Text cupName = null;
    [SerializeField] private Text cupText = null;
    [SerializeField] private RectTransform[] cups = null;
    [SerializeField] private GameObject leftButton = null;
    [SerializeField] private GameObject rightButton = null;
    [SerializeField] private RectTransform leftHand = null;
    [SerializeField] private RectTransform rightHand = null;
    [SerializeField] private GameObject panel = null;

    [SerializeField] private Text buttleFreeText = null;
    [SerializeField] private Text buttleBuyText = null;
    [SerializeField] private GameObject buttleButton = null;
    [SerializeField] private GameObject prevMessage = null;

    public List<ChampPrize> prizes;
    public GameObject PrizeHero;
    public Text PrizeMoney;
    public Text CharName;
    public Image HeroImage;
    public Image MoneyImage;
    public GameObject[] MoneyImageGO;
    public GameObject CupsPanel = null;
    
    /// <summary>
    /// Horizontal gap between neighbouring cups, in the parent's local units, set in Awake.
    /// </summary>
    private float distance;
    
    private int currentCup;
    /// <summary>
    /// Highest cup index the player may enter, read from Saver; any higher cup shows prevMessage
    /// instead of the battle button.
    /// </summary>
    private int availableCup;

    private void Awake()
    {
        // Example: a parent 900 wide gives distance 600, so the cups end up at x 0, 600, 1200 and
        // so on; cup 0 keeps its authored position.
        distance = parent.rect.width / 1.5f;
        SetStartPosition();

        availableCup = Saver.availableCup;
        // A kill count of zero means no championship is running, so the picker is shown. Otherwise
        // the saved cup is restored and the championship resumes straight away.
        if (Saver.championCountKill == 0)
        {
             CupsPanel.SetActive(true);
        }
        else
        {
            CupsPanel.SetActive(false);
            currentCup = Saver.championSetNum;
            ChampionController.instance.StartChampion();
        }
    }

    private void Start()
    {
        SetAllParam();
    }

    private void SetStartPosition()
    {
        for (int i = 1; i < cups.Length; i++)
        {
            cups[i].anchoredPosition = new Vector2(distance * i, cups[i].anchoredPosition.y);
        }
    }

    private void SetAllParam()
    {
        SetButtonActiveState();
        SetCupText();
        SetButtleText();
        SetupPrizes();
    }

    private void SetupPrizes()
    {
        // The hero prize is shown only when the cup awards a hero and the player does not already
        // own that skin.
        if (prizes[currentCup].hasHero)
        {
            if (!Saver.SkinIsAvailable(prizes[currentCup].HeroSkin))
            {
                PrizeHero.SetActive(true);
                CharName.text = I2.Loc.LocalizationManager.GetTermTranslation("Characters/char" + prizes[currentCup].HeroSkin);
                HeroImage.sprite = AssetBundles_Manager.instance.avatarSelect.
                    LoadAsset<Sprite>("Assets/InBundles/avatarSelect/avatar" + prizes[currentCup].HeroSkin + ".png");
            }
            else
            {
                PrizeHero.SetActive(false);
            }
        }
        else
        {
            PrizeHero.SetActive(false);
        }
        
        PrizeMoney.text = prizes[currentCup].money + I2.Loc.LocalizationManager.GetTermTranslation("MenuTexts/coins");
        // Only the money image whose index equals MoneySpriteIndex stays active; an index outside
        // the array leaves them all hidden.
        for (int i = 0; i < MoneyImageGO.Length; i++)
        {
            MoneyImageGO[i].SetActive(prizes[currentCup].MoneySpriteIndex == i);
        }
    }

    private void SetButtonActiveState()
    {
        // These two conditions are opposites, so exactly one of the battle button and prevMessage
        // is visible.
        buttleButton.SetActive(availableCup >= currentCup);
        prevMessage.SetActive(availableCup < currentCup);

        leftButton.SetActive(currentCup > 0);
        rightButton.SetActive(currentCup < (cups.Length - 1));
    }

    private void SetCupText()
    {
        // Localization terms are numbered from 1, so cup 0 reads champ_name1 and champ_descr1.
        cupName.text = I2.Loc.LocalizationManager.GetTermTranslation("MenuTexts/champ_name" + (currentCup + 1));
        cupText.text = I2.Loc.LocalizationManager.GetTermTranslation("MenuTexts/champ_descr" + (currentCup + 1));
    }

    private void SetButtleText()
    {
        if (prices[currentCup] != 0)
        {
            buttleFreeText.gameObject.SetActive(false);
            
            buttleBuyText.gameObject.SetActive(true);
            buttleBuyText.text = prices[currentCup].ToString();
        }
        else
        {
            buttleFreeText.gameObject.SetActive(true);
            buttleBuyText.gameObject.SetActive(false);
        }
    }

    private void MoveAnim(float endValue)
    {
        // Callers pass -distance * currentCup, which brings that cup to where cup 0 started; for
        // example, cup 2 with distance 600 moves the parent to x -1200.
        parent.DOAnchorPosX(endValue, animTime).SetEase(Ease.InOutQuad);
    }

    public void ToLeft() 
    {
        if (currentCup <= 0)
            return;
        currentCup--;
        MoveAnim(-distance * currentCup);
        SetAllParam();
    }

    public void ToRight() 
    {
        // Stepping right stops once currentCup reaches 3.
        if (currentCup >= 3)
            return;
        currentCup++;
        MoveAnim(-distance * currentCup);
        SetAllParam();
    }

    public void StartChampion()
    {
        int price = prices[currentCup];
        // If there is not enough money the method returns before anything changes: no charge, no
        // Saver update, no analytics and no animation.
        if (price != 0)
        {
            if (Saver.money >= price)
            {
                Saver.money -= price;
            }
            else 
            {
                return;
            }
        }

        Saver.championSetNum = currentCup;
        // Resetting the kill count marks a fresh championship at its first fight; Awake reads this
        // to decide whether to resume.
        Saver.championCountKill = 0;
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Начал_Турнир", "Номер_турнира", Saver.championSetNum);
        AppMetrica.Instance.ReportEvent("Начал_Турнир" + Saver.championSetNum);
        AppsFlyer.trackRichEvent("Начал_Турнир" + Saver.championSetNum, new Dictionary<string, string>());
        Facebook.Unity.FB.LogAppEvent("Начал_Турнир" + Saver.championSetNum);
        
        // Both hands slide to the centre over handAnimTime, and _StartChampion waits exactly that
        // long before it hides the panel.
        leftHand.DOAnchorPosX(0, handAnimTime);
        rightHand.DOAnchorPosX(0, handAnimTime);
        _StartChampion();
    }

    private void _StartChampion()
    {
        // The panel is hidden and ChampionController is started only after the interval, so the
        // hands finish closing first.
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(handAnimTime);
        seq.AppendCallback(()=>
        {
            panel.SetActive(false);
            Saver.championSetNum = currentCup;
            ChampionController.instance.StartChampion();
        });
    }

    public void BackButton()
    {
        // Clears the championship skin choice, starts the curtain, waits 0.7 seconds, then loads
        // the MainMenu scene.
        Saver.championSkinNum = -1;
        Sequence seq = DOTween.Sequence();
        seq.AppendCallback(() =>
        {
            BattleFade.instance.PlayCurtain();
        });
        seq.AppendInterval(0.7f);
        seq.AppendCallback(() =>
        {
            SceneManager.LoadScene("MainMenu");
        });
    }
}
