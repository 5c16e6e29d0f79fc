/*
 * Each physics step eases local x toward (pageIndex - 1) * -15, so page 1 rests at 0 and page 3 at
 * -30; a higher speed closes the gap faster.
 */
using UnityEngine;

namespace BriveRo{
	public class PrankItemsPagePos : MonoBehaviour {

		public float speed=7.7f;
		Vector3 _pos;

		void FixedUpdate () {
			_pos=transform.localPosition;
			_pos.x=Mathf.Lerp(_pos.x,(PrankButtonPage.pageIndex-1)*-15f,Time.fixedDeltaTime*speed);
			transform.localPosition=_pos;
		}
	}
}
