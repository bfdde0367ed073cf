/*
 * Reads and writes the player's saved progress and settings through PlayerPrefs, each value under
 * its own key with a default used when the key is absent. Counters such as coins and popup shows
 * are changed by reading the stored value and writing it back. Purchased pets are one
 * comma-separated string of ids, parsed into a list on every read. Prize and ad timing save a time
 * string plus an index, which the getters clamp to an interval list held by another class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Everything saved between sessions, kept in PlayerPrefs. Times are saved in the round-trip
/// format ("o"), which DateTime.Parse reads back under any culture; "0" means never saved.
/// </summary>
public static class PlayerStatus
{
	/// <summary>
	/// Sets how many pets exist, so GetUnlockedItemsIds returns the ids 0 to 14.
	/// </summary>
	private const int NUMBER_OF_ITEMS = 15;

	public static int GetCoins()
	{
		return PlayerPrefs.GetInt("Coins", 0);
	}

	public static void IncreaseCoins(int coins)
	{
		// The total is read and then written back, so adding 5 to a stored 10 leaves 15, and with
		// no key saved the sum starts from 0.
		PlayerPrefs.SetInt("Coins", GetCoins() + coins);
	}

	public static void DecreaseCoins(int coins)
	{
		PlayerPrefs.SetInt("Coins", GetCoins() - coins);
	}

	public static int GetHiScore()
	{
		return PlayerPrefs.GetInt("HiScore", 0);
	}

	public static void SetHiScore(int score)
	{
		PlayerPrefs.SetInt("HiScore", score);
	}

	/// <summary>
	/// Keeps the best score as it is now, before SetHiScore replaces it.
	/// </summary>
	public static void SetLastHiScore()
	{
		PlayerPrefs.SetInt("LastHiScore", GetHiScore());
	}

	public static int GetLastHiScore()
	{
		return PlayerPrefs.GetInt("LastHiScore", 0);
	}

	public static ItemId GetCurrentItem()
	{
		// The stored int is cast straight to ItemId, and with nothing saved the result is the
		// ItemId whose value is 0.
		return (ItemId)PlayerPrefs.GetInt("CurrentItem", 0);
	}

	public static void SaveCurrentItem(ItemId itemId)
	{
		PlayerPrefs.SetInt("CurrentItem", (int)itemId);
	}

	/// <summary>
	/// Pet 0 is owned from the start.
	/// </summary>
	public static List<int> GetPurchasedItemsIds()
	{
		List<int> ids = new List<int>();
		// Each comma-separated part goes through int.Parse, which throws FormatException on any
		// part that is not a whole number.
		foreach(string id in PlayerPrefs.GetString("PurchasedItems", "0").Split(','))
		{
			ids.Add(int.Parse(id));
		}
		return ids;
	}

	public static void SavePurchasedItemId(int itemId)
	{
		List<int> ids = GetPurchasedItemsIds();
		// An id that is already owned changes nothing. Otherwise the whole list is rewritten, so a
		// saved "0" plus id 3 becomes "0,3".
		if(!ids.Contains(itemId))
		{
			ids.Add(itemId);
			PlayerPrefs.SetString("PurchasedItems", string.Join(",", ids));
		}
	}

	/// <summary>
	/// Every pet is unlocked. A new list each call, since callers remove from it.
	/// </summary>
	public static List<int> GetUnlockedItemsIds()
	{
		List<int> ids = new List<int>();
		for(int i = 0; i < NUMBER_OF_ITEMS; i++)
		{
			ids.Add(i);
		}
		return ids;
	}

	public static bool GotNewItem()
	{
		return PlayerPrefs.GetInt("GotNewItem", 0) == 1;
	}

	public static void SetGotNewItem(bool gotNewItem)
	{
		PlayerPrefs.SetInt("GotNewItem", gotNewItem ? 1 : 0);
	}

	public static bool ShouldShowRateMePopup()
	{
		// The default is 1, so this returns true until SetIfShouldShowRateMePopup(false) has been
		// saved.
		return PlayerPrefs.GetInt("ShowRateMePopup", 1) == 1;
	}

	public static void SetIfShouldShowRateMePopup(bool show)
	{
		PlayerPrefs.SetInt("ShowRateMePopup", show ? 1 : 0);
	}

	public static int RateMePopupDisplayedTimes()
	{
		return PlayerPrefs.GetInt("RateMePopupDisplayedTimes", 0);
	}

	public static void IncreaseNumberOfRateMePopupShownTimes()
	{
		PlayerPrefs.SetInt("RateMePopupDisplayedTimes", RateMePopupDisplayedTimes() + 1);
	}

	public static bool IsSFXEnabled()
	{
		// Both sound effects and music count as on until a 0 is stored under their key.
		return PlayerPrefs.GetInt("SFXEnabled", 1) == 1;
	}

	public static bool IsBGMEnabled()
	{
		return PlayerPrefs.GetInt("BGMEnabled", 1) == 1;
	}

	public static string GetLastPrizeTime()
	{
		return PlayerPrefs.GetString("LastPrizeTime", "0");
	}

	public static void SaveClaimedPrizeTime()
	{
		PlayerPrefs.SetString("LastPrizeTime", DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
	}

	public static string GetNextPrizeTime()
	{
		return PlayerPrefs.GetString("NextPrizeTime", "0");
	}

	public static void SaveNextPrizeTime(string time)
	{
		// The string is stored exactly as given, and unlike the other time setters, this one does
		// not format DateTime.Now itself.
		PlayerPrefs.SetString("NextPrizeTime", time);
	}

	/// <summary>
	/// Stays within IntergameScreen.MinutesToGiveCoinStatic, so its last interval repeats.
	/// </summary>
	public static int GetLastPrizeTimeIndex()
	{
		return ClampIndex(PlayerPrefs.GetInt("LastPrizeTimeIndex", 0), IntergameScreen.MinutesToGiveCoinStatic);
	}

	public static void SaveLastPrizeTimeIndex(int index)
	{
		PlayerPrefs.SetInt("LastPrizeTimeIndex", index);
	}

	public static string GetLastAdsTime()
	{
		return PlayerPrefs.GetString("LastAdsTime", "0");
	}

	public static void SaveLastAdsTime()
	{
		PlayerPrefs.SetString("LastAdsTime", DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Stays within UnityAdsIntegration.TimesToShowAds, so its last interval repeats.
	/// </summary>
	public static int GetLastAdsTimeIndex()
	{
		UnityAdsIntegration ads = UnityAdsIntegration.Instance;
		// When there is no UnityAdsIntegration instance, null is passed, and the stored index
		// comes back unchanged.
		return ClampIndex(PlayerPrefs.GetInt("LastAdsTimeIndex", 0), ads != null ? ads.TimesToShowAds : null);
	}

	public static void SaveLastAdsTimeIndex(int index)
	{
		PlayerPrefs.SetInt("LastAdsTimeIndex", index);
	}

	public static int GetCurrentAdNetwork()
	{
		return PlayerPrefs.GetInt("CurrentAdNetwork", 0);
	}

	public static void SaveCurrentAdNetwork(int adNetwork)
	{
		PlayerPrefs.SetInt("CurrentAdNetwork", adNetwork);
	}

	/// <summary>
	/// Only an index past the end is pulled back: with 3 intervals a stored 5 gives 2. A null or
	/// empty list, or a negative index, passes through as it is.
	/// </summary>
	private static int ClampIndex(int index, List<int> intervals)
	{
		if(intervals != null && intervals.Count > 0 && index > intervals.Count - 1)
		{
			return intervals.Count - 1;
		}
		return index;
	}
}
