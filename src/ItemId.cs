/// <summary>
/// The pets, in the order of the item and prefab lists. The names are reported to analytics.
/// </summary>
public enum ItemId
{
	INVALID_ITEM_ID = -1,
	ITEM_0,
	ITEM_1,
	ITEM_2,
	ITEM_3,
	ITEM_4,
	ITEM_5,
	ITEM_6,
	ITEM_7,
	ITEM_8,
	ITEM_9,
	ITEM_10,
	ITEM_11,
	ITEM_12,
	ITEM_13,
	ITEM_14
}
