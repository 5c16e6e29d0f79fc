/*
 * Run stores this item's prefab and anchor on the PrankController singleton. The Sound type fills
 * the sound slots; Anim, Image and Effect all share the other slots, replacing whatever was chosen
 * before.
 */
using UnityEngine;

namespace BriveRo{
	public class PrankItemAction : MonoBehaviour {

		public TYPE type;
		public GameObject prefab;
		public Transform anchor;

		public enum TYPE{ Sound, Anim, Image, Effect}

		public void Run(){
			if(TYPE.Sound.Equals(type)){
				PrankController.instance.soundPrefab=prefab;
				PrankController.instance.soundAnchor=anchor;
			} else {
				PrankController.instance.otherPrefab=prefab;
				PrankController.instance.otherAnchor=anchor;
			}
		}
	}
}
