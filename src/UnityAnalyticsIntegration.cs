using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Unity analytics integration to send custom events to Unity. This data will be shown on the Unity dashboard.
/// </summary>
public class UnityAnalyticsIntegration : Singleton<UnityAnalyticsIntegration>
{
    /// <summary>
    /// Editor sessions skip every event unless this is ticked, keeping test runs out of the
    /// dashboard data.
    /// </summary>
    [SerializeField] private bool useAnalyticsOnEditor;

    // Use this for initialization
    void Start()
    {
        // Returning here has no further effect; each event method repeats the same check itself.
        if (Application.isEditor && !useAnalyticsOnEditor)
        {
            return;
        }
    }

    /// <summary>
    /// End of the run saving the distance reached.
    /// </summary>
    /// <param name="distance">Distance.</param>
    public void DistancePerRun(float distance)
    {
        if (Application.isEditor && !useAnalyticsOnEditor)
        {
            return;
        }

        // Each event sends its parameters as a name-to-value dictionary. The event and key names
        // are what the dashboard groups by, so renaming one starts a separate series.
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("Distance", distance);
        Analytics.CustomEvent("DistancePerRun", eventData);
    }

    /// <summary>
    /// End of the run saving the coins collected.
    /// </summary>
    /// <param name="coins">Coins.</param>
    public void CollectedCoinsPerRun(int coins)
    {
        if (Application.isEditor && !useAnalyticsOnEditor)
        {
            return;
        }

        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("CollectedCoins", coins);
        Analytics.CustomEvent("CollectedCoinsPerRun", eventData);
    }

    /// <summary>
    /// End of the run saving the enemies killed.
    /// </summary>
    /// <param name="enemies">Enemies.</param>
    public void EnemiesKilledPerRun(int enemies)
    {
        if (Application.isEditor && !useAnalyticsOnEditor)
        {
            return;
        }

        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("Enemies", enemies);
        Analytics.CustomEvent("EnemiesKilledPerRun", eventData);
    }

    /// <summary>
    /// When the player saves his total collected coins after the run.
    /// </summary>
    /// <param name="coins">Coins.</param>
    public void TotalCoinsPerRun(int coins)
    {
        if (Application.isEditor && !useAnalyticsOnEditor)
        {
            return;
        }

        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("Coins", coins);
        Analytics.CustomEvent("TotalCoinsPerRun", eventData);
    }

    /// <summary>
    /// When the player loses, this event triggers knowing that the player was killed by an enemy or by the void
    /// and in what chunk or level has been killed.
    /// </summary>
    /// <param name="collision">If set to <c>true</c> killed by an enemy.</param>
    /// <param name="chunkName">Chunk name.</param>
    public void LosingReason(bool collision, string chunkName)
    {
        if (Application.isEditor && !useAnalyticsOnEditor)
        {
            return;
        }

        // KilledByEnemy false means the player fell into the void.
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("KilledByEnemy", collision);
        eventData.Add("Chunk", chunkName);
        Analytics.CustomEvent("LosingReason", eventData);
    }

    /// <summary>
    /// When the player uses a jumper, this event is triggered with the which jumper was used
    /// </summary>
    /// <param name="itemId">Item identifier.</param>
    public void JumperUsedPerRun(ItemId itemId)
    {
        if (Application.isEditor && !useAnalyticsOnEditor)
        {
            return;
        }

        Dictionary<string, object> eventData = new Dictionary<string, object>();
        // Item ids are sent as enum names, so renaming an ItemId member changes the value
        // reported.
        eventData.Add("Jumper", itemId.ToString());
        Analytics.CustomEvent("JumperUsedPerRun", eventData);
    }

    /// <summary>
    /// When the players buys any jumper in the shop
    /// </summary>
    /// <param name="itemId">Item identifier.</param>
    public void JumperPurchased(ItemId itemId)
    {
        if (Application.isEditor && !useAnalyticsOnEditor)
        {
            return;
        }

        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("Jumper", itemId.ToString());
        Analytics.CustomEvent("JumperPurchased", eventData);
    }

    /// <summary>
    /// When the player collects any jumper at the end of the run and knowing if it is a new jumper
    /// </summary>
    /// <param name="itemId">Item identifier.</param>
    /// <param name="isNew">If set to <c>true</c> is new in the inventary.</param>
    public void JumperCollected(ItemId itemId, bool isNew)
    {
        if (Application.isEditor && !useAnalyticsOnEditor)
        {
            return;
        }

        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("Jumper", itemId.ToString());
        // New is true when the jumper was not already in the inventory.
        eventData.Add("New", isNew);
        Analytics.CustomEvent("JumperCollected", eventData);
    }

    /// <summary>
    /// When the player shares yoous results
    /// </summary>
    public void SharedScore ()
    {
        if (Application.isEditor && !useAnalyticsOnEditor)
        {
            return;
        }

        // Sent with an empty dictionary; the event carries no parameters.
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        Analytics.CustomEvent("SharedScore", eventData);
    }

    /// <summary>
    /// When the players shares his score and gains a jumper we are sending this event
    /// </summary>
    /// <param name="itemId">Item identifier.</param>
    public void SharedGainedJumper (ItemId itemId)
    {
        if (Application.isEditor && !useAnalyticsOnEditor)
        {
            return;
        }

        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("Jumper", itemId.ToString());
        // Language is the device system language, sent as its enum name.
        eventData.Add("Language", Application.systemLanguage.ToString());
        Analytics.CustomEvent("SharedGainedJumper", eventData);
    }

    /// <summary>
    /// Sends an event when a player watched a video, knowing if he waited until the end.
    /// </summary>
    /// <param name="untilTheEnd">If set to <c>true</c> until the end.</param>
    public void WatchedVideo (bool untilTheEnd)
    {
        if (Application.isEditor && !useAnalyticsOnEditor)
        {
            return;
        }

        Dictionary<string, object> eventData = new Dictionary<string, object>();
        // UntilTheEnd false means the video was left before it finished.
        eventData.Add("UntilTheEnd", untilTheEnd);
        Analytics.CustomEvent("WatchedVideo", eventData);
    }
}
