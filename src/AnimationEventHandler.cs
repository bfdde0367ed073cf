/*
 * Forwards animation events to a target object by calling a named method on it with the event
 * name. Forward and reversed events use separate method names, and nothing is sent while no target
 * is set.
 */
using UnityEngine;

public class AnimationEventHandler : MonoBehaviour
{
	#region SerializeField members
	
	[SerializeField]private GameObject callbackTarget;
	[SerializeField]private string callback;
	[SerializeField]private string callbackReversedAnimations;
	
	#endregion
	
	/// <summary>
	/// Only the forward method name is set here, so the reversed one keeps its serialized value.
	/// </summary>
	public void Setup(GameObject callbackTarget, string callback)
	{
		this.callbackTarget = callbackTarget;
		this.callback = callback;
	}
	
	private void OnAnimationEvent(string eventName)
	{
		if(callbackTarget != null)
		{
			callbackTarget.SendMessage(callback, eventName, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void OnAnimationReversedEvent(string eventName)
	{
		if(callbackTarget != null)
		{
			callbackTarget.SendMessage(callbackReversedAnimations, eventName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
