/*
 * Runs a paid prize draw in a popup that switches between two states. Once the show animation
 * completes, SetupFirstState clears any earlier prize and offers the draw button.
 * OnClickSortedItem charges 200 coins, SortPrize picks, shows and records a random unlocked item,
 * and the prize machine's animation then calls SetupSecondState to reveal continue, share and try
 * again. Try again returns to the first state, and continue starts play with the drawn item.
 * SortPrize sets gainedPrizeId and gainedItemGO, which the play and share handlers read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PrizePopup : BasePopup
{
    [SerializeField]
    private Transform prizePosition;

    [SerializeField]
    private GameObject continueButton;

    [SerializeField]
    private GameObject shareButton;

    [SerializeField]
    private GameObject tryAgainButton;

    [SerializeField]
    private GameObject sortCarButton;

    [SerializeField]
    private Text statusPhrase;

    [SerializeField]
    private PrizeMachine prizeMachine;

    [SerializeField]
    private List<Text> tryAgainTexts;

    [SerializeField]
    private Diffusion diffusion;

    [SerializeField]
    private Button backButton;

    private ItemId gainedPrizeId;

    private GameObject gainedItemGO;

    [SerializeField]
    private float timeToShowContinueButton = 1f;

    private void Awake()
    {
        // Starts the new-item flag as false; SortPrize sets it true when a draw yields an item not
        // yet purchased.
        StringTable.ReplaceTextsInChildren(gameObject);
        PlayerStatus.SetGotNewItem(false);
    }

    public override void Show()
    {
        base.Show();
        StringTable.ReplaceTextsInChildren(gameObject);

		// Both try-again labels show the fixed 200-coin draw price, the same amount
		// SetupTryAgainButton checks and OnClickSortedItem deducts.
		tryAgainTexts [0].text = 200 + StringTable.GetText ("COIN_ABBREVIATION");
		tryAgainTexts [1].text = 200 + StringTable.GetText ("COIN_ABBREVIATION");
    }

    protected override void OnCompleteShow()
    {
        Singleton<HudManager>.Instance.UpdateHud(ScreensManager.ScreenIndex.PRIZE_SCREEN);
        // Each time showing completes, the popup is reset to the draw state before the base
        // handling runs.
        SetupFirstState();
        base.OnCompleteShow();
    }

    private void SetupFirstState()
    {
        // Removes the item left by the last draw; SortPrize adds one item per draw under
        // prizePosition, and each return to this state destroys child 0.
        if (prizePosition.childCount > 0)
        {
            Destroy(prizePosition.GetChild(0).gameObject);
        }

        continueButton.SetActive(false);
        shareButton.SetActive(false);
        tryAgainButton.SetActive(false);
        sortCarButton.SetActive(true);
        statusPhrase.gameObject.SetActive(false);
        prizeMachine.gameObject.SetActive(true);

        // This runs on every show and every retry, so the machine always starts a draw from its
        // idle state, with back usable again after a draw that was cut short.
        prizeMachine.Reset();
        backButton.interactable = true;
        backButton.GetComponent<TwoStatesButtonAnimator>().enabled = true;
    }

    /// <summary>
    /// Passed to PlaySortAnimation as its callback. It shows the result buttons and phrase,
    /// re-enables back, which OnClickSortedItem turned off, and restores the HUD hidden when the
    /// draw began.
    /// </summary>
    private void SetupSecondState()
    {
        continueButton.SetActive(true);
        shareButton.SetActive(true);
        tryAgainButton.SetActive(true);
        sortCarButton.SetActive(false);
        statusPhrase.gameObject.SetActive(true);

        // Another draw costs 200 coins, so the button is checked against the balance left after
        // this draw's charge.
        SetupTryAgainButton();

        backButton.interactable = true;
        backButton.GetComponent<TwoStatesButtonAnimator>().enabled = true;

        Singleton<HudManager>.Instance.UpdateHud(ScreensManager.ScreenIndex.PRIZE_SCREEN);
    }

    private void SetupTryAgainButton()
    {
		// Example: with 150 coins both labels turn grey and the button is disabled; with exactly
		// 200 it stays enabled, because the test is strictly less than.
		if (PlayerStatus.GetCoins () < 200) {
			tryAgainTexts [0].color = new Color (0.5f, 0.5f, 0.5f);
			tryAgainTexts [1].color = new Color (0.5f, 0.5f, 0.5f);
			tryAgainButton.GetComponent<Button> ().interactable = false;
		} else {
			tryAgainTexts [0].color = Color.white;
			tryAgainTexts [1].color = Color.white;
			tryAgainButton.GetComponent<Button> ().interactable = true;
		}
    }

    public void OnClickPlay()
    {
        // Closes the popup and starts play with gainedPrizeId, the item from the last SortPrize
        // call.
        Singleton<PopupManager>.Instance.RemovePopup();
        Singleton<HudManager>.Instance.UpdateHud(ScreensManager.ScreenIndex.INTER_GAME_SCREEN);
        Singleton<GameManager>.Instance.Play(gainedPrizeId);

        AudioController.Play("ButtonClicked");
    }

    public void OnClickShare()
    {
        AudioController.Play("ButtonClicked");

        // Writes the bundled share image to persistent storage as a PNG so the share call gets a
        // file path; each share overwrites the file.
        string defaultScoreImagePath = Application.persistentDataPath + "/DefaultScoreShareImage.png";
        Texture2D defaultScoreImageTexture = Resources.Load<Texture2D>("Images/DefaultScoreShareImage");
        byte[] defaultScoreImageBytes = defaultScoreImageTexture.EncodeToPNG();
        File.WriteAllBytes(defaultScoreImagePath, defaultScoreImageBytes);

        // The localized name of the drawn item replaces {0} in the share template, and two link
        // lines are appended after it.
        string jumperName = StringTable.GetText(gainedItemGO.GetComponent<InventoryItem>().ItemNameStringId);
        string message = StringTable.GetText("SHARE_CAR_MESSAGE").Replace("{0}", jumperName);
        message += "\n" + StringTable.GetText("SHARE_ANDROID_LINK");
        message += "\n" + StringTable.GetText("SHARE_IOS_LINK");
        AndroidShare.ShareImage(StringTable.GetText("SHARE_CAR_TITLE"), message, defaultScoreImagePath);

        Singleton<UnityAnalyticsIntegration>.Instance.SharedGainedJumper(gainedPrizeId);
    }

    public void OnClickTryAgain()
    {
        // Retrying costs nothing here; the 200 coins are deducted when the draw button is pressed
        // again.
        SetupFirstState();

        AudioController.Play("ButtonClicked");
    }

    public void OnClickSortedItem()
    {
        Singleton<HudManager>.Instance.Hide();

        sortCarButton.SetActive(false);
		// The draw price is deducted before the item is chosen.
		PlayerStatus.DecreaseCoins(200);

        SortPrize();

        // SortPrize has already chosen and placed the item, so the animation only delays the
        // reveal done by SetupSecondState.
        prizeMachine.PlaySortAnimation(SetupSecondState);

        AudioController.Play("ButtonClicked");

        // Back stays blocked during the animation until SetupSecondState or SetupFirstState
        // enables it again.
        backButton.interactable = false;
        backButton.GetComponent<TwoStatesButtonAnimator>().enabled = false;
    }

    private void RemoveMessagePopup()
    {
        Singleton<PopupManager>.Instance.RemovePopup();
    }

    private void ShowContinueButton()
    {
        continueButton.SetActive(true);
    }

    private void SortPrize()
    {
        List<int> purchasedItemsIds = PlayerStatus.GetPurchasedItemsIds();
        List<int> unlockedItemsIds = PlayerStatus.GetUnlockedItemsIds();
        // Id 0 is removed, if present, so it is never drawn. Example: unlocked [0, 3, 5] becomes
        // [3, 5], and Range(0, 2) returns index 0 or 1, because the int overload excludes its
        // maximum.
        unlockedItemsIds.Remove(0);

        int drawId = UnityEngine.Random.Range(0, unlockedItemsIds.Count);
        // drawId indexes the filtered id list, and the chosen item id then indexes the HUD prefab
        // list, so the prefab order must follow item ids.
        gainedItemGO = Instantiate(Singleton<ItemsHUDPrefabsList>.Instance.ItemsHUDPrefabs[unlockedItemsIds[drawId]], Vector3.zero, Quaternion.identity);
        gainedItemGO.transform.parent = prizePosition.transform;
        gainedItemGO.transform.localPosition = Vector3.zero;
        // These four settings stretch the item to fill prizePosition exactly, with zero offset on
        // every side.
        gainedItemGO.GetComponent<RectTransform>().anchorMin = Vector2.zero;
        gainedItemGO.GetComponent<RectTransform>().anchorMax = Vector2.one;
        gainedItemGO.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        gainedItemGO.GetComponent<RectTransform>().offsetMax = Vector2.zero;

        // An item already purchased gives the try-again phrase and no new item; an unowned one is
        // saved as purchased and flagged as new.
        if (purchasedItemsIds.Contains(unlockedItemsIds[drawId]))
        {
            statusPhrase.text = StringTable.GetText("TRY_AGAIN");
            PlayerStatus.SetGotNewItem(false);
            Singleton<UnityAnalyticsIntegration>.Instance.JumperCollected((ItemId)unlockedItemsIds[drawId], false);

            AudioController.Play("GainedMoneyPrize");
        }
        else
        {
            statusPhrase.text = StringTable.GetText("NEW_CAR");
            PlayerStatus.SetGotNewItem(true);
            PlayerStatus.SavePurchasedItemId(unlockedItemsIds[drawId]);
            Singleton<UnityAnalyticsIntegration>.Instance.JumperCollected((ItemId)unlockedItemsIds[drawId], true);

            AudioController.Play("GainedCar");
        }

        // The claim time is saved for both outcomes.
        PlayerStatus.SaveClaimedPrizeTime();

        gainedPrizeId = (ItemId)unlockedItemsIds[drawId];
        gainedItemGO.GetComponent<InventoryItem>().OnPurchased();
    }
}
