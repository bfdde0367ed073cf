/*
 * Test harness for popups and ads. Start shows local notifications, the public methods open each
 * popup type or ad provider, and pressing 0 or Escape removes the current popup.
 */
using UnityEngine;

public class PopupTests : MonoBehaviour
{
	private void Start()
	{
		LocalNotificationsManager.Instance.ShowNotifications();
	}
	
	private void Update()
	{
		if(Input.GetKeyUp(KeyCode.Alpha0) || Input.GetKeyUp(KeyCode.Escape))
		{
			PopupManager.Instance.RemovePopup();
		}
	}
	
	public void ShowMessagePopupOneButton()
	{
		PopupManager.Instance.ShowMessagePopup("Teste", "Mensagem de teste", "ok", OnClickButtonOne);
	}
	
	public void ShowMessagePopupTwoButtons()
	{
		// Both buttons close the popup through the same handler.
		PopupManager.Instance.ShowMessagePopup("Teste2", "Mensagem de teste 2", "ok", OnClickButtonOne, "cancelar", OnClickButtonOne);
	}
	
	public void ShowCountingPopup()
	{
		PopupManager.Instance.ShowCountingPopup();
	}
	
	public void ShowLanguagesPopup()
	{
		PopupManager.Instance.ShowLanguagesPopup();
	}
	
	public void ShowLoadingPopup()
	{
		PopupManager.Instance.ShowLoadingPopup();
	}
	
	public void ShowPausePopup()
	{
		PopupManager.Instance.ShowPausePopup();
	}
	
	public void ShowRateMePopup()
	{
		PopupManager.Instance.ShowRateMePopup();
	}
	
	public void ShowGiftPopup()
	{
		// The gift popup calls back by method name on this object, which resolves to
		// OnClickButtonOne.
		PopupManager.Instance.ShowGiftPopup(gameObject, "OnClickButtonOne");
	}
	
	public void ShowPrizePopup()
	{
		PopupManager.Instance.ShowPrizePopup();
	}
	
	/*
	 * ADS 
	 */
	public void AdColony()
	{
		UnityAdsIntegration.Instance.ShowAdColony();
	}
	
	public void Chartboost()
	{
		UnityAdsIntegration.Instance.ShowChartboost();
	}
	
	public void UnityAds()
	{
		UnityAdsIntegration.Instance.ShowUnityAds();
	}
	
	public void Vungle()
	{
		UnityAdsIntegration.Instance.ShowVungle();
	}
	
	/// <summary>
	/// Shared button handler for every test popup; it removes the current popup.
	/// </summary>
	private void OnClickButtonOne()
	{
		PopupManager.Instance.RemovePopup();
	}
}
