using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows popups by id over one another and removes them from the top down.
/// </summary>
public class PopupManager : Singleton<PopupManager>
{
	[SerializeField] private List<BasePopup> popups;

	private Stack<BasePopup> shownPopups = new Stack<BasePopup>();

	public BasePopup CurrentPopup
	{
		get { return shownPopups.Count > 0 ? shownPopups.Peek() : null; }
	}

	public PopupId CurrentPopupId
	{
		get { return shownPopups.Count > 0 ? shownPopups.Peek().Id : PopupId.NO_POPUP; }
	}

	public BasePopup ShowPopup(PopupId popupId)
	{
		BasePopup popup = popups.Find(p => p.Id == popupId);
		shownPopups.Push(popup);
		popup.Show();
		return popup;
	}

	public void RemovePopup()
	{
		if(shownPopups.Count > 0)
		{
			shownPopups.Pop().Hide();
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
