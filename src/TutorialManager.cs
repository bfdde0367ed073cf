/*
 * Shows one tutorial image at a time, starting from the first whenever the object is enabled and
 * advancing on each left mouse press.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour 
{
	#region objects
	
	[SerializeField]private List<GameObject> tutorialImages;
	
	#endregion
	
	#region private attributes
	
	private int currentTutorialImage;
	
	#endregion
	
	#region private methods
	
	private void OnEnable()
	{
		currentTutorialImage = 0;
		ActivateNextImage();
	}
	
	private void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			currentTutorialImage++;
			ActivateNextImage();
		}
	}
	
	private void ActivateNextImage()
	{
		for(int i = 0; i < tutorialImages.Count; i++)
		{
			tutorialImages[i].SetActive(i == currentTutorialImage);
		}
		
		// Past the last image, the loop has hidden every image; the index resets and the object
		// deactivates itself.
		if(currentTutorialImage >= tutorialImages.Count)
		{
			currentTutorialImage = 0;
			gameObject.SetActive(false);
		}
	}
	
	#endregion
}
