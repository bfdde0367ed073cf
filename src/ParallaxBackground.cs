/*
 * Moves a list of layers by a shared amount scaled per layer and can put them back where they
 * started. Awake calls Reset once to record each layer's starting world position; later Reset
 * calls restore those positions by list index, so the list must keep the same order and length.
 */
using System.Collections.Generic;
using UnityEngine;

/*mover elementos con offset de movimiento*/
public class ParallaxBackground : MonoBehaviour {

    [SerializeField] List<SpeedPerParallaxObject> objectsSpeeds;
    List<Vector3> originalPositions = null;

    /*al iniciar guardar la posición original de cada uno para evitar confusiones*/
    void Awake() {
        Reset();
    }

    public void ApplyHorizontalMovement( float amount ) {
        // Translate works in local space by default, so amount 2 with speedFactor 0.5 moves a
        // layer 1 unit along its own x axis.
        foreach( SpeedPerParallaxObject parallaxObject in objectsSpeeds )
            parallaxObject.gameObject.transform.Translate( amount * parallaxObject.speedFactor, 0, 0 );
    }

    public void ApplyVerticalMovement( float amount ) {
        foreach( SpeedPerParallaxObject parallaxObject in objectsSpeeds )
            parallaxObject.gameObject.transform.Translate( 0, amount * parallaxObject.speedFactor, 0 );
    }

    /*resetear el nivel a la posición original*/
    public void Reset() {
        if (originalPositions == null) {
            originalPositions = new List<Vector3>();
            foreach( SpeedPerParallaxObject parallaxObject in objectsSpeeds )
                originalPositions.Add( parallaxObject.gameObject.transform.position );
        }
        else {
            for( int i = 0; i < objectsSpeeds.Count; ++i)
                objectsSpeeds[i].gameObject.transform.position = originalPositions[i];
        }


    }


}
