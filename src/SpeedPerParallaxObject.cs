using UnityEngine;

/// <summary>
/// One ParallaxBackground entry: the object moved and the share of the camera's movement it takes.
/// </summary>
[System.Serializable]
public class SpeedPerParallaxObject {
    public GameObject gameObject;
    public float speedFactor;
}
