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
