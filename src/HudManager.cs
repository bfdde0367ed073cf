/*
 * Shows and hides the shared HUD elements for each game screen and passes HUD button presses on to
 * the game, popup, screen, audio, sharing and leaderboard managers. UpdateHud picks one layout
 * method by screen index and then refreshes the coin label. Each layout method, and Hide, sets the
 * same nineteen elements, so the result never depends on the layout that came before. OnClickBack
 * resolves a back press against the current popup and screen in a fixed order and reports whether
 * it handled it. Update runs it on Escape and hands unhandled presses to the current popup or
 * screen.
 */
using UnityEngine;
using System;
using System.IO;
using UnityEngine.UI;

/// <summary>
/// Hud client. Handle what buttons to show, labels and the hud positioning on screen for each different screen
/// </summary>
public class HudManager : Singleton<HudManager>
{
	[SerializeField] private GameObject  menuButtonsGroup;
	[SerializeField] private GameObject  titleScreenButtonsGroup;
	[SerializeField] private GameObject  inventoryButton;
	[SerializeField] private GameObject  configButton;
	[SerializeField] private GameObject  shareButton;
	[SerializeField] private GameObject  playButton;
	[SerializeField] private GameObject  rankingButton;

	[SerializeField] private Text scoreLabel;
	[SerializeField] private GameObject highestScoreLabelGroup;
	[SerializeField] private Text highestScoreLabel;
	[SerializeField] private Text coinsLabel;

	[SerializeField] private GameObject gameTitleLabel;
	[SerializeField] private GameObject gameTitleBGLabel;
	[SerializeField] private GameObject musicByLabel;

	[SerializeField] private TutorialManager tutorialManager;

	/// <summary>
	/// UpdateScore uses hiScoreColor while the shown score is strictly above the stored high score,
	/// and normalScoreColor otherwise.
	/// </summary>
	[SerializeField] private Color normalScoreColor;
	[SerializeField] private Color hiScoreColor;

	/// <summary>
	/// Only the gameplay layout shows the left and right input buttons, and it starts both feedback
	/// objects hidden; EnableLeftButtonFeedback and EnableRightButtonFeedback switch them
	/// afterwards.
	/// </summary>
	[SerializeField] private GameObject leftButton;
	[SerializeField] private GameObject leftButtonFeedback;
	[SerializeField] private GameObject rightButton;
	[SerializeField] private GameObject rightButtonFeedback;

	[SerializeField] private Diffusion diffusion;

	private void Awake()
	{
	}

	/// <summary>
	/// A screen index with no case below leaves every element's visibility as it was, but the texts
	/// are still replaced and the coin label is still refreshed.
	/// </summary>
	public void UpdateHud(ScreensManager.ScreenIndex screenIndex)
	{
		StringTable.ReplaceTextsInChildren(this.gameObject);
		//Activate hud elements for different screens
		switch (screenIndex)
		{
			case ScreensManager.ScreenIndex.GAMEPLAY_SCREEN:
				SetupForGameplay();
			break;
			case ScreensManager.ScreenIndex.MAIN_MENU_SCREEN:
				SetupForMainMenu();
			break;
			case ScreensManager.ScreenIndex.INTER_GAME_SCREEN:
				SetupForIntergames();
			break;
			case ScreensManager.ScreenIndex.INVENTORY_SCREEN:
				SetupForInventory();
			break;
			case ScreensManager.ScreenIndex.PRIZE_SCREEN:
				SetupForPrizeScreen();
			break;
			case ScreensManager.ScreenIndex.OPTIONS_SCREEN:
				SetupForOptionsScreen();
			break;
		}
		// Coins refresh without animation on every layout change, even for layouts that hide the
		// label, so the value is current when the label shows again.
		UpdateCoins();
	}

	/// <summary>
	/// Shows the stored coin total followed by the COIN_ABBREVIATION string. Passing true also
	/// fires the "Animate" trigger, which needs an Animator on the label.
	/// </summary>
	public void UpdateCoins(bool animate = false)
	{
		coinsLabel.text = PlayerStatus.GetCoins().ToString() + StringTable.GetText("COIN_ABBREVIATION");
		if(animate)
		{
			coinsLabel.GetComponent<Animator>().SetTrigger("Animate");
		}
	}

	/// <summary>
	/// Shows the given number rather than the stored total and never animates, so the label can
	/// differ from PlayerStatus until the other overload runs.
	/// </summary>
	public void UpdateCoins(int coins)
	{
		coinsLabel.text = coins.ToString() + StringTable.GetText("COIN_ABBREVIATION");
	}

