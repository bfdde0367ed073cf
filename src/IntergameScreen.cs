/*
 * Sets up the between-runs screen. On entry it chooses which of three banners to show from the
 * coin total, an ad timer and a prize timer, sets the HUD layout and may open the rate-me popup.
 * Each timer keeps a stored last time and an index into a list of waits in minutes. Claiming moves
 * the index on, so each wait uses the next entry. Banner buttons open popups or an ad, and their
 * callbacks update PlayerStatus, the banners and the HUD coin label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class IntergameScreen : BaseScreen
{
	[SerializeField] private GameObject getCoinsBanner;
	[SerializeField] private GameObject getPrizeBanner;
	[SerializeField] private GameObject getItemBanner;
	[SerializeField] private GameObject coinsAvailableGroup;
	[SerializeField] private GameObject coinsNotAvailableGroup;
	[SerializeField] private Text coinsGivenLabel;
	[SerializeField] private GameObject prizeAvailableGroup;
	[SerializeField] private GameObject prizeNotAvailableGroup;
	[SerializeField] private Text timeToGivePrizeLabel;
	[SerializeField] private List<int> minutesToGiveCoin;
	[SerializeField] private TwoStatesButtonAnimator watchTrailerButton;

	private void Awake()
	{
		// Publishes the inspector list through a static property for code that holds no reference
		// to this screen. The property stays unset until Awake has run.
		MinutesToGiveCoinStatic = minutesToGiveCoin;
	}

	public static List<int> MinutesToGiveCoinStatic { get; private set; }

	/// <summary>
	/// Banners are set before the HUD and popups so the screen is complete when the rate-me check
	/// runs. The replay check runs only when rate-me was not shown.
	/// </summary>
	public override void Enter(GameObject callbackTarget, string callback)
	{
		gameObject.SetActive(true);
		StringTable.ReplaceTextsInChildren(this.gameObject);
		ShowGetCoinsBanner();
		ShowGetItemBanner();
		ShowGetPrizeBanner(callbackTarget,callback);
		HudManager.Instance.UpdateHud(ScreensManager.ScreenIndex.INTER_GAME_SCREEN);
		if(!CheckIfShouldShowRateMePopup())
		{
			CheckIfShouldShowWatchReplayPopup();
		}
		callbackTarget.SendMessage(callback);
	}
		
	//Limiting the callback calls for when the player has gotten a new prize and making sure we only say it once if he keeps returning many times to this screen without playing
	private bool CheckIfShouldShowRateMePopup()
	{
		// Returns true only when the popup actually opened, which lets Enter skip the replay
		// check.
		if(PlayerStatus.GotNewItem())
		{
			PlayerStatus.SetGotNewItem(false);
			if(PlayerStatus.ShouldShowRateMePopup())
			{
				PopupManager.Instance.ShowPopup(PopupId.RATE_ME_POPUP);
				return true;
			}
		}
		return false;
	}

	public override void Exit(GameObject callbackTarget, string callback)
	{
		gameObject.SetActive(false);
		callbackTarget.SendMessage(callback);
	}

	public override void OnEnter()
	{
	}

	public override void OnExit()
	{
	}

	public override void EnableInput()
	{
	}

	public override void DisableInput()
	{
	}

	public void CheckIfShouldShowWatchReplayPopup()
	{
	}


	/// <summary>
	/// When no trailer is available, the whole banner is hidden. The not-available group shows only
	/// after OnAdsResult gets a finished ad.
	/// </summary>
	public void ShowGetCoinsBanner(GameObject callbackTarget = null, string callback = "")
	{
		if(IsTrailerAvailable())
		{
			coinsAvailableGroup.SetActive(true);
			coinsNotAvailableGroup.SetActive(false);
			ShowBanner(getCoinsBanner, callbackTarget, callback);
			watchTrailerButton.AnimateButtonBlink();
		}
		else
		{
			HideBanner(getCoinsBanner);
		}

	}

	/// <summary>
	/// The prize banner is always shown; only the group inside it changes.
	/// </summary>
	public void ShowGetPrizeBanner(GameObject callbackTarget = null, string callback = "")
	{
		bool isPrizeAvailable = IsPrizeAvailable();
		prizeAvailableGroup.SetActive(isPrizeAvailable);
		prizeNotAvailableGroup.SetActive(!isPrizeAvailable);

		if(!isPrizeAvailable)
		{
			DateTime lastPrizeTime = DateTime.Parse(PlayerStatus.GetLastPrizeTime());
			// Remaining wait is the current interval minus the time elapsed since the last prize
			// time. Example: a 30-minute wait with 10:20 elapsed leaves 19:40, and Minutes 19 plus
			// one gives "0:20". If 59:30 is left, the count reaches 60 and rolls over to "1:00".
			// Hours come from TotalHours, truncated.
			TimeSpan time = new TimeSpan(0,minutesToGiveCoin[PlayerStatus.GetLastPrizeTimeIndex()],0).Subtract(DateTime.Now.Subtract(lastPrizeTime));
			int minutes = time.Minutes+1;
			int hours = (int)time.TotalHours;
			if(minutes == 60)
			{
				minutes = 0;
				hours++;
			}
			timeToGivePrizeLabel.text = hours + ":" + minutes.ToString("00");
		}

		ShowBanner(getPrizeBanner, callbackTarget,callback);
	}

	public void ShowGetItemBanner(GameObject callbackTarget = null, string callback = "")
	{
		if(IsNewItemAffordable())
		{
			ShowBanner(getItemBanner, callbackTarget,callback);
		}
		else
		{
			HideBanner(getItemBanner);
		}
	}


	/// <summary>
	/// The callback is sent only when both a target and a non-empty method name are given, so calls
	/// that use the defaults just toggle the banner.
	/// </summary>
	private void ShowBanner(GameObject banner, GameObject callbackTarget = null, string callback = "")
	{
		banner.SetActive(true);
		if(callbackTarget != null && !String.IsNullOrEmpty(callback))
		{
			callbackTarget.SendMessage(callback);
		}
	}

	private void HideBanner(GameObject banner,GameObject callbackTarget = null, string callback = "")
	{
		banner.SetActive(false);
		if(callbackTarget != null && !String.IsNullOrEmpty(callback))
		{
			callbackTarget.SendMessage(callback);
		}
	}

	/// <summary>
	/// OnClickGetPrizeButton hands this method's name to the gift popup as a string, so renaming it
	/// means changing that string too. The prize and item banners are redrawn once the new times
	/// are saved.
	/// </summary>
	private void HideGiftBanner()
	{
		PlayerStatus.SaveLastPrizeTimeIndex(PlayerStatus.GetLastPrizeTimeIndex()+1);
		// The index has already been advanced, so the next wait uses the following entry of
		// minutesToGiveCoin.
		PlayerStatus.SaveNextPrizeTime(DateTime.Now.AddMinutes(minutesToGiveCoin[PlayerStatus.GetLastPrizeTimeIndex()]).ToString("MM/dd/yyyy hh:mm:ss.fff tt"));
		PlayerStatus.SaveClaimedPrizeTime();
		ShowGetPrizeBanner();
		ShowGetItemBanner();
	}

	/// <summary>
	/// Only hides the item banner when coins are below the threshold; it never shows it.
	/// </summary>
	public void HideGetCarBanner()
	{
		if(!IsNewItemAffordable())
		{
			HideBanner(getItemBanner);
		}
	}

	private bool IsPrizeAvailable()
	{
		//Get prize available
		if(PlayerStatus.GetLastPrizeTime() == "0")
		{
			// A stored "0" starts the first wait. Now is saved as the claim time, the next prize
			// time uses the first entry, and no prize is offered on this call.
			PlayerStatus.SaveClaimedPrizeTime();
			PlayerStatus.SaveNextPrizeTime(DateTime.Now.AddMinutes(minutesToGiveCoin[0]).ToString("MM/dd/yyyy hh:mm:ss.fff tt"));
			return false;
		}

		DateTime lastPrizeTime = DateTime.Parse(PlayerStatus.GetLastPrizeTime());
		// The saved index picks the current wait. Example: with waits {30, 60} and index 1, a
		// prize needs 60 minutes since the stored last prize time.
		if(DateTime.Now.Subtract(lastPrizeTime).TotalMinutes >= minutesToGiveCoin[PlayerStatus.GetLastPrizeTimeIndex()])
		{
			return true;
		}
		return false;
	}

	private bool IsTrailerAvailable()
	{
		// A stored "0" records now as the last ad time and offers no trailer, so the first
		// interval starts counting from here.
		if(PlayerStatus.GetLastAdsTime() == "0")
		{
			PlayerStatus.SaveLastAdsTime();
			return false;
		}

		DateTime lastAdsTime = DateTime.Parse(PlayerStatus.GetLastAdsTime());
		// While the ad service has no interval list, no trailer is offered.
		if(UnityAdsIntegration.Instance.TimesToShowAds != null)
		{
			// Both the interval has to pass and a video has to be ready.
			if(DateTime.Now.Subtract(lastAdsTime).TotalMinutes >= UnityAdsIntegration.Instance.TimesToShowAds[PlayerStatus.GetLastAdsTimeIndex()] && UnityAdsIntegration.Instance.IsThereVideoAvailable())
			{
				return true;
			}
		}

		return false;
	}

	private bool IsNewItemAffordable()
	{
		// A total of 200 coins is the threshold for showing the item banner; every show and hide
		// of that banner goes through this check.
		return PlayerStatus.GetCoins()>=200;
	}

	//Banner Buttons Callbacks
	public void OnClickGetPrizeButton()
	{
		AudioController.Play("ButtonClicked");
		PopupManager.Instance.ShowGiftPopup(this.gameObject,"HideGiftBanner");
	}

	public void OnClickGetItemButton()
	{
		AudioController.Play("ButtonClicked");
		PopupManager.Instance.ShowPrizePopup();
	}

	public void OnClickGetCoinsButton()
	{
		AudioController.Play("ButtonClicked");
		// The ad timer restarts with the next interval when the button is pressed, whatever the ad
		// result.
		PlayerStatus.SaveLastAdsTime();
		PlayerStatus.SaveLastAdsTimeIndex(PlayerStatus.GetLastAdsTimeIndex()+1);

		UnityAdsIntegration.Instance.ShowAd(OnAdsResult);
	}

	/// <summary>
	/// Coins are not added here. A finished ad switches to the earned group and opens a message
	/// whose OK handler adds 40, so the amount in the texts and the amount in
	/// OnClickOkWatchAdsPopup must match. Skipped and other results hide the coins banner, and only
	/// a skip shows a message and reports to analytics.
	/// </summary>
	private void OnAdsResult(ShowResult result)
	{
		Debug.Log(result.ToString());
		if(result == ShowResult.Finished)
		{
			coinsAvailableGroup.SetActive(false);
			coinsNotAvailableGroup.SetActive(true);
			coinsGivenLabel.text = StringTable.GetText("YOU_EARNED").Replace("{0}",40.ToString());
			PopupManager.Instance.ShowMessagePopup(StringTable.GetText("WATCHED_ADS_TITLE"),StringTable.GetText("WATCHED_ADS_MSG").Replace("{0}",40.ToString()),StringTable.GetText("OK"),OnClickOkWatchAdsPopup);
			ShowGetItemBanner();
			UnityAnalyticsIntegration.Instance.WatchedVideo(true);
			AudioController.Play("GainedMoneyPrize");
		}else if(result == ShowResult.Skipped)
		{
			PopupManager.Instance.ShowMessagePopup(StringTable.GetText("SKIPPED_ADS_TITLE"),StringTable.GetText("SKIPPED_ADS_MSG"),StringTable.GetText("OK"),OnClickOkSkippedAdsPopup);
			HideBanner(getCoinsBanner);
			UnityAnalyticsIntegration.Instance.WatchedVideo(false);
		} else
		{
			HideBanner(getCoinsBanner);
		}
	}

	private void OnClickOkWatchAdsPopup()
	{
		AudioController.Play("ButtonClicked");
		PlayerStatus.IncreaseCoins(40);
		HudManager.Instance.UpdateCoins(true);
		PopupManager.Instance.RemovePopup();
		ShowGetItemBanner();
	}

	private void OnClickOkSkippedAdsPopup()
	{
		AudioController.Play("ButtonClicked");
		PopupManager.Instance.RemovePopup();
	}

	/// <summary>
	/// Replaces the screen's texts again after the base handler runs, so the banners pick up the
	/// new language.
	/// </summary>
	public override void OnChangeLanguage()
	{
		base.OnChangeLanguage();
		StringTable.ReplaceTextsInChildren(this.gameObject);
	}
}
