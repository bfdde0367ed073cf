/*
 * Loads the named scene asynchronously on the first key press once an initial delay has passed;
 * key presses before then are ignored.
 */
using UnityEngine;

public class ChangeSceneOnInput : MonoBehaviour 
{
	#region SerializeField members
	
	[SerializeField]private float timeToStartReceivingInput;
	[SerializeField]private string sceneName;
	[SerializeField]private GameObject InputToProceed;
	 
	#endregion
	
	#region private attributes
	
	private bool inputEnabled;
	
	#endregion
	
	private void Start()
	{
		inputEnabled = false;
		Invoke("EnableInput", timeToStartReceivingInput);
	}
	
	private void EnableInput()
	{
		inputEnabled = true;	
	}
	
	private void Update()
	{
		if(inputEnabled && Input.anyKeyDown)
		{
			// Clearing the flag first stops later key presses from starting the load again.
			inputEnabled = false;
			InputToProceed.SetActive(false);
			
			ChangeScene();
		}
	}
	
	private void ChangeScene()
	{
		Application.LoadLevelAsync(sceneName);
	}
}
