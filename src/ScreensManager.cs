using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Changes screens: the old screen exits, and only when its callback message comes back does the
/// new one enter. Callbacks that come when none is awaited are ignored.
/// </summary>
public class ScreensManager : Singleton<ScreensManager>
{
	/// <summary>
	/// Indexes the screens list. PRIZE_SCREEN and OPTIONS_SCREEN are HUD layouts with no screen.
	/// </summary>
	public enum ScreenIndex
	{
		MAIN_MENU_SCREEN,
		GAMEPLAY_SCREEN,
		INTER_GAME_SCREEN,
		INVENTORY_SCREEN,
		PRIZE_SCREEN,
		OPTIONS_SCREEN
	}

	[SerializeField] private List<BaseScreen> screens;

	private ScreenIndex nextScreenIndex;
	private bool waitingExit;
	private bool waitingEnter;

	public BaseScreen CurrentScreen { get; private set; }
	public ScreenIndex CurrentScreenIndex { get; private set; }
	public ScreenIndex PreviousScreenIndex { get; private set; }

	private void Start()
	{
		ChangeScreen(ScreenIndex.MAIN_MENU_SCREEN);
	}

	public void ChangeScreen(ScreenIndex screenIndex)
	{
		nextScreenIndex = screenIndex;
		waitingExit = true;
		waitingEnter = false;
		if(CurrentScreen == null)
		{
			OnScreenExited();
			return;
		}
		CurrentScreen.DisableInput();
		CurrentScreen.OnExit();
		CurrentScreen.Exit(gameObject, "OnScreenExited");
	}

	private void OnScreenExited()
	{
		if(!waitingExit)
		{
			return;
		}
		waitingExit = false;
		PreviousScreenIndex = CurrentScreenIndex;
		CurrentScreenIndex = nextScreenIndex;
		CurrentScreen = (int)nextScreenIndex < screens.Count ? screens[(int)nextScreenIndex] : null;
		if(CurrentScreen != null)
		{
			waitingEnter = true;
			CurrentScreen.Enter(gameObject, "OnScreenEntered");
		}
	}

	private void OnScreenEntered()
	{
		if(!waitingEnter)
		{
			return;
		}
		waitingEnter = false;
		CurrentScreen.OnEnter();
		CurrentScreen.EnableInput();
	}
}
