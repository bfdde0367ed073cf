/*
 * Freezes game time once shown, and on any click or back press closes itself and opens the
 * counting popup.
 */
using UnityEngine;

public class PausePopup : BasePopup
{
    public PausePopup()
        : base()
    {

    }

    public override void Show() 
    {
        base.Show();

        StringTable.ReplaceTextsInChildren(gameObject);
    }

    protected override void OnCompleteShow()
    {
        base.OnCompleteShow();
        // Game time freezes only after the show completes, and nothing in this class sets
        // timeScale back.
        Time.timeScale = 0;
    }

    public void OnClickResume()
    {
        Singleton<PopupManager>.Instance.RemovePopup();
        Singleton<PopupManager>.Instance.ShowPopup(PopupId.COUNTING_POPUP);
    }

    private void RemoveMessagePopup()
    {
        Singleton<PopupManager>.Instance.RemovePopup();
    }

    void Update()
    {
        // A left mouse press anywhere resumes the game, not just a press on a button.
        if (Input.GetMouseButtonDown(0))
        {
            OnClickResume();
        }
    }

    public override void OnClickBackButton()
    {
        base.OnClickBackButton();
        OnClickResume();
    }
}
