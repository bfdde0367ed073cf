using System;
using UnityEngine;

/// <summary>
/// The prize draw machine: a draw lasts sortAnimationTime, then calls back.
/// </summary>
public class PrizeMachine : MonoBehaviour
{
	[SerializeField] private float sortAnimationTime = 2f;

	private Action onComplete;

	/// <summary>
	/// Cancels a running draw and goes back to idle.
	/// </summary>
	public void Reset()
	{
		CancelInvoke("OnCompleteSortAnimation");
		onComplete = null;
	}

	/// <summary>
	/// The draw animation stops when its object is deactivated, as when the popup is closed.
	/// </summary>
	private void OnDisable()
	{
		Reset();
	}

	public void PlaySortAnimation(Action onComplete)
	{
		this.onComplete = onComplete;
		Invoke("OnCompleteSortAnimation", sortAnimationTime);
	}

	private void OnCompleteSortAnimation()
	{
		Action callback = onComplete;
		onComplete = null;
		if(callback != null)
		{
			callback();
		}
	}
}
