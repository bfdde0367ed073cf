/*
 * Platform that breaks instead of bouncing. When the jumper lands on it moving down or level, it
 * disables its collider and restores the jumper's velocity from the previous physics step. It then
 * swaps the whole sprite for two rigidbody halves flung apart with mirrored velocity and spin. It
 * never hosts spring items.
 */
using UnityEngine;

public class BrokenPlatform : BasePlatform {
    [SerializeField] private Vector2 partsSpeedOnBreak;
    [SerializeField] private float partsAngularSpeedOnBreak;
    [SerializeField] private Rigidbody2D leftPart;
    [SerializeField] private Rigidbody2D rightPart;
    [SerializeField] private GameObject entireSprite;

    protected override bool OnCollideWithPlayer(JumperController jumper)
    {
        // Only a falling or level jumper (y speed at most 0.01) breaks it; a rising one passes
        // with false.
        if (jumper.CurrentVelocity.y <= .01f)
        {
            AudioController.Play("PlatformBreaking");
            GetComponent<Collider2D>().enabled = false;
            // Undoes the collision's effect on the jumper's velocity in this step.
            jumper.RevertToPreviousVelocity();
            entireSprite.SetActive(false);
            leftPart.gameObject.SetActive(true);
            rightPart.gameObject.SetActive(true);
            leftPart.velocity = new Vector2(-partsSpeedOnBreak.x, partsSpeedOnBreak.y);
            rightPart.velocity = new Vector2(partsSpeedOnBreak.x, partsSpeedOnBreak.y);

            leftPart.angularVelocity = -partsAngularSpeedOnBreak;
            rightPart.angularVelocity = partsAngularSpeedOnBreak;
            return true;
        }
        return false;
    }

    public override void InstantiateItem(GameObject item)
    {
        if (item.GetComponent<BaseSpring>()) return;
        var obj = Instantiate(item, itemPosition.position, Quaternion.identity);
        obj.transform.parent = transform.parent;
    }
}
