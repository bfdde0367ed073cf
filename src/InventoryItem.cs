/*
 * Shows one inventory entry. Its material reflects availability and purchase state, and focus
 * changes animate its scale with iTween. State starts from the inspector values, and only
 * OnPurchased and OnAvailable change it, each reapplying the material.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryItem : MonoBehaviour
{

	[SerializeField] private bool purchased = false;
	[SerializeField] private string itemNameStringId;
	[SerializeField] private Material notAvailableMaterial;
	[SerializeField] private Material notPurchasedMaterial;
	[SerializeField] private Material purchasedMaterial;
	private Image image;
	private bool hasFocus = false;
	private Animator animator;
	[SerializeField] private float focusedScale = 1.5f;
	[SerializeField] private float notFocusedScale = 1.0f;
	[SerializeField] private float animationTime = 0.5f;
	[SerializeField] private bool available = true;

	/// <summary>
	/// Components are fetched in Awake so that Image is set before Start first calls UpdateShader.
	/// </summary>
	private void Awake()
	{
		animator = GetComponent<Animator>();
		hasFocus = false;
		image = GetComponent<Image>();
	}

	void Start ()
	{
		StringTable.ReplaceTextsInChildren(this.gameObject);
		UpdateShader();
	}
	
	/// <summary>
	/// hasFocus makes repeated calls do nothing. Stopping running tweens first keeps a
	/// half-finished scale from competing with the new one.
	/// </summary>
	public void OnGainFocus()
	{
		if(!hasFocus)
		{
			hasFocus = true;
			iTween.Stop(this.gameObject);
			iTween.ScaleTo(this.gameObject , Vector3.one*focusedScale , animationTime);
		}
	}

	public void OnLoseFocus()
	{
		if(hasFocus)
		{
			hasFocus = false;
			iTween.Stop(this.gameObject);
			iTween.ScaleTo(this.gameObject , Vector3.one*notFocusedScale , animationTime);
		}
	}

	private void UpdateShader()
	{
		// Unavailable outranks purchase state, so an unavailable purchased item still gets
		// notAvailableMaterial. A null material slot leaves the Image's current material
		// unchanged.
		Material material = purchasedMaterial;

		if(!available)
		{
			material = notAvailableMaterial;
		}
		else if(!Purchased)
		{
			material = notPurchasedMaterial;
		}
		else
		{
		}

		if(material != null)
		{
			image.material = material;
		}
	}

	public void OnPurchased()
	{
		Purchased = true;
		UpdateShader();
	}

	public void OnAvailable()
	{
		Available = true;
		UpdateShader();
	}

	public bool Available
	{
		get{ return available; }
		private set{ available = value; }
	}

	public bool Purchased
	{
		get{ return purchased; }
		private set{ purchased = value; }
	}

	public string ItemNameStringId
	{
		get{ return itemNameStringId; }
	}
}
