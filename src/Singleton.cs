using UnityEngine;

/// <summary>
/// The scene's one instance of T, found on first use and found again once the kept one is destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}
}
