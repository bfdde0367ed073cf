/*
 * Keeps a camera following its target vertically and passes each frame's vertical shift to a
 * parallax background. Setup sets the target and calls Reset, which captures the start position on
 * first use and restores it later.
 */
using UnityEngine;

/// <summary>
/// This class manages the characters movement on the camera
/// </summary>
public class CharacterCamera : MonoBehaviour
{
    [SerializeField] Transform target;
    [SerializeField] ParallaxBackground parallaxBackground;

    // camera's original position
    Vector3 originalPosition = Vector3.one * float.MinValue;

    public void Setup (Transform target)
    {
        this.target = target;
        Reset();
    }

    void Reset ()
    {
        // The float.MinValue sentinel means no start position has been stored yet.
        if (originalPosition.x == float.MinValue)
        {
            originalPosition = transform.position;
        }
        else
        {
            transform.position = originalPosition;
        }

        parallaxBackground.Reset();
    }

    void Update ()
    {
        if (target != null)
        {
            Vector2 viewPortTargetPos = Camera.main.WorldToScreenPoint(target.position);
            
            Vector3 targetCameraPos = transform.position;
            
            float difference = 0;
            if (viewPortTargetPos.y >= Screen.height / 2)
            {
                targetCameraPos.y = target.position.y;
            }

            // Old minus new y: a camera at 5 snapping to a target at 8 gives -3, and 0 when the
            // camera stays put.
            difference = transform.position.y - targetCameraPos.y;

            transform.position = targetCameraPos;
            
            parallaxBackground.ApplyVerticalMovement(difference);
        }
    }
}
