using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts down while the game is frozen, on unscaled time, then closes and lets time run again.
/// </summary>
public class CountingPopup : BasePopup
{
	[SerializeField] private Text countLabel;
	[SerializeField] private int secondsToCount = 3;

	private float timeLeft;

	public override void Show()
	{
		timeLeft = secondsToCount;
		countLabel.text = secondsToCount.ToString();
		base.Show();
	}

	private void Update()
	{
		// Counts only while on top: a popup shown over it, such as pause, holds the count.
		if(timeLeft <= 0 || PopupManager.Instance.CurrentPopup != this)
		{
			return;
		}

		timeLeft -= Time.unscaledDeltaTime;
		// Whole seconds left, so a count of 3 shows 3, 2 and 1.
		countLabel.text = Mathf.CeilToInt(timeLeft).ToString();

		if(timeLeft <= 0)
		{
			PopupManager.Instance.RemovePopup();
			Time.timeScale = 1;
		}
	}
}
