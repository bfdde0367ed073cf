/*
 * Hides the given object when the component starts, then reactivates it after the configured
 * number of seconds through a delayed Invoke.
 */
using UnityEngine;

public class BecomeVisibleInTime : MonoBehaviour 
{
	#region SerializeField members
	
	[SerializeField]private float timeToBecomeVisible;
	[SerializeField]private GameObject objectToBecomeVisible;
	 
	#endregion
	
	private void Start()
	{
		objectToBecomeVisible.SetActive(false);
		Invoke("TurnObjectVisible", timeToBecomeVisible);
	}
	
	private void TurnObjectVisible()
	{
		objectToBecomeVisible.SetActive(true);
	}
}
