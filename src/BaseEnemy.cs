/*
 * Enemy that decides who dies on contact with the jumper. If the jumper's body touches it from
 * below, the jumper loses through JumperController. A stomp from above, or a touch from the
 * character's root layer, kills the enemy instead, bounces the jumper and starts a dying animation
 * whose "Dead" event destroys the object.
 */
using UnityEngine;

public class BaseEnemy : MonoBehaviour {

	[SerializeField] private float speedOnKill;

	public void OnCollisionEnter2D (Collision2D collision) {

		if (LayerName.IsLayerEquals(collision.collider.gameObject.layer, LayerName.CHARACTER_BODY_LAYER)) {
			// A body collider lower than the enemy means the jumper came from beneath.
			if (collision.gameObject.transform.position.y < transform.position.y)
			{
				var characterController = collision.collider.gameObject.transform.parent.GetComponent<JumperController>();
				characterController.OnCollidedWithEnemy(this);
			} else {
				WillDie(collision);
			}
		} else if (LayerName.IsLayerEquals(collision.collider.gameObject.layer, LayerName.CHARACTER_LAYER)) {
            WillDie(collision);
        }
    }

    void WillDie(Collision2D collision)
    {
        RunStatus.IncreaseKilledEnemies();
        AudioController.Play("PlatformJump");
        AudioController.Play("GhostDying");
        var characterController = collision.gameObject.GetComponent<JumperController>();
        // force is true so the bounce happens even while the jumper moves vertically; the chunk
        // name is read three parents up.
        characterController.OnCollidedWithPlatform(speedOnKill, true, transform.parent.parent.parent.name);

        // Turning the collider off stops further hits while the dying animation plays.
        GetComponent<Collider2D>().enabled = false;
        GetComponent<Animator>().SetTrigger("Dying");
    }

	private void AnimationEventHandler (string eventName) {
		if (eventName == "Dead") {
			Destroy(gameObject);
		}
	}
}
