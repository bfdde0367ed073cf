/*
 * Platform that bounces the jumper through the virtual OnCollideWithPlayer, which subclasses
 * override to change what a landing does. It also places spawned items at itemPosition and
 * destroys itself once it drops below the camera view.
 */
using UnityEngine;

public class BasePlatform : MonoBehaviour {

    [SerializeField] protected float speedOnCollision;

    [SerializeField] protected Transform itemPosition;

    public float JumpSpeed {get { return speedOnCollision; } }

    private int test;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (LayerName.IsLayerEquals(collision.gameObject.layer, LayerName.CHARACTER_LAYER))
        {
            OnCollideWithPlayer(collision.gameObject.GetComponent<JumperController>());
            
        }
    }

    /// <summary>
    /// Stay events retry the bounce each physics step, because JumperController only accepts it
    /// once vertical speed is near zero.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision) {
        if (LayerName.IsLayerEquals(collision.gameObject.layer, LayerName.CHARACTER_LAYER)) {
            OnCollideWithPlayer(collision.gameObject.GetComponent<JumperController>());

        }
    }

    protected virtual bool OnCollideWithPlayer (JumperController jumper) {
        // Passes the platform, so the bounce records its chunk's name.
        if (jumper.OnCollidedWithPlatform(this))
        {
            AudioController.Play("PlatformJump");
            return true;
        }
        return false;
    }

    public virtual void InstantiateItem (GameObject item) {
       var obj = Instantiate(item, itemPosition.position, Quaternion.identity);
        // The item is parented to the platform's parent, so it is not destroyed along with this
        // platform.
        obj.transform.parent = transform.parent;
    }

    private void Update () {
        // Viewport y below 0 means the platform is under the bottom edge of the screen.
        if (Camera.main.WorldToViewportPoint(transform.position).y < 0) {
            Destroy(gameObject);
        }
    }
}
