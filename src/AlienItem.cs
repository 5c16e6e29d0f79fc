/*
 * On contact with the player character, pays 1000 points and one gift for each gift counted on
 * owner, then hides itself and zeroes that count.
 */
using UnityEngine;

public class AlienItem : MonoBehaviour {

	public AIController owner;
	private GameManager manager;

	// Use this for initialization
	void Start () {
		manager = FindObjectOfType<GameManager>();
	}
	
	void OnTriggerEnter(Collider col){
			if (col.GetComponent<CharacterControl>()){
				col.GetComponent<CharacterControl>().PlayPickupSound();
				manager.AddScore(1000 * owner.giftsPicked);
				for (int c = 0; c < owner.giftsPicked; c++){
					manager.AddGift();
				}
				GetComponent<Collider>().enabled = false;
				GetComponent<Renderer>().enabled = false;
				owner.giftsPicked = 0;
			}
	}
}
