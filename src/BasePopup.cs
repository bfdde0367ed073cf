using UnityEngine;

/// <summary>
/// A popup that PopupManager shows and hides by its id. There is no show animation, so
/// OnCompleteShow runs with the invokes of the frame it was shown in.
/// </summary>
public class BasePopup : MonoBehaviour
{
	[SerializeField] private PopupId popupId;

	public PopupId Id { get { return popupId; } }

	public virtual void Show()
	{
		gameObject.SetActive(true);
		Invoke("OnCompleteShow", 0);
	}

	public virtual void Hide()
	{
		CancelInvoke("OnCompleteShow");
		gameObject.SetActive(false);
	}

	protected virtual void OnCompleteShow()
	{
	}

	public virtual void OnClickBackButton()
	{
	}
}
