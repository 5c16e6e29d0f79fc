/*
 * A gift in the level. The player touching it gets 1000 points and one collected gift, and an
 * enemy touching it adds one to its carried count; in both cases the gift is destroyed.
 */
using UnityEngine;

public class Item : MonoBehaviour {

	private GameManager manager;

	// Use this for initialization
	void Start () {
		manager = FindObjectOfType<GameManager>();
	}
	
	void OnTriggerEnter(Collider col){
		if (col.GetComponent<CharacterControl>()){
			col.GetComponent<CharacterControl>().PlayPickupSound();
			manager.AddScore(1000);
			manager.AddGift();
			Destroy(gameObject);
		}
		else if (col.GetComponent<AIController>()){
			col.GetComponent<AIController>().giftsPicked += 1;
			Destroy(gameObject);
		}
	}
}
