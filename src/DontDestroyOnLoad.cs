/*
 * Keeps the GameObject holding this component alive across scene loads.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {

    public void Awake()
    {
        DontDestroyOnLoad( this.gameObject );
    }
}