	public void UpdateHiScore()
	{
		UpdateHiScore(PlayerStatus.GetHiScore());
	}

	public void UpdateHiScore(int score)
	{
		highestScoreLabel.text = score.ToString();
	}

	/// <summary>
	/// The label must already hold a plain integer, because its text is parsed for the comparison.
	/// Example with a stored high score of 100: label "99" and score 101 animates and turns the
	/// label hiScoreColor, while score 100 keeps normalScoreColor.
	/// </summary>
	public void UpdateScore(int score)
	{
		//Only use animator if it is different and not 0
		if((score != int.Parse(scoreLabel.text)) && (score != 0))
		{
			scoreLabel.GetComponent<Animator>().SetTrigger("Animate");
		}
			
		scoreLabel.text = score.ToString();
		if(score > PlayerStatus.GetHiScore())
		{
			scoreLabel.color = hiScoreColor;
		}
		else
		{
			scoreLabel.color = normalScoreColor;
		}
	}

	private void SetupForMainMenu()
	{
		titleScreenButtonsGroup.SetActive(true);
		menuButtonsGroup.SetActive(false);
		inventoryButton.SetActive(true);
		configButton.SetActive(true);
		shareButton.SetActive(false);
		playButton.SetActive(false);
		rankingButton.SetActive(true);
		scoreLabel.gameObject.SetActive(false);
		highestScoreLabelGroup.SetActive(false);
		highestScoreLabel.gameObject.SetActive(false);
		coinsLabel.gameObject.SetActive(true);
		gameTitleLabel.SetActive(true);
		gameTitleBGLabel.SetActive(true);
		musicByLabel.SetActive(true);
		tutorialManager.gameObject.SetActive(false);
		leftButton.SetActive(false);
		leftButtonFeedback.SetActive(false);
		rightButton.SetActive(false);
		rightButtonFeedback.SetActive(false);
	}

	/// <summary>
	/// The between-runs layout is the only one that shows the share and play buttons, and the only
	/// one that shows the score and high score together.
	/// </summary>
	private void SetupForIntergames()
	{
		titleScreenButtonsGroup.SetActive(false);
		menuButtonsGroup.SetActive(true);
		inventoryButton.SetActive(true);
		configButton.SetActive(true);
		shareButton.SetActive(true);
		playButton.SetActive(true);
		rankingButton.SetActive(true);
		scoreLabel.gameObject.SetActive(true);
		highestScoreLabelGroup.SetActive(true);
		highestScoreLabel.gameObject.SetActive(true);
		coinsLabel.gameObject.SetActive(true);
		gameTitleLabel.SetActive(false);
		gameTitleBGLabel.SetActive(false);
		musicByLabel.SetActive(false);
		tutorialManager.gameObject.SetActive(false);
		leftButton.SetActive(false);
		leftButtonFeedback.SetActive(false);
		rightButton.SetActive(false);
		rightButtonFeedback.SetActive(false);
	}

	/// <summary>
	/// The only layout that shows the tutorial and the input buttons. The menu group stays on, but
	/// the inventory, config, share, play and ranking buttons are all hidden.
	/// </summary>
	private void SetupForGameplay()
	{
		titleScreenButtonsGroup.SetActive(false);
		menuButtonsGroup.SetActive(true);
		inventoryButton.SetActive(false);
		configButton.SetActive(false);
		shareButton.SetActive(false);
		playButton.SetActive(false);
		rankingButton.SetActive(false);
		scoreLabel.gameObject.SetActive(true);
		highestScoreLabelGroup.SetActive(false);
		highestScoreLabel.gameObject.SetActive(false);
		coinsLabel.gameObject.SetActive(true);
		gameTitleLabel.SetActive(false);
		gameTitleBGLabel.SetActive(false);
		musicByLabel.SetActive(false);
		tutorialManager.gameObject.SetActive(true);
		leftButton.SetActive(true);
		leftButtonFeedback.SetActive(false);
		rightButton.SetActive(true);
		rightButtonFeedback.SetActive(false);
	}

	/// <summary>
	/// The inventory, prize and options layouts all keep only the menu group on. The prize layout
	/// also shows the coin label, and the other two hide it.
	/// </summary>
	private void SetupForInventory()
	{
		titleScreenButtonsGroup.SetActive(false);
		menuButtonsGroup.SetActive(true);
		inventoryButton.SetActive(false);
		configButton.SetActive(false);
		shareButton.SetActive(false);
		playButton.SetActive(false);
		rankingButton.SetActive(false);
		scoreLabel.gameObject.SetActive(false);
		highestScoreLabelGroup.SetActive(false);
		highestScoreLabel.gameObject.SetActive(false);
		coinsLabel.gameObject.SetActive(false);
		gameTitleLabel.SetActive(false);
		gameTitleBGLabel.SetActive(false);
		musicByLabel.SetActive(false);
		tutorialManager.gameObject.SetActive(false);
		leftButton.SetActive(false);
		leftButtonFeedback.SetActive(false);
		rightButton.SetActive(false);
		rightButtonFeedback.SetActive(false);
	}

