/*
 * A popup that adds no behaviour to BasePopup.
 */
using UnityEngine;

public class LoadingPopup : BasePopup
{
    public LoadingPopup() : base() 
    {
        
    }
}
