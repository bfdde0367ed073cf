using UnityEngine;

public class GameplayScreen : BaseScreen
{
    public override void Enter(GameObject callbackTarget, string callback)
    {
        StringTable.ReplaceTextsInChildren(gameObject);

        Debug.Log("GameplayScreen:Enter");

        gameObject.SetActive(true);
        Singleton<HudManager>.Instance.UpdateHud(ScreensManager.ScreenIndex.GAMEPLAY_SCREEN);

        // The callback is sent only after the screen is active and the HUD has been updated.
        callbackTarget.SendMessage(callback);
    }

    public override void Exit(GameObject callbackTarget, string callback)
    {
        gameObject.SetActive(false);
        callbackTarget.SendMessage(callback);
    }

    public override void OnEnter()
    {
        // The match start is delayed 0.1 seconds instead of running inside OnEnter.
        Invoke("StartMatch", 0.1f);
    }

    public void StartMatch() 
    {
    }

    public override void OnExit()
    {
        // GameOver has already saved this run's best, so the best before it is read.
        int previousHiScore = PlayerStatus.GetLastHiScore();

        // Only a strictly greater distance counts, so matching the record does not set
        // BrokeHiScore.
        if (Singleton<GameManager>.Instance.CurrentDistance > previousHiScore)
        {
            RunStatus.BrokeHiScore = true;
        }

        Singleton<HudManager>.Instance.UpdateHiScore();
    }

    public override void EnableInput()
    {
    }

    public override void DisableInput()
    {
    }

    public void PauseGame()
    {
        AudioController.Play("ButtonClicked");
        Singleton<PopupManager>.Instance.ShowPopup(PopupId.PAUSE_POPUP);
    }

    /// <summary>
    /// Unity calls this with true on pause and false on resume. Only a pause opens the popup.
    /// </summary>
    public void OnApplicationPause(bool paused) 
	{
        if (paused)
        {
            PauseGame();
        }
	}

    public override void OnClickBackButton()
    {
        base.OnClickBackButton();
        PauseGame();
    }
}
