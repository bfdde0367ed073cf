using System.Collections.Generic;
using UnityEngine;

public class RateMePopup : BasePopup
{
    [SerializeField]
    private List<GameObject> enabledStars;

    [SerializeField]
    private List<GameObject> disabledStars;

    [SerializeField]
	private int minNumberOfStarsToRate = 3;

    [SerializeField]
    private int initialNumberOfSelectedStars = 3;

    [SerializeField]
    private int numberOfTimesBeforeShowNeverButton = 3;

    [SerializeField]
    private string iosRateMeUrl = "itms-apps://itunes.apple.com/app/idYOUR_APP_STORE_ID";

    [SerializeField]
    private string oldIosRateMeUrl = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Selvador+Studio&id=YOUR_APP_STORE_ID";

    [SerializeField]
    private string androidRateMeUrl = "market://details?id=YOUR_ANDROID_PACKAGE_ID";

    [SerializeField]
    private GameObject neverGroup;

    [SerializeField]
    private GameObject yesNoGroup;

    private int currentNumberOfStars;

    public override void Show()
    {
        StringTable.ReplaceTextsInChildren(gameObject);

        base.Show();
        EnableNeverButton();

        MarkStars(initialNumberOfSelectedStars);
    }

    private void EnableNeverButton() 
    {
        int displayedTimes = PlayerStatus.RateMePopupDisplayedTimes();

        if (displayedTimes < numberOfTimesBeforeShowNeverButton)
        {
            neverGroup.SetActive(false);
            yesNoGroup.SetActive(true);
        }
        else
        {
            neverGroup.SetActive(true);
            yesNoGroup.SetActive(false);
        }
    }

    public void OnClickNo()
    {
        Singleton<PopupManager>.Instance.RemovePopup ();
        AudioController.Play("ButtonClicked");
    }

	public void OnClickYes()
	{
        AudioController.Play("ButtonClicked");
        PlayerStatus.SetIfShouldShowRateMePopup(false);
        if(currentNumberOfStars >= minNumberOfStarsToRate) 
        {
            #if UNITY_ANDROID
            Application.OpenURL(androidRateMeUrl);
            #elif UNITY_IOS
            if (UnityEngine.iOS.Device.systemVersion.CompareTo("10.3") >= 0)
            {
                Application.OpenURL(iosRateMeUrl);
            }
            else
            {
                Application.OpenURL(oldIosRateMeUrl);
            }
            #endif
        }
        Singleton<PopupManager>.Instance.RemovePopup ();
	}

    public void OnClickNever() 
    {
        AudioController.Play("ButtonClicked");
        PlayerStatus.SetIfShouldShowRateMePopup(false);
        Singleton<PopupManager>.Instance.RemovePopup();
    }

    protected override void OnCompleteShow()
    {
        base.OnCompleteShow();
        PlayerStatus.IncreaseNumberOfRateMePopupShownTimes();
    }

    public void MarkStars(int numberOfStars)
    {
        currentNumberOfStars = numberOfStars;

        for (int i = 0; i < enabledStars.Count; i++)
        {
            disabledStars[i].SetActive(i >= numberOfStars);

            enabledStars[i].SetActive(i < numberOfStars);
        }
    }
}