	private void SetupForPrizeScreen()
	{
		titleScreenButtonsGroup.SetActive(false);
		menuButtonsGroup.SetActive(true);
		inventoryButton.SetActive(false);
		configButton.SetActive(false);
		shareButton.SetActive(false);
		playButton.SetActive(false);
		rankingButton.SetActive(false);
		scoreLabel.gameObject.SetActive(false);
		highestScoreLabelGroup.SetActive(false);
		highestScoreLabel.gameObject.SetActive(false);
		coinsLabel.gameObject.SetActive(true);
		gameTitleLabel.SetActive(false);
		gameTitleBGLabel.SetActive(false);
		musicByLabel.SetActive(false);
		tutorialManager.gameObject.SetActive(false);
		leftButton.SetActive(false);
		leftButtonFeedback.SetActive(false);
		rightButton.SetActive(false);
		rightButtonFeedback.SetActive(false);
	}

	/// <summary>
	/// OnClickOptions applies this layout while the options popup is open. OnClickBack restores the
	/// current screen's layout when that popup closes.
	/// </summary>
	private void SetupForOptionsScreen()
	{
		titleScreenButtonsGroup.SetActive(false);
		menuButtonsGroup.SetActive(true);
		inventoryButton.SetActive(false);
		configButton.SetActive(false);
		shareButton.SetActive(false);
		playButton.SetActive(false);
		rankingButton.SetActive(false);
		scoreLabel.gameObject.SetActive(false);
		highestScoreLabelGroup.SetActive(false);
		highestScoreLabel.gameObject.SetActive(false);
		coinsLabel.gameObject.SetActive(false);
		gameTitleLabel.SetActive(false);
		gameTitleBGLabel.SetActive(false);
		musicByLabel.SetActive(false);
		tutorialManager.gameObject.SetActive(false);
		leftButton.SetActive(false);
		leftButtonFeedback.SetActive(false);
		rightButton.SetActive(false);
		rightButtonFeedback.SetActive(false);
	}

	/// <summary>
	/// Also turns off the menu group, which every layout except the title screen keeps on. A later
	/// UpdateHud call brings a layout back.
	/// </summary>
	public void Hide()
	{
		titleScreenButtonsGroup.SetActive(false);
		menuButtonsGroup.SetActive(false);
		inventoryButton.SetActive(false);
		configButton.SetActive(false);
		shareButton.SetActive(false);
		playButton.SetActive(false);
		rankingButton.SetActive(false);
		scoreLabel.gameObject.SetActive(false);
		highestScoreLabelGroup.SetActive(false);
		highestScoreLabel.gameObject.SetActive(false);
		coinsLabel.gameObject.SetActive(false);
		gameTitleLabel.SetActive(false);
		gameTitleBGLabel.SetActive(false);
		musicByLabel.SetActive(false);
		tutorialManager.gameObject.SetActive(false);
		leftButton.SetActive(false);
		leftButtonFeedback.SetActive(false);
		rightButton.SetActive(false);
		rightButtonFeedback.SetActive(false);
	}

	public void OnClickPlay()
	{
		GameManager.Instance.OnClickPlay();
	}

	/// <summary>
	/// UI button events take no return value, so this wrapper drops the handled flag from
	/// OnClickBack.
	/// </summary>
	public void OnClickBackUI()
	{
		OnClickBack();
	}

	public void OnClickPause()
	{
	}

