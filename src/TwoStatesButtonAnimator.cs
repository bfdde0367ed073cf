/*
 * Switches a button between an up sprite at index 0 and a down sprite at index 1, hiding an
 * optional third sprite. It can also blink between the two. Press, release and enable cancel any
 * blinking; blinking starts one interval after AnimateButtonBlink and toggles every interval.
 */
using System.Collections.Generic;
using UnityEngine;

public class TwoStatesButtonAnimator : MonoBehaviour
{
	#region SerializeField members
	[SerializeField]private List<GameObject> sprites;
	
	[SerializeField]private float blinkInterval = 0.3f;
	
	#endregion
	
	private void OnEnable()
	{
		CancelInvoke("ToggleActiveSprite");
	}
	
	private void Start()
	{
		OnUp();
	}
	
	
	public void OnClick()
	{
	}
	
	public void OnDown()
	{
		CancelInvoke("ToggleActiveSprite");
		
		sprites[0].SetActive(false);
		sprites[1].SetActive(true);
		
		if(sprites.Count > 2)
		{
			sprites[2].SetActive(false);
		}
	}
	
	public void OnUp()
	{
		CancelInvoke("ToggleActiveSprite");
		
		sprites[0].SetActive(true);
		sprites[1].SetActive(false);
		
		if(sprites.Count > 2)
		{
			sprites[2].SetActive(false);
		}
	}
	
	public void AnimateButtonBlink()
	{
		Invoke("StartBlinking", blinkInterval);
	}
	
	private void StartBlinking()
	{
		InvokeRepeating("ToggleActiveSprite", 0, blinkInterval);
	}
	
	private void ToggleActiveSprite()
	{
		// Swaps the up and down sprites; the third sprite is left as it is.
		bool upShown = sprites[0].activeSelf;
		sprites[0].SetActive(!upShown);
		sprites[1].SetActive(upShown);
	}
}
