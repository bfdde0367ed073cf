using UnityEngine;

/// <summary>
/// Marks a spring item. Only its type is read: broken and one-jump platforms refuse springs.
/// </summary>
public class BaseSpring : MonoBehaviour {
}
