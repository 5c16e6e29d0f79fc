/*
 * Spawns two prefab copies at start, at x 0 and 5, sharing this object's rotation.
 */
using UnityEngine;

public class instantiateObjects : MonoBehaviour {

	public Transform prefab;
	
	void Start () {
		for ( var i = 0; i < 2; i++ )
			Instantiate( prefab, new Vector3( i * 5.0f, 10, 57 ), transform.rotation );
	}
}
