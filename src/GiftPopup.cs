using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Grants the gift's coins on OK, then sends the callback message it was given to its target.
/// </summary>
public class GiftPopup : BasePopup
{
	[SerializeField] private int giftCoins = 50;
	[SerializeField] private Text giftLabel;

	private GameObject callbackTarget;
	private string callback;

	public void Setup(GameObject callbackTarget, string callback)
	{
		this.callbackTarget = callbackTarget;
		this.callback = callback;
	}

	public override void Show()
	{
		base.Show();
		StringTable.ReplaceTextsInChildren(gameObject);
		giftLabel.text = StringTable.GetText("GIFT_MSG").Replace("{0}", giftCoins.ToString());
	}

	public void OnClickOk()
	{
		AudioController.Play("ButtonClicked");
		PlayerStatus.IncreaseCoins(giftCoins);
		HudManager.Instance.UpdateCoins(true);
		PopupManager.Instance.RemovePopup();
		callbackTarget.SendMessage(callback);
	}
}
