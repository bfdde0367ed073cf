/*
 * Starts loading the named scene asynchronously once the configured delay after Start has passed.
 */
using UnityEngine;

public class ChangeSceneInTime : MonoBehaviour 
{
	#region SerializeField members
	
	[SerializeField]private float timeToChangeScene;
	[SerializeField]private string sceneName;
	 
	#endregion
	
	private void Start()
	{
		Invoke("ChangeScene", timeToChangeScene);
	}
	
	private void ChangeScene()
	{
		Application.LoadLevelAsync(sceneName);
	}
}
