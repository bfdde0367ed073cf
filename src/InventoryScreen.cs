/*
 * Lays out one HUD item per prefab in a horizontal scroll area and treats the item nearest the
 * scroll area's x position as selected. It shows play, purchase or info buttons to match that
 * item's state. Enter builds the layout once, localizes texts, and applies saved unlocked and
 * purchased states before calling back. Purchases go through the purchase manager, whose callbacks
 * update saved state, popups and buttons. Item list indices also serve as item ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LanteNo;

public class InventoryScreen : BaseScreen
{
	#region variables
	
	[SerializeField]private ScrollRect scrollArea;
	[SerializeField]private GameObject scrollAreaContentContainer;
	
	[SerializeField]private GameObject playButton;
	[SerializeField]private GameObject purchaseButton;
	[SerializeField]private GameObject infoButton;
	
	[SerializeField]private Text characterName;
	
	[SerializeField]private Text currentOwnedItemsLabel;
	[SerializeField]private Text totalNumberOfItemsLabel;
	
	[SerializeField]private List<Text> itemPriceLabels;
	
	[SerializeField]private float paddingLeft;
	[SerializeField]private float paddingRight;
	
	/// <summary>
	/// Init overwrites this with half the item width, so the serialized value has no effect on
	/// layout.
	/// </summary>
	[SerializeField]private float spacing;
	
	[SerializeField]private float xDistanceBetweenItems = 4f;
	[SerializeField]private float itemScaleRelativeToContainer = 0.7f;
	
	/// <summary>
	/// Index of the selected item in items; it is also cast to the item id for play, purchase and
	/// saving.
	/// </summary>
	private int currentSelectedItem;
	
	private List<InventoryItem> items;
	/// <summary>
	/// Sum of item width plus spacing over all items; it becomes the right edge of the content
	/// container.
	/// </summary>
	private float totalScrollWidth;
	private float itemWidth;

	#endregion
	
	#region private methods
	private void Init()
	{
		// Layout runs only on the first call; later calls just refresh the total count label.
		if(items == null)
		{
			items = new List<InventoryItem>();
			totalScrollWidth = 0;
			
			// Starts from the container position shifted right by the left padding; subtracting
			// the container's y sets y to zero.
			Vector3 position = scrollAreaContentContainer.transform.position + (Vector3.right * paddingLeft);
			position.y -= scrollAreaContentContainer.transform.position.y;
			
			// Items are squares whose side is the scale factor times half the screen width; for
			// example, 0.7 on a 1080-pixel screen gives 378.
			itemWidth = itemScaleRelativeToContainer * Screen.width / 2;
			
			position.x -= 5 * itemWidth;
			
			// With a width of 378, spacing becomes 189, so each item advances 567 pixels.
			spacing = itemWidth/2;
			
			foreach (GameObject itemPrefab in ItemsHUDPrefabsList.Instance.ItemsHUDPrefabs) 
			{
				GameObject itemObject = Instantiate(itemPrefab);
				
				items.Add(itemObject.GetComponent<InventoryItem>());		
				
				itemObject.transform.SetParent(scrollAreaContentContainer.transform, true);
				
				itemObject.transform.localScale = Vector3.one;
				
				itemObject.GetComponent<RectTransform>().anchoredPosition = position;
				
				position += Vector3.right * (spacing + itemWidth);
			
				totalScrollWidth += itemWidth + spacing;
			
				itemObject.GetComponent<RectTransform>().sizeDelta = new Vector2(itemWidth, itemWidth);
			}
			
			Vector2 oldMinOFfset = scrollAreaContentContainer.GetComponent<RectTransform>().offsetMin;
			Vector2 oldMaxOFfset = scrollAreaContentContainer.GetComponent<RectTransform>().offsetMax;
			
			// Stretches the content container from zero to the accumulated width, so the scroll
			// rect spans every item.
			scrollAreaContentContainer.GetComponent<RectTransform>().offsetMin = new Vector2(0f, oldMinOFfset.y);
			scrollAreaContentContainer.GetComponent<RectTransform>().offsetMax = new Vector2(totalScrollWidth, oldMaxOFfset.y);
			
			// Rebuilds the list from the container's children, so its order follows the child
			// hierarchy.
			items = new List<InventoryItem>(scrollAreaContentContainer.GetComponentsInChildren<InventoryItem>());
			
			currentSelectedItem = 0;
			// For example, with 4 items of width 378, this is 189 / 2268, about 0.083.
			scrollArea.horizontalNormalizedPosition = (itemWidth / 2) / totalScrollWidth; // set the correct initial item selection status
		}
		
		totalNumberOfItemsLabel.text = items.Count.ToString();
	}
	#endregion
	
	#region public methods
	/// <summary>
	/// Init must create the items before prices, unlocked states and purchased states are applied
	/// to them by index; the callback fires last.
	/// </summary>
	public override void Enter (GameObject callbackTarget, string callback)
	{
		gameObject.SetActive(true);
	
		Init();
		
		StringTable.ReplaceTextsInChildren(gameObject);
		
		SetupItemsPrices();		
		
		SetupUnlockedItems();
		
		SetupPurchasedItems();
		
		HudManager.Instance.UpdateHud(ScreensManager.ScreenIndex.INVENTORY_SCREEN);
		
		UpdateNumberOfItemsLabel();
		
		callbackTarget.SendMessage(callback);
	}
	
	public override void Exit (GameObject callbackTarget, string callback)
	{
		gameObject.SetActive(false);
		
		callbackTarget.SendMessage(callback);
	}
	
	public override void OnEnter ()
	{
		// Runs a selection pass so the focus, buttons and name match the starting scroll position.
		OnScrollList(Vector2.zero);		
	}
	
	public override void OnExit ()
	{}
	
	public override void EnableInput ()
	{}
	
	public override void DisableInput ()
	{}
	
	/// <summary>
	/// The scroll value is ignored. The item whose x lies closest to the scroll area's x wins, and
	/// ties go to the lower index. It gains focus, the buttons and name update, and the previous
	/// item loses focus if the selection changed.
	/// </summary>
	public void OnScrollList(Vector2 val)
	{
		int oldSelectedItem = currentSelectedItem;
		
		InventoryItem nearestItem = items[0];
		currentSelectedItem = 0;
		
		// finds the nearest item
		for(int i = 1; i < items.Count; i++) 
		{
			if(Mathf.Abs(items[i].transform.position.x - scrollArea.transform.position.x) < 
				Mathf.Abs(nearestItem.transform.position.x - scrollArea.transform.position.x))
			{
				nearestItem = items[i];
				currentSelectedItem = i;
			}
		}
		
		if(currentSelectedItem >= 0 && currentSelectedItem < items.Count)
		{		
			items[currentSelectedItem].OnGainFocus();
			
			SetupEnabledButton(items[currentSelectedItem]);
		
			characterName.text = StringTable.GetText(items[currentSelectedItem].ItemNameStringId);
		}
		
		if(oldSelectedItem != currentSelectedItem && oldSelectedItem >= 0 && oldSelectedItem < items.Count)
			items[oldSelectedItem].OnLoseFocus();
	}
	
	/// <summary>
	/// Exactly one button shows: play if the item is available and purchased, purchase if it is
	/// available but not purchased, and info if it is unavailable.
	/// </summary>
	private void SetupEnabledButton(InventoryItem item)
	{
		playButton.SetActive(item.Available && item.Purchased);
		purchaseButton.SetActive(item.Available && !item.Purchased);
		infoButton.SetActive(!item.Available);
	}
	
	public void OnClickPlayButton()
	{
		AudioController.Play("ButtonClicked");
		// Depends on list order matching ItemId order.
		GameManager.Instance.Play((ItemId)(currentSelectedItem));
	}
	
	public void OnClickPurchaseButton()
	{
		AudioController.Play("ButtonClicked");
		PopupManager.Instance.ShowPopup(PopupId.LOADING_POPUP);
		
		// The selected index as a string is the product id; the loading popup stays until one of
		// the callbacks removes it.
		IAPManager.Instance.Purchase(currentSelectedItem.ToString(), OnPurchaseSucceeded, OnPurchaseFailed);
	}
	
	/// <summary>
	/// Runs when the success or already-owned message is dismissed; it marks the item purchased and
	/// switches its button to play.
	/// </summary>
	private void OnClickPurchaseSucceeded()
	{
		AudioController.Play("ButtonClicked");
		PopupManager.Instance.RemovePopup();
		
		// change the bool that manages the item purchased status to true
		items[currentSelectedItem].OnPurchased();
		
		SetupEnabledButton(items[currentSelectedItem]);
	}
	
	private void OnClickPurchaseFailed()
	{
		AudioController.Play("ButtonClicked");
		PopupManager.Instance.RemovePopup();
	}
	
	/// <summary>
	/// The purchase is saved before the owned-count label updates, because the label reads its
	/// count back from saved data.
	/// </summary>
	private void OnPurchaseSucceeded()
	{
		PopupManager.Instance.RemovePopup();
		
		//save a bool indicating that item N is purchased
		PlayerStatus.SavePurchasedItemId(currentSelectedItem);
		
		//analytics
		UnityAnalyticsIntegration.Instance.JumperPurchased((ItemId)(currentSelectedItem));
		
		UpdateNumberOfItemsLabel();
		
		PopupManager.Instance.ShowMessagePopup(StringTable.GetText("SUCCESS"), 
			StringTable.GetText("PURCHASE_SUCCEEDED_MSG").Replace("{0}", 
			StringTable.GetText( items[currentSelectedItem].ItemNameStringId)),
			StringTable.GetText("OK"), 
			OnClickPurchaseSucceeded);
	}
	
	/// <summary>
	/// When restoring is set, the item was already owned, and the success dismiss handler is reused
	/// to show it as purchased.
	/// </summary>
	private void OnPurchaseFailed(bool restoring)
	{
		PopupManager.Instance.RemovePopup();
		
		if(restoring)
		{
			PopupManager.Instance.ShowMessagePopup(
				StringTable.GetText("PURCHASE_FAILED_TITLE"), 
				StringTable.GetText("ALREADY_OWN_CAR").Replace("{0}", StringTable.GetText(items[currentSelectedItem].ItemNameStringId)), 
				StringTable.GetText("OK"), 
				OnClickPurchaseSucceeded);
		}
		else
		{
			PopupManager.Instance.ShowMessagePopup(
				StringTable.GetText("PURCHASE_FAILED_TITLE"), 
				StringTable.GetText("PURCHASE_FAILED_MESSAGE"),
				StringTable.GetText("OK"),
				OnClickPurchaseFailed);
		}
	}
	
	public void OnClickInfoButton()
	{}
	
	/// <summary>
	/// Saved ids index directly into items, so each id must be below the item count.
	/// </summary>
	private void SetupUnlockedItems()
	{
		List<int> unlockedIds = PlayerStatus.GetUnlockedItemsIds();
		
		for(int i = 0; i < unlockedIds.Count; i++)
		{
			items[unlockedIds[i]].OnAvailable();
		}
	}
	
	private void SetupPurchasedItems()
	{
		List<int> purchasedIds = PlayerStatus.GetPurchasedItemsIds();
		
		for(int i = 0; i < purchasedIds.Count; i++)
		{
			items[purchasedIds[i]].OnPurchased();
		}
	}
	
	private void UpdateNumberOfItemsLabel()
	{
		currentOwnedItemsLabel.text = PlayerStatus.GetPurchasedItemsIds().Count.ToString();
	}
	
	/// <summary>
	/// Every price label gets the same localized price text.
	/// </summary>
	private void SetupItemsPrices()
	{
		foreach(Text label in itemPriceLabels)
		{
			label.text = StringTable.GetText("CAR_PRICE_ANDROID");
		}
	}
	#endregion
}
