/*
 * Holds layer names as constants and checks whether a numeric layer index has a given name.
 */
using UnityEngine;

public class LayerName {
    public const string CHARACTER_LAYER = "Character";
    public const string PLATFORM_LAYER = "Platform";
    public const string CHARACTER_BODY_LAYER = "CharacterBody"; 

    public static bool IsLayerEquals(int layer, string otherLayerName) {
        return (LayerMask.LayerToName(layer) == otherLayerName);
    }
    
}
