/*
 * Activates Google Play Games as the Social platform on Awake and signs the local user in on
 * Start. It also wraps leaderboard display, score reporting and achievement progress. Showing
 * leaderboards while signed out shows a loading popup and retries sign-in, then opens the
 * leaderboard or an error popup.
 */
using UnityEngine;

using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class SocialPlatformManager : Singleton<SocialPlatformManager>
{
	private string scoreBoard = "LEADERBOARD_ID_PLACEHOLDER";
	
	private void Awake()
	{
		PlayGamesPlatform.Activate();
	}
	
	private void Start()
	{
		Authenticate();
	}
	
	public void Authenticate()
	{
		Social.localUser.Authenticate(OnAuthenticate);
	}
	
	private void OnAuthenticate(bool success)
	{
	}
	
	/// <summary>
	/// Dismisses the connection error popup and plays the click sound.
	/// </summary>
	public void OnClickOkConnectionError()
	{
		PopupManager.Instance.RemovePopup();
		AudioController.Play("ButtonClicked");
	}
	
	private void ProcessLoadScores(IScore[] scores)
	{
		Debug.Log("Scores loaded");
	}
	
	private void OnLoadAchievements(IAchievement[] achievements)
	{
		Debug.Log("Achievements loaded");
	}
	
	public void ShowLeaderboards()
	{
		if(Social.localUser.authenticated)
		{
			Social.ShowLeaderboardUI();
		}
		else
		{
			PopupManager.Instance.ShowLoadingPopup();
			// The callback removes the loading popup whatever the result.
			Social.localUser.Authenticate(AuthenticateAndShowLeaderboard);
		}
	}
	
	public void AuthenticateAndShowLeaderboard(bool success)
	{
		PopupManager.Instance.RemovePopup();
		
		Debug.Log("AuthenticateAndShowLeaderboard: " + success);
		
		// Checks the user's authenticated state rather than the success flag passed in.
		if(Social.localUser.authenticated)
		{
			Social.ShowLeaderboardUI();
		}
		else
		{
			Debug.Log("Failed to authenticate and show score");
			PopupManager.Instance.ShowMessagePopup("GC_CONNECTION_FAILED_TITLE", 
										"GC_CONNECTION_FAILED_MESSAGE", 
										"OK",
										OnClickOkConnectionError);
		}
	}
	
	public void UpdateScore(int score)
	{
		// Reports to the single leaderboard held in scoreBoard; the result callback does nothing.
		Social.ReportScore(score, scoreBoard, OnUpdateScore);
	}
	
	private void OnUpdateScore(bool success)
	{
		
	}
	
	public void ReportProgress(string achievementID, float progress, System.Action<bool> onResult)
	{
		Social.ReportProgress(achievementID, progress, onResult);
	}
}
