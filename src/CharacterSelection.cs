/*
 * Drives a horizontally scrolling fighter carousel. It holds one avatar per character, in Saver's
 * sort order, and snaps to whichever avatar is nearest CenterPoint. OnEnable rebuilds the
 * carousel: BuildAvatars creates or re-indexes the avatars, and InitSkin picks the starting
 * position. Update waits until the avatars exist, places the content once, and then, whenever the
 * nearest avatar changes, refreshes the name, the action buttons, the menu boxer skin and the
 * saved selection. SetButtons decides which entry of Buttons is visible from ownership, the fight
 * mode and the character's unlock method. Purchases, unlocks and hotseat player picks all feed
 * back through SetButtons or RebuildCharSelection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;


public class CharacterSelection : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public CharactersData charData;
    #region Inspector fields

    public GameObject AvatarPrefab;
    public Transform CenterPoint;
    /// <summary>
    /// World-space x offset added to the content position when an avatar is centred.
    /// </summary>
    public float Offset;
    /// <summary>
    /// Once the ScrollRect's squared velocity falls below this value, Update starts pulling the
    /// content onto the nearest avatar.
    /// </summary>
    public float MinVelocitySquared;
    public GameObject PVPStatsPanel;
    public Text PVPWinsCount;
    public Text PVPLosesCount;
    public Text CharName;
    public Text CharDescription;
    public Transform ButtonsPanel;
    /// <summary>
    /// Action buttons, indexed by position; SetButtons shows the subset that fits the centred
    /// character, so the list's order must match the indices used there.
    /// </summary>
    public List<GameObject> Buttons;
    public Text CreditsPriceText;
    public Text RealPriceText;
    public GameObject Arrow_L;
    public GameObject Arrow_R;
    public GameObject CharSelectMenuPanel;
    public List<Animator> childAnimators;
    public List<Sprite> BackDrops;

    #endregion
    #region Fields

    private ScrollRect thisScroll;
    private Transform content;
    private RectTransform contentRect;
    /// <summary>
    /// Sort position (child index) of the avatar nearest the centre.
    /// </summary>
    public int closestAvatarInt;
    /// <summary>
    /// False until Update has placed the content for the first time after a rebuild.
    /// </summary>
    private bool IsStartPosition;
    private bool LeftPlayerSelected;
    private bool RightPlayerSelected;
    private bool isDragging;
    /// <summary>
    /// While true, Update keeps the target set by AvatarClicked instead of recomputing it from the
    /// scroll position.
    /// </summary>
    private bool IsAnimating;
    /// <summary>
    /// Position the UI was last refreshed for; Update refreshes whenever closestAvatarInt differs
    /// from it.
    /// </summary>
    private int lastIndex;
    private SelectorAvatar currentAvatarScript;
    private SelectorAvatar previousAvatarScript;
    /// <summary>
    /// World-space x distance between neighbouring avatars.
    /// </summary>
    private float step;
    private Transform FirstAvatar;
    private Transform LastAvatar;

    #endregion

    #region Statics
    public static CharacterSelection instance;
    #endregion

    private void Awake()
    {
        instance = this;
        thisScroll = GetComponent<ScrollRect>();
        content = thisScroll.content;
        
        LeftPlayerSelected = false;
        RightPlayerSelected = false;

        // Fills the name and description before any avatar exists.
        UpdateName(Saver.baseSkinNum);
    }

    public void RebuildCharSelection()
    {
        // Clearing the flag makes the next Update place the content again for the rebuilt
        // carousel.
        IsStartPosition = false;
        BuildAvatars();
        InitSkin();
    }

    public void InitSkin()
    {
        // Saver maps a skin number to its place in the sort order; skin numbers start at 1, and
        // id_char is the zero-based form.
        closestAvatarInt = Saver.GetSortingPositionForChar(Saver.baseSkinNum);
        if (MainMenu_manager.instance != null)
            MainMenu_manager.instance.id_char = Saver.baseSkinNum - 1;
        currentAvatarScript = content.GetChild(closestAvatarInt).GetComponent<SelectorAvatar>();
        contentRect = content.GetComponent<RectTransform>();
        // Only the vertical anchor is reset; the horizontal placement is left to Update.
        contentRect.anchoredPosition = new Vector2(contentRect.anchoredPosition.x, 0);
    }

    private void OnEnable()
    {
        LeftPlayerSelected = false;
        RightPlayerSelected = false;

        // Player markers from an earlier hotseat session are cleared only when avatars already
        // exist.
        if (content != null && content.childCount > 0)
        {
            UnmarkHotseatPlayers();
        }
        
        RebuildCharSelection();
        if (MainMenu_manager.instance != null && MainMenu_manager.instance.currentMode == MainMenu_manager.FightMode.Online)
        {
            PVPStatsPanel.SetActive(true);
            PVPWinsCount.text = Saver.PVPWins.ToString();
            PVPLosesCount.text = Saver.PVPLoses.ToString();
        }
        else
        {
            PVPStatsPanel.SetActive(false);
        }
    }

    public void AvatarClicked(int siblingIndex)
    {
        if (siblingIndex == closestAvatarInt)
            return;

        IsAnimating = true;
        // Moves one step toward the clicked avatar instead of jumping to it; for example, at
        // position 3, clicking sibling 6 targets 4. For 0.4 seconds the target is held, and after
        // that the scroll position decides again.
        closestAvatarInt += siblingIndex > closestAvatarInt ? 1 : -1;
        Invoke("AnimatingOff", 0.4f);
    }

    private void AnimatingOff()
    {
        IsAnimating = false;
    }
    private void Update()
    {
        if (LastAvatar == null)
            return;
        
        if (!IsStartPosition)
        {
            IsStartPosition = true;
            var i = closestAvatarInt;
            // If the centred character is locked, the loop keeps the last available skin it finds
            // in sort order, or skin 1 if none is found. The carousel starts on that skin.
            // lastIndex takes the old position so the change is refreshed further down.
            if (!Saver.SkinIsAvailable(Saver.GetSkinInSortPosition(closestAvatarInt)))
            {
                var index = 1;
                for (int j = 0; j < Saver.charsCount; j++)
                {
                    if (Saver.SkinIsAvailable(Saver.GetSkinInSortPosition(j)))
                    {
                        index = Saver.GetSkinInSortPosition(j);
                    }
                }
                i = Saver.GetSortingPositionForChar(index);
                lastIndex = closestAvatarInt;
                closestAvatarInt = i; 
            }
            // Example: first avatar at x 0, last at 900 and 10 characters give a step of 100, and
            // position 3 puts the content at x -300 - Offset.
            step = (LastAvatar.position.x - FirstAvatar.position.x) / (Saver.charsCount - 1);
            content.position = new Vector3(-step * i - Offset, content.position.y, content.position.z);
            SetButtons(currentAvatarScript.skinNo);
        }

        if (!IsAnimating)
        {
            step = (LastAvatar.position.x - FirstAvatar.position.x) / (Saver.charsCount - 1);
            // The centre's distance from the first avatar, divided by step and rounded, gives the
            // nearest position; for example, 340 / 100 gives 3. The result is clamped to the valid
            // range.
            closestAvatarInt = Mathf.Clamp(Mathf.RoundToInt((CenterPoint.position.x - FirstAvatar.position.x) / step), 0, Saver.charsCount - 1);
        }
        if (closestAvatarInt != lastIndex)
        {
            previousAvatarScript = currentAvatarScript;
            currentAvatarScript = content.GetChild(closestAvatarInt).GetComponent<SelectorAvatar>();

            int currentSkinNo = currentAvatarScript.skinNo;
            
            UpdateName(currentSkinNo);
            
            SetButtons(currentSkinNo);
            MenuBoxerSkin.instance.SetSkin(currentSkinNo);
            AudioPlayer.Instance.PlayPlayerSelection();
            // In championship mode the pick is stored as the championship skin; otherwise it is
            // stored as the base skin.
            if (Saver.isChampionship)
            {
                Saver.championSkinNum = currentAvatarScript.skinNo;
            }
            else
            {
                Saver.baseSkinNum = currentAvatarScript.skinNo;
            }

            MainMenu_manager.instance.id_char = currentSkinNo - 1;
            lastIndex = closestAvatarInt;
        }

        // Each arrow shows while another fighter lies in its direction.
        Arrow_L.SetActive(closestAvatarInt > 0);
        Arrow_R.SetActive(closestAvatarInt < Saver.charsCount - 1);
        
        // While the carousel is neither dragged nor moving fast, the content eases 20% of the
        // remaining gap each frame toward the nearest avatar.
        if (thisScroll.velocity.sqrMagnitude < MinVelocitySquared && !isDragging)
        {
            //Lerp содержимого в сторону следующего аватара
            Vector3 targetContentPos = new Vector3(-step * closestAvatarInt - Offset, content.position.y, content.position.z);
            content.position = Vector3.Lerp(content.position, targetContentPos, 0.2f);
        }
        // The centred avatar grows toward full size; once it is past 0.98 its back plate is also
        // set to full size.
        if (currentAvatarScript.transform.localScale.x < 0.9980f)
        {
            currentAvatarScript.transform.localScale = Vector3.Lerp(currentAvatarScript.transform.localScale, Vector3.one, Time.deltaTime * 4);
            if (currentAvatarScript.transform.localScale.x > 0.98f)
            {
                currentAvatarScript.BackPlate.gameObject.transform.localScale = Vector3.one;
            }
        }

        // The avatar that just left the centre is shrunk in a single frame and then forgotten.
        if (previousAvatarScript != null)
        {
            previousAvatarScript.transform.localScale = new Vector3(.95f,.95f,.95f);
            previousAvatarScript.BackPlate.gameObject.transform.localScale = new Vector3(.9f,.95f,1f);
            previousAvatarScript = null;
        }
    }

    private void SetButtons(int skinNo)
    {
        // Owned characters get play or hotseat-selection buttons; locked ones get the buttons for
        // their unlock method.
        if (Saver.SkinIsAvailable(skinNo))
        {
            if (MainMenu_manager.instance.currentMode == MainMenu_manager.FightMode.Friend)
            {
                // Friend mode walks through the hotseat steps: button 10 picks the left player,
                // button 11 picks the right player, and button 0 appears once both are chosen.
                if (!LeftPlayerSelected)
                {
                    for (int i = 0; i < Buttons.Count; i++)
                    {
                        Buttons[i].SetActive(i == 10);
                    }
                }
                else if (!RightPlayerSelected)
                {
                    // The right player cannot take the left player's skin, so every button is
                    // hidden for it.
                    if (skinNo != Saver.LeftPlayerSkin)
                    {
                        for (int i = 0; i < Buttons.Count; i++)
                        {
                            Buttons[i].SetActive(i == 11);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < Buttons.Count; i++)
                        {
                            Buttons[i].SetActive(false);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < Buttons.Count; i++)
                    {
                        Buttons[i].SetActive(i == 0);
                    }
                }
            }
            else
            {
                    for (int i = 0; i < Buttons.Count; i++)
                    {
                        Buttons[i].SetActive(i == 0);
                    }
            }
        }
        else
        {
            // Character data is zero-based while skin numbers start at 1. Store prices are looked
            // up with the product id "hero" followed by the skin number.
            switch (charData.allCharacters[skinNo - 1].UnlockMethod)
            {
                case BuySkinMethod.CreditsAndReal:
                {
                    for (int i = 0; i < Buttons.Count; i++)
                    {
                        Buttons[i].SetActive(i == 1 || i == 2);
                    }

                    CreditsPriceText.text = charData.allCharacters[skinNo - 1].CreditPrice.ToString();
                    RealPriceText.text = Purchase.instance.GetProductPrice("hero" + skinNo);

                    break;
                }
                case BuySkinMethod.Real:
                {
                    for (int i = 0; i < Buttons.Count; i++)
                    {
                        Buttons[i].SetActive(i == 2);
                    }
                    RealPriceText.text = Purchase.instance.GetProductPrice("hero" + skinNo);
                    break;
                }
                case BuySkinMethod.Videos:
                {
                    for (int i = 0; i < Buttons.Count; i++)
                    {
                        Buttons[i].SetActive(i == 3);
                    }
                    break;
                }
                case BuySkinMethod.UnlockTip1:
                {
                    for (int i = 0; i < Buttons.Count; i++)
                    {
                        Buttons[i].SetActive(i == 4);
                    }
                    break;
                }
                case BuySkinMethod.UnlockTip2:
                {
                    for (int i = 0; i < Buttons.Count; i++)
                    {
                        Buttons[i].SetActive(i == 5);
                    }
                    break;
                }
                case BuySkinMethod.UnlockTip3:
                {
                    for (int i = 0; i < Buttons.Count; i++)
                    {
                        Buttons[i].SetActive(i == 2 || i == 6);
                    }
                    RealPriceText.text = Purchase.instance.GetProductPrice("hero" + skinNo);
                    break;
                }
                case BuySkinMethod.UnlockTip4:
                {
                    for (int i = 0; i < Buttons.Count; i++)
                    {
                        Buttons[i].SetActive(i == 7);
                    }
                    break;
                }
                case BuySkinMethod.UnlockTip5:
                {
                    for (int i = 0; i < Buttons.Count; i++)
                    {
                        Buttons[i].SetActive(i == 8);
                    }
                    break;
                }
                case BuySkinMethod.UnlockTip6:
                {
                    for (int i = 0; i < Buttons.Count; i++)
                    {
                        Buttons[i].SetActive(i == 9 || i == 2);
                    }
                    RealPriceText.text = Purchase.instance.GetProductPrice("hero" + skinNo);
                    break;
                }
                case BuySkinMethod.UnlockTip7:
                {
                    for (int i = 0; i < Buttons.Count; i++)
                    {
                        Buttons[i].SetActive(i == 12);
                    }
                    break;
                }
            }
        }
    }

    public void BuySkin()
    {
        if (AudioPlayer.Instance != null)
            AudioPlayer.Instance.PlayButtons();
        // Reports the purchase start with the skin number to Firebase, AppMetrica, AppsFlyer and
        // Facebook, then hands the purchase to Purchase.
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Начал_покупать_Персонажа", "Номер_скина", currentAvatarScript.skinNo);
        AppMetrica.Instance.ReportEvent("Начал_покупать_Персонажа" + currentAvatarScript.skinNo);
        AppsFlyer.trackRichEvent("Начал_покупать_Персонажа" + currentAvatarScript.skinNo, new Dictionary<string, string>());
        Facebook.Unity.FB.LogAppEvent("Начал_покупать_Персонажа" + currentAvatarScript.skinNo);
        Purchase.instance.BuyHero(currentAvatarScript.skinNo);
    }

    public void AfterBuy()
    {
        RebuildCharSelection();
    }

    public void ShowNewSign(int skinNo)
    {
        // Avatars are children in sort order, so the skin's sort position picks its child; the
        // sign shows while Saver marks the boxer as new.
        var avatarScript = content.GetChild(Saver.GetSortingPositionForChar(skinNo)).GetComponent<SelectorAvatar>();
        avatarScript.NewSign.gameObject.SetActive(Saver.BoxerIsNew(skinNo));
    }

    public void UnlockSkin()
    {
        if (AudioPlayer.Instance != null)
            AudioPlayer.Instance.PlayButtons();
        // CreditsAndReal costs coins and needs enough money; other methods unlock here at no
        // cost.
        if (charData.allCharacters[currentAvatarScript.skinNo - 1].UnlockMethod == BuySkinMethod.CreditsAndReal)
        {
            if (Saver.money < charData.allCharacters[currentAvatarScript.skinNo - 1].CreditPrice)
                return;
            Saver.money -= charData.allCharacters[currentAvatarScript.skinNo - 1].CreditPrice;
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Открыл_персонажа_за_золото");
        AppMetrica.Instance.ReportEvent("Открыл_персонажа_за_золото");
        AppsFlyer.trackRichEvent("Открыл_персонажа_за_золото", new Dictionary<string, string>());
        Facebook.Unity.FB.LogAppEvent("Открыл_персонажа_за_золото");
        // Marking the skin available and rebuilding re-runs placement, so the carousel settles
        // with the unlocked character's owned buttons.
        Saver.MakeAvailable(currentAvatarScript.skinNo, true);
        AudioPlayer.Instance.PlayApplause();
        RebuildCharSelection();
    }

    public void SwitchAvatars(int from, int skinToSwitch)
    {
        if (content == null) return;
        var sel = content.GetChild(from).GetComponent<SelectorAvatar>();
        // Moves the avatar at child index from to the last owned slot. Setting lastIndex to that
        // slot stops Update from refreshing it a second time.
        sel.transform.SetSiblingIndex(Saver.unlockedSkinsCount - 1);
        lastIndex = Saver.unlockedSkinsCount - 1;
        sel.PurchasedImage.gameObject.SetActive(Saver.SkinIsAvailable(sel.skinNo));
        SetButtons(sel.skinNo);
        UpdateName(sel.skinNo);
        SetBackDrop(sel);
    }

    public void UpdateName(int skinNo)
    {
        CharName.text = I2.Loc.LocalizationManager.GetTermTranslation("Characters/char" + skinNo);
        CharDescription.text = I2.Loc.LocalizationManager.GetTermTranslation("Characters/chardescr" + skinNo);
    }

    private void BuildAvatars()
    {
        // After the first build, avatars are reused; only the first and last references are
        // re-read, since SwitchAvatars may have reordered the children.
        if (LastAvatar != null)
        {
            FirstAvatar = content.GetChild(0);
            LastAvatar = content.GetChild(Saver.charsCount - 1);
        }
        else
        {
            //Автораспределение аватаров на экран
            for (int i = 0; i < Saver.charsCount; i++)
            {
                GameObject newObj = Instantiate(AvatarPrefab, thisScroll.content);
                SelectorAvatar thisScript = newObj.GetComponent<SelectorAvatar>();
                thisScript.skinNo = Saver.GetSkinInSortPosition(i);
                thisScript.SkinImage.sprite = AssetBundles_Manager.instance.avatarSelect.LoadAsset<Sprite>("Assets/InBundles/avatarSelect/avatar" + thisScript.skinNo + ".png");
                thisScript.PurchasedImage.gameObject.SetActive(Saver.SkinIsAvailable(thisScript.skinNo));
                // The new sign shows only for new characters the player also owns.
                thisScript.NewSign.gameObject.SetActive(Saver.BoxerIsNew(thisScript.skinNo) && (Saver.SkinIsAvailable(thisScript.skinNo)));
                SetBackDrop(thisScript);
                if (i == 0)
                {
                    FirstAvatar = newObj.transform;
                }
                if (i == Saver.charsCount - 1)
                {
                    LastAvatar = newObj.transform;
                }
            }
        }
    }

    private void SetBackDrop(SelectorAvatar thisScript)
    {
        // BackDrops needs at least four sprites; the index chosen below depends on ownership and
        // unlock method.
        Image theImage = thisScript.BackPlate;
        int theSkinNo = thisScript.skinNo;
        // Back plate: owned, paid purchase, coin unlock (CreditsAndReal), or any other unlock method.
        if (Saver.SkinIsAvailable(theSkinNo))
        {
            theImage.sprite = BackDrops[0];
        }
        else if (charData.allCharacters[theSkinNo - 1].UnlockMethod == BuySkinMethod.UnlockTip3 || charData.allCharacters[theSkinNo - 1].UnlockMethod == BuySkinMethod.Real)
        {
            theImage.sprite = BackDrops[1];
        }
        else if (charData.allCharacters[theSkinNo - 1].UnlockMethod == BuySkinMethod.CreditsAndReal)
        {
            theImage.sprite = BackDrops[2];
        }
        else
        {
            theImage.sprite = BackDrops[3];
        }
    }

    #region Multiplayer methods
    public void SelectFirstPlayer()
    {
        LeftPlayerSelected = true;
        // Records the centred skin as the left player, marks its avatar, and refreshes the buttons
        // so the right-player step appears.
        Saver.LeftPlayerSkin = Saver.GetSkinInSortPosition(closestAvatarInt);
        currentAvatarScript.Player1.gameObject.SetActive(true);
        SetButtons(Saver.GetSkinInSortPosition(closestAvatarInt));
    }

    public void SelectSecondPlayer()
    {
        RightPlayerSelected = true;
        // Records the right player and refreshes the buttons, which then show button 0.
        Saver.RightPlayerSkin = Saver.GetSkinInSortPosition(closestAvatarInt);
        currentAvatarScript.Player2.gameObject.SetActive(true);
        SetButtons(Saver.GetSkinInSortPosition(closestAvatarInt));
    }

    private void UnmarkHotseatPlayers()
    {
        // Looks up both hotseat skins by sort position and hides their player markers.
        var leftAvatarScript = content.GetChild(Saver.GetSortingPositionForChar(Saver.LeftPlayerSkin)).GetComponent<SelectorAvatar>();
        var rightAvatarScript = content.GetChild(Saver.GetSortingPositionForChar(Saver.RightPlayerSkin)).GetComponent<SelectorAvatar>();
        leftAvatarScript.Player1.gameObject.SetActive(false);
        rightAvatarScript.Player2.gameObject.SetActive(false);
    }
    #endregion

    #region EventHandlers

    public void OnBeginDrag(PointerEventData eventData)
    {
        // While dragging, Update does not pull the content toward an avatar.
        isDragging = true;
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        isDragging = false;       
    }

    #endregion
}
