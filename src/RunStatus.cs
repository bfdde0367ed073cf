/// <summary>
/// Counters of the current run, cleared by Reset when a run starts.
/// </summary>
public static class RunStatus
{
	public static int KilledEnemies { get; private set; }
	public static int TotalCoins { get; private set; }
	public static int CollectedCoins { get; private set; }
	public static bool BrokeHiScore { get; set; }

	public static void IncreaseKilledEnemies()
	{
		KilledEnemies++;
	}

	public static void IncreaseTotalCoins()
	{
		TotalCoins++;
	}

	public static void IncreaseCollectedCoins()
	{
		CollectedCoins++;
	}

	public static void Reset()
	{
		KilledEnemies = 0;
		TotalCoins = 0;
		CollectedCoins = 0;
		BrokeHiScore = false;
	}
}
