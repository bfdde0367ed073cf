/*
 * Pickup that credits its value when the jumper's root or body collider enters its trigger. It
 * then disables its collider so it counts once, and plays an animation whose event destroys it.
 */
using UnityEngine;

public class CollectableItem : MonoBehaviour {

    [SerializeField] private int itemValue;
    public int ItemValue { get { return itemValue; } }

	private void OnAnimationEvent () {
		Destroy(gameObject);
	}

	private void OnTriggerEnter2D (Collider2D collider) {
		if (LayerName.IsLayerEquals(collider.gameObject.layer, LayerName.CHARACTER_LAYER)) {
			collider.gameObject.GetComponent<JumperController>().OnCollectItem(this);
			OnCollected();
		} else if (LayerName.IsLayerEquals(collider.gameObject.layer, LayerName.CHARACTER_BODY_LAYER)) {
			// Body colliders sit on a child object, so the controller is found on the parent.
			collider.transform.parent.gameObject.GetComponent<JumperController>().OnCollectItem(this);
			OnCollected();
		}
	}

    private void OnCollected () {
        AudioController.Play("PickupCoin");
        GetComponent<Collider2D>().enabled = false;
        GetComponent<Animator>().SetTrigger("Animate");
    }
}
