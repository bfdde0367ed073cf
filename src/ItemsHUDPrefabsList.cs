/*
 * Serves an inspector-set list of HUD item prefabs through a scene-wide singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemsHUDPrefabsList : Singleton<ItemsHUDPrefabsList> {

	[SerializeField] private List<GameObject> itemsHUDPrefabs;
	public List<GameObject> ItemsHUDPrefabs { get { return itemsHUDPrefabs; } }
}
