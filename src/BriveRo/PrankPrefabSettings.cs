/*
 * Holds a placement flag and the touch position in world and screen space. PrankFrameAnimation
 * reads screenTouchPos as bottom-left-origin screen coordinates.
 */
using UnityEngine;

namespace BriveRo{
	public class PrankPrefabSettings : MonoBehaviour {

		public bool mustBePlaced;

		public Vector3 worldTouchPos;
		public Vector3 screenTouchPos;
	}
}
