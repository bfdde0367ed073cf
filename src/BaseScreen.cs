/*
 * Base for screens: virtual hooks for entering, leaving, input and language changes that do
 * nothing unless a derived screen overrides them.
 */
using UnityEngine;

public class BaseScreen : MonoBehaviour
{
	public virtual void Enter(GameObject callbackTarget, string callback)
	{
	}

	public virtual void Exit(GameObject callbackTarget, string callback)
	{
	}

    public virtual void DisableInput()
    {

    }

    public virtual void EnableInput()
    {

    }

    public virtual void OnEnter()
    {

    }

    public virtual void OnExit()
    {

    }

    public virtual void OnClickBack() 
    {
        // Back is handled by the HUD manager, not by the screen itself.
        Singleton<HudManager>.Instance.OnClickBack();
    }

    public virtual void OnChangeLanguage() 
    {
 
    }

    public virtual void OnClickBackButton() 
    {

    }
}
