/*
 * At start, activates one object from children picked at random, with chances[i] as the weight of
 * children[i].
 */
using UnityEngine;
using System.Collections.Generic;

public class EnableRandomChild : MonoBehaviour {

	[SerializeField]
	List<GameObject> children;
	[SerializeField]
	List<float> chances; 

	void Start() {
		float totalChance = 0f;
		List<float> pinChances = new List<float>();
		foreach( float chance in chances ) {
			totalChance += chance;
			// Running totals: weights (1,3) give pins (1,4), so a roll in [0,1] picks index 0 and
			// one in (1,4] picks index 1.
			pinChances.Add (totalChance);
		}

		float randPicked = Random.Range( 0.0f, totalChance );
		for (int i = 0; i < chances.Count; ++i) {
			if( randPicked <= pinChances[i] ) {
                if ( i < children.Count ) {
                    children[i].SetActive( true );
                    return;
                } else {
                    Debug.LogError( "There are more chances than children. Fix that, pal." );
                    return;
                }
			}
		}
	}
}
