/*
 * Relays 2D trigger enter, stay and exit events to callbackTarget through SendMessage with the
 * Collider2D that touched, using the method named in each field; an empty name skips that event,
 * and the target is exposed read-only.
 */
using UnityEngine;

public class OnTriggerCollision2DEvent : MonoBehaviour {
	
	[SerializeField] GameObject callbackTarget;

	[SerializeField] string onEnterCallback;
	[SerializeField] string onStayCallback;
	[SerializeField] string onExitCallback;

	public GameObject CallbackTarget {
		get { return callbackTarget;}
	}

	public void OnTriggerEnter2D( Collider2D collider ) {
		if ( !string.IsNullOrEmpty( onEnterCallback ) ) {
			callbackTarget.SendMessage(onEnterCallback, collider);
		}
	}
	
	public void OnTriggerStay2D( Collider2D collider ) {
		if ( !string.IsNullOrEmpty( onStayCallback ) ) {
			callbackTarget.SendMessage(onStayCallback, collider);
		}
	}
	
	public void OnTriggerExit2D( Collider2D collider ) {
		if ( !string.IsNullOrEmpty( onExitCallback ) ) {
			callbackTarget.SendMessage(onExitCallback, collider);
		}
	}
}
