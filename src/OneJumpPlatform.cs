/*
 * Platform that works once: after a normal bounce it disables its collider and becomes a falling
 * dynamic body. It never hosts spring items.
 */
using UnityEngine;

public class OneJumpPlatform : BasePlatform {

    protected override bool OnCollideWithPlayer(JumperController jumper)
    {
        if (base.OnCollideWithPlayer(jumper))
        {
            AudioController.Play("PlatformFalling");
            GetComponent<Collider2D>().enabled = false;
            // With physics and gravity on it drops, and BasePlatform.Update destroys it once it is
            // below the screen.
            GetComponent<Rigidbody2D>().isKinematic = false;
            GetComponent<Rigidbody2D>().gravityScale = 1;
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
