using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A title, a message and one or two buttons. Each button runs its callback, which removes the
/// popup itself. Texts that are string table keys are shown translated.
/// </summary>
public class MessagePopup : BasePopup
{
	[SerializeField] private Text titleLabel;
	[SerializeField] private Text messageLabel;
	[SerializeField] private Text buttonOneLabel;
	[SerializeField] private Text buttonTwoLabel;
	[SerializeField] private GameObject buttonOne;
	[SerializeField] private GameObject buttonTwo;

	private Action buttonOneCallback;
	private Action buttonTwoCallback;

	public void Setup(string title, string message, string buttonOneText, Action buttonOneCallback, string buttonTwoText, Action buttonTwoCallback)
	{
		titleLabel.text = StringTable.GetText(title);
		messageLabel.text = StringTable.GetText(message);
		buttonOneLabel.text = StringTable.GetText(buttonOneText);
		this.buttonOneCallback = buttonOneCallback;
		this.buttonTwoCallback = buttonTwoCallback;
		// Without a second callback the popup has one button.
		buttonTwo.SetActive(buttonTwoCallback != null);
		if(buttonTwoCallback != null)
		{
			buttonTwoLabel.text = StringTable.GetText(buttonTwoText);
		}
	}

	public void OnClickButtonOne()
	{
		if(buttonOneCallback != null)
		{
			buttonOneCallback();
		}
	}

	public void OnClickButtonTwo()
	{
		if(buttonTwoCallback != null)
		{
			buttonTwoCallback();
		}
	}
}
