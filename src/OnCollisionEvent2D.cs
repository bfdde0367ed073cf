/*
 * Relays 2D collision enter, stay and exit events to callbackTarget through SendMessage, naming
 * the receiving method by the matching field and passing the Collision2D; leaving a name empty
 * skips that event.
 */
using UnityEngine;

public class OnCollisionEvent2D : MonoBehaviour {

    [SerializeField]
    GameObject callbackTarget;

    [SerializeField]
    string onEnterCallback;
    [SerializeField]
    string onStayCallback;
    [SerializeField]
    string onExitCallback;

    public void OnCollisionEnter2D( Collision2D collision ) {
		if ( !string.IsNullOrEmpty( onEnterCallback ) ) {
            callbackTarget.SendMessage( onEnterCallback, collision );
		}
	}

    public void OnCollisionStay2D(Collision2D collision) {
		if ( !string.IsNullOrEmpty( onStayCallback ) ) {
            callbackTarget.SendMessage( onStayCallback, collision );
		}
	}

    public void OnCollisionExit2D(Collision2D collision) {
		if ( !string.IsNullOrEmpty( onExitCallback ) ) {
            callbackTarget.SendMessage( onExitCallback, collision );
		}
	}
}
