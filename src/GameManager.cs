/*
 * Runs one game session. Play picks the pet item (the saved one when none is passed, otherwise it
 * saves the given one), spawns the pet at the start point, points the camera and platform spawner
 * at it, and shows the gameplay screen. FixedUpdate tracks the highest climb as distance, and
 * Update shows it on the HUD and raises difficulty. GameOver saves the high score, reports run
 * stats and destroys the pet.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : Singleton<GameManager> {

    [SerializeField] private PlatformManager platformManager;
    [SerializeField] private CharacterCamera characterCamera;
    [SerializeField] private Transform initialPosition;
    [SerializeField] private float unitsPerDistance;
    [SerializeField] private List<GameObject> itemsPrefabs;
    [SerializeField] private List<GameObject> collectablesPrefabs;
    [SerializeField] private List<float> distancePerDifficulty;

    private GameObject currentPet;

    public ItemId CurrentItemId {
        get; private set;
    }

    public GameObject CurrentCollectablePrefab {
        get {
            return currentCollectablePrefab;
        }
    }
    private GameObject currentCollectablePrefab;

    private float currentDistance;
    private float initialVerticalPosition;

    public int Difficulty { get; private set; }

    public void Play(ItemId itemId = ItemId.INVALID_ITEM_ID) {

        Difficulty = 0;

        CurrentItemId = itemId;
        if (CurrentItemId == ItemId.INVALID_ITEM_ID) {
            CurrentItemId = PlayerStatus.GetCurrentItem();
        } else {
            PlayerStatus.SaveCurrentItem(itemId);
        }

        // itemsPrefabs and collectablesPrefabs are indexed by the ItemId value, so both lists must
        // follow the enum order.
        currentPet = Instantiate(itemsPrefabs[(int)CurrentItemId]);
        currentPet.transform.position = initialPosition.position;
        currentCollectablePrefab = collectablesPrefabs[(int)CurrentItemId];
        // Distance is measured from this starting height.
        initialVerticalPosition = currentPet.transform.position.y;

        currentDistance = 0;

        characterCamera.Setup(currentPet.transform);
        platformManager.Setup(currentPet.transform);

        // Reports the item actually used, the saved one when none was given.
        Singleton<UnityAnalyticsIntegration>.Instance.JumperUsedPerRun(CurrentItemId);
        Singleton<ScreensManager>.Instance.ChangeScreen(ScreensManager.ScreenIndex.GAMEPLAY_SCREEN);
        RunStatus.Reset();
    }

    public void OnClickPlay() {
        Play();
        AudioController.Play("ButtonClicked");
    }

    public void GameOver () {
        // The best before this run, which GameplayScreen.OnExit compares against.
        PlayerStatus.SetLastHiScore();
        // Distance is truncated to whole units before it is compared and saved.
        if ((int)currentDistance > PlayerStatus.GetHiScore()) {
            PlayerStatus.SetHiScore((int)currentDistance);
        }

        Singleton<SocialPlatformManager>.Instance.UpdateScore((int)currentDistance);
        Singleton<UnityAnalyticsIntegration>.Instance.DistancePerRun(currentDistance);
        Singleton<UnityAnalyticsIntegration>.Instance.EnemiesKilledPerRun(RunStatus.KilledEnemies);
        Singleton<UnityAnalyticsIntegration>.Instance.TotalCoinsPerRun(RunStatus.TotalCoins);
        Singleton<UnityAnalyticsIntegration>.Instance.CollectedCoinsPerRun(RunStatus.CollectedCoins);
        Singleton<ScreensManager>.Instance.ChangeScreen(ScreensManager.ScreenIndex.INTER_GAME_SCREEN);
        Destroy(currentPet.gameObject);
    }

    private void FixedUpdate() {
        if (currentPet != null) {
            // Keeps the best height ever reached, never below zero. Example: start y 0 and
            // unitsPerDistance 2 give 5 at y 10, and 5 stays after falling back to y 4.
            currentDistance = Mathf.Max(currentDistance, (currentPet.transform.position.y - initialVerticalPosition) / unitsPerDistance, 0);
        }
    }

    private void Update() {
        Singleton<HudManager>.Instance.UpdateScore((int)currentDistance);
        // Rises at most one step per frame, and the last entry is never used as a threshold.
        // Example: with [50, 120, 200], difficulty becomes 1 past 50 and 2 past 120, then stays at
        // 2.
        if (Difficulty < distancePerDifficulty.Count - 1 && currentDistance > distancePerDifficulty[Difficulty]) {
            ++Difficulty;
        }
    }

    public int CurrentDistance { get { return (int)currentDistance; } }
}
