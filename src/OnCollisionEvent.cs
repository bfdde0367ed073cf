/*
 * Forwards this object's 3D collision enter, stay and exit events to callbackTarget by
 * SendMessage, calling the method named in the matching field with the Collision; an empty name
 * turns that event off.
 */
using UnityEngine;

public class OnCollisionEvent : MonoBehaviour {

    [SerializeField]
    GameObject callbackTarget;

    [SerializeField]
    string onEnterCallback;
    [SerializeField]
    string onStayCallback;
    [SerializeField]
    string onExitCallback;

	public void OnCollisionEnter( Collision collision ) {
		if ( !string.IsNullOrEmpty( onEnterCallback ) ) {
            callbackTarget.SendMessage( onEnterCallback, collision );
		}
	}

	public void OnCollisionStay( Collision collision ) {
		if ( !string.IsNullOrEmpty( onStayCallback ) ) {
            callbackTarget.SendMessage( onStayCallback, collision );
		}
	}

	public void OnCollisionExit( Collision collision ) {
		if ( !string.IsNullOrEmpty( onExitCallback ) ) {
            callbackTarget.SendMessage( onExitCallback, collision );
		}
	}
}
