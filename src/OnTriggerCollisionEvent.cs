/*
 * Passes 3D trigger enter, stay and exit events on to callbackTarget through SendMessage with the
 * other Collider, calling the method named in each field; an empty name skips that event.
 */
using UnityEngine;

public class OnTriggerCollisionEvent : MonoBehaviour {

    [SerializeField]
    GameObject callbackTarget;

    [SerializeField]
    string onEnterCallback;
    [SerializeField]
    string onStayCallback;
    [SerializeField]
    string onExitCallback;

    public void OnTriggerEnter( Collider collider ) {
		if ( !string.IsNullOrEmpty( onEnterCallback ) ) {
			callbackTarget.SendMessage(onEnterCallback, collider);
		}
	}

    public void OnTriggerStay( Collider collider ) {
		if ( !string.IsNullOrEmpty( onStayCallback ) ) {
			callbackTarget.SendMessage(onStayCallback, collider);
		}
	}

    public void OnTriggerExit( Collider collider ) {
		if ( !string.IsNullOrEmpty( onExitCallback ) ) {
			callbackTarget.SendMessage(onExitCallback, collider);
		}
	}
}
