using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows popups by id over one another and removes them from the top down.
/// </summary>
public class PopupManager : Singleton<PopupManager>
{
	[SerializeField] private List<BasePopup> popups;

	// The top of the stack is the last entry.
	private List<BasePopup> shownPopups = new List<BasePopup>();

	public BasePopup CurrentPopup
	{
		get { return shownPopups.Count > 0 ? shownPopups[shownPopups.Count - 1] : null; }
	}

	public PopupId CurrentPopupId
	{
		get { return shownPopups.Count > 0 ? CurrentPopup.Id : PopupId.NO_POPUP; }
	}

	/// <summary>
	/// A popup already shown below others comes back to the top rather than being stacked twice.
	/// </summary>
	public BasePopup ShowPopup(PopupId popupId)
	{
		foreach(BasePopup popup in popups)
		{
			if(popup.Id == popupId)
			{
				shownPopups.Remove(popup);
				shownPopups.Add(popup);
				popup.Show();
				return popup;
			}
		}
		return null;
	}

	public void RemovePopup()
	{
		if(shownPopups.Count > 0)
		{
			BasePopup popup = CurrentPopup;
			shownPopups.RemoveAt(shownPopups.Count - 1);
			popup.Hide();
		}
	}

	public void ShowMessagePopup(string title, string message, string buttonOneText, Action buttonOneCallback, string buttonTwoText = null, Action buttonTwoCallback = null)
	{
		((MessagePopup)ShowPopup(PopupId.MESSAGE_POPUP)).Setup(title, message, buttonOneText, buttonOneCallback, buttonTwoText, buttonTwoCallback);
	}

	/// <summary>
	/// The gift popup sends callback to target once the gift is taken.
	/// </summary>
	public void ShowGiftPopup(GameObject target, string callback)
	{
		((GiftPopup)ShowPopup(PopupId.GIFT_POPUP)).Setup(target, callback);
	}

	public void ShowCountingPopup()
	{
		ShowPopup(PopupId.COUNTING_POPUP);
	}

	public void ShowLanguagesPopup()
	{
		ShowPopup(PopupId.LANGUAGE_POPUP);
	}

	public void ShowLoadingPopup()
	{
		ShowPopup(PopupId.LOADING_POPUP);
	}

	public void ShowPausePopup()
	{
		ShowPopup(PopupId.PAUSE_POPUP);
	}

	public void ShowRateMePopup()
	{
		ShowPopup(PopupId.RATE_ME_POPUP);
	}

	public void ShowPrizePopup()
	{
		ShowPopup(PopupId.PRIZE_POPUP);
	}
}
