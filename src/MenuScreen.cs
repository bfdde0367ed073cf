/*
 * Main menu screen. On Awake it reads saved coins and sound settings, sets the SFX and BGM
 * categories to full or zero volume, and starts background music. Enter calls back before
 * activating and updating the HUD. A click on its collider starts play only when no popup is open.
 */
using UnityEngine;

public class MenuScreen : BaseScreen
{
	int coinsNumber;
    

	public void Awake()
	{
		coinsNumber = PlayerStatus.GetCoins();	
		
		// Each setting acts as an on/off switch, because the volume is either 1 or 0.
		AudioController.SetCategoryVolume("SFX", PlayerStatus.IsSFXEnabled() ? 1 : 0);
		AudioController.SetCategoryVolume("BGM", PlayerStatus.IsBGMEnabled() ? 1 : 0);
		
		AudioController.PlayMusic("BGM");
	}
	
	public override void Enter (GameObject callbackTarget, string callback)
	{
		callbackTarget.SendMessage(callback);
		
		gameObject.SetActive(true);
		
		HudManager.Instance.UpdateHud(ScreensManager.ScreenIndex.MAIN_MENU_SCREEN);
	}
	
	public override void Exit (GameObject callbackTarget, string callback)
	{
		Debug.Log("MenuScreen:Exit");
		
		gameObject.SetActive(false);
		
		callbackTarget.SendMessage(callback);
		
		StringTable.ReplaceTextsInChildren(gameObject);
	}
	
	public override void OnEnter ()
	{}
	
	public override void OnExit ()
	{}
	
	public override void EnableInput ()
	{}
	
	public override void DisableInput ()
	{}
	
	private void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
		}
	}
	
	public void OnMouseUpAsButton()
	{
		if(PopupManager.Instance.CurrentPopup == null)
		{
			HudManager.Instance.OnClickPlay();
		}
	}
}
