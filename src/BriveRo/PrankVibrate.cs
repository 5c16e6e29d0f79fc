/*
 * Makes the handheld device vibrate once when the object starts.
 */
using UnityEngine;

namespace BriveRo{
	public class PrankVibrate : MonoBehaviour {
	
		void Start () {
			Handheld.Vibrate();
		}
	}
}