	/// <summary>
	/// Returns true when the press was handled, so that Update can fall back to the popup or
	/// screen. The first matching check wins: a loading popup blocks everything, and the forms
	/// popup closes before the inventory screen is considered. The click sound plays even when the
	/// press is blocked.
	/// </summary>
	public bool OnClickBack()
	{
		AudioController.Play("ButtonClicked");
		//Block the back button while Loading popup
		if(PopupManager.Instance.CurrentPopupId == PopupId.LOADING_POPUP)
			return true;

		//If the current popup is the forms popup, close it
		if((PopupManager.Instance.CurrentPopupId==PopupId.FORMS_POPUP))
		{
			PopupManager.Instance.RemovePopup();
			return true;
		}
		//If the current screen is the inventory, go back to the previous screen
		else if(ScreensManager.Instance.CurrentScreenIndex == ScreensManager.ScreenIndex.INVENTORY_SCREEN)
		{
			ScreensManager.Instance.ChangeScreen(ScreensManager.Instance.PreviousScreenIndex);
			return true;
		}
		else if(PopupManager.Instance.CurrentPopupId == PopupId.PRIZE_POPUP)
		{
			// Restores the between-runs layout before the prize popup closes. The cast below needs
			// the current screen to be an IntergameScreen, and otherwise throws
			// InvalidCastException.
			UpdateHud(ScreensManager.ScreenIndex.INTER_GAME_SCREEN);
			((IntergameScreen) ScreensManager.Instance.CurrentScreen).HideGetCarBanner();
			// Both branches remove the prize popup, and only a received new item lets the rate-me
			// popup follow. The new-item flag is not cleared here.
			if(PlayerStatus.GotNewItem())
			{
				PopupManager.Instance.RemovePopup();
				if(PlayerStatus.ShouldShowRateMePopup())
				{
					PopupManager.Instance.ShowPopup(PopupId.RATE_ME_POPUP);
				}
			}
			else
			{
				PopupManager.Instance.RemovePopup();
			}
			return true;
		}
		else if(PopupManager.Instance.CurrentPopupId == PopupId.OPTIONS_POPUP)
		{
			// Re-applies the layout of the screen underneath, which undoes the options layout that
			// OnClickOptions set.
			UpdateHud(ScreensManager.Instance.CurrentScreenIndex);
			PopupManager.Instance.RemovePopup();
			return true;
		}
		else if(PopupManager.Instance.CurrentPopupId == PopupId.LANGUAGE_POPUP)
		{
			PopupManager.Instance.RemovePopup();
			PopupManager.Instance.ShowPopup(PopupId.OPTIONS_POPUP);
			return true;
		}

		//If none of the conditions were met, return false
		return false;
	}

	//PopUps buttons callback methods
	public void OnClickOptions()
	{
		AudioController.Play("ButtonClicked");
		// Only the popup and the HUD layout change; the current screen index stays the same, which
		// lets OnClickBack restore its layout.
		PopupManager.Instance.ShowPopup(PopupId.OPTIONS_POPUP);
		UpdateHud(ScreensManager.ScreenIndex.OPTIONS_SCREEN);
	}
		
	public void OnClickInventory()
	{
		AudioController.Play("ButtonClicked");
		ScreensManager.Instance.ChangeScreen(ScreensManager.ScreenIndex.INVENTORY_SCREEN);
	}

	public void OnClickShare()
	{
		AudioController.Play("ButtonClicked");
		// Each press copies the image from Resources into a PNG file in persistent storage and
		// replaces any earlier file, so that the share call has a file path to use.
		string path = Application.persistentDataPath+"/DefaultScoreShareImage.png";
		Texture2D image = Resources.Load<Texture2D>("Images/DefaultScoreShareImage");
		byte[] pngShot = image.EncodeToPNG();
		File.WriteAllBytes(path , pngShot);

		// "{0}" in the SHARE_SCORE_TEXT string becomes the current distance, so a distance of 250
		// turns "Ran {0}" into "Ran 250". The two link strings then follow, each on its own line.
		string shareText = StringTable.GetText("SHARE_SCORE_TEXT").Replace("{0}",GameManager.Instance.CurrentDistance.ToString());

		shareText = shareText + "\n" + StringTable.GetText("SHARE_ANDROID_LINK");
		shareText = shareText + "\n" + StringTable.GetText("SHARE_IOS_LINK");

		AndroidShare.ShareImage(StringTable.GetText("SHARE_TO"), shareText, path);
		UnityAnalyticsIntegration.Instance.SharedScore();
	}

	public void OnClickRanking()
	{
		AudioController.Play("ButtonClicked");
		SocialPlatformManager.Instance.ShowLeaderboards();
	}

	public void EnableLeftButtonFeedback(bool enable)
	{
		leftButtonFeedback.SetActive(enable);
	}

	public void EnableRightButtonFeedback(bool enable)
	{
		rightButtonFeedback.SetActive(enable);
	}

	//Back input
	void Update()
	{
		// Because && short-circuits, OnClickBack runs on every Escape press, and the fallback
		// below runs only when it returns false. An open popup takes priority over the screen.
		if(Input.GetKeyDown(KeyCode.Escape) && !OnClickBack())
		{
			if(PopupManager.Instance.CurrentPopup != null)
			{
				PopupManager.Instance.CurrentPopup.OnClickBackButton();
			}
			else
			{
				ScreensManager.Instance.CurrentScreen.OnClickBackButton();
			}
		}
	}
}
