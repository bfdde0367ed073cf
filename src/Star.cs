/*
 * Reports a mouse press on this object by sending its configured method name and index to the
 * target.
 */
using UnityEngine;

public class Star : MonoBehaviour
{
    [SerializeField]
    private GameObject callbackTarget;

    [SerializeField]
    private string callback;

    [SerializeField]
    private int index;

    private void OnMouseDown()
    {
        if (callbackTarget != null)
        {
            callbackTarget.SendMessage(callback, index);
        }
    }
}
