/*
 * Routes the first touch, or the left mouse button when there are no touches, to a list of button
 * transforms. Each frame it converts the pointer to world space with cameraPrank. It finds the
 * first listed button whose box contains the point and that is active up its hierarchy. It then
 * sends that button TouchOnDown, TouchOnDrag or TouchOnUp with the screen position. A release over
 * a button also clears PrankButton.current.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BriveRo{
	public class PrankInputController : MonoBehaviour {

		public static PrankInputController instance;
		public Camera cameraPrank;
		public List<Transform> buttons;

		Transform _t;

		void Awake(){
			// Only the first instance survives; later ones destroy their whole GameObject at once.
			if(null!=instance){
				DestroyImmediate(gameObject);
				return;
			}
			instance=this;

		}

		void CheckMouseInput(){
			if(Input.GetMouseButtonDown(QualatraManager.MOUSE_LEFT)){

				_t=GetTouchedButton(cameraPrank.ScreenToWorldPoint(Input.mousePosition));

				if(null!=_t){
					_t.SendMessage("TouchOnDown",Input.mousePosition,SendMessageOptions.DontRequireReceiver);
				}

			} else if(Input.GetMouseButtonUp(QualatraManager.MOUSE_LEFT)){

				_t=GetTouchedButton(cameraPrank.ScreenToWorldPoint(Input.mousePosition));

				if(null!=_t){
					_t.SendMessage("TouchOnUp",Input.mousePosition,SendMessageOptions.DontRequireReceiver);
					// current is cleared only when the release lands over a listed button.
					PrankButton.current=null;
				}

			} else if(Input.GetMouseButton(QualatraManager.MOUSE_LEFT)){

				_t=GetTouchedButton(cameraPrank.ScreenToWorldPoint(Input.mousePosition));

				if(null!=_t){
					_t.SendMessage("TouchOnDrag",Input.mousePosition,SendMessageOptions.DontRequireReceiver);
				}
				
			}
		}

		void CheckTouchInput(){
			if(Input.GetTouch(0).phase.Equals(TouchPhase.Began)){

				_t=GetTouchedButton(cameraPrank.ScreenToWorldPoint(Input.GetTouch(0).position));
				
				if(null!=_t){
					_t.SendMessage("TouchOnDown",Input.GetTouch(0).position,SendMessageOptions.DontRequireReceiver);
				}
				
			} else if(Input.GetTouch(0).phase.Equals(TouchPhase.Ended)){

				_t=GetTouchedButton(cameraPrank.ScreenToWorldPoint(Input.GetTouch(0).position));
				
				if(null!=_t){
					_t.SendMessage("TouchOnUp",Input.GetTouch(0).position,SendMessageOptions.DontRequireReceiver);
					PrankButton.current=null;
				}
				
			} else if(Input.GetTouch(0).phase.Equals(TouchPhase.Moved)){

				_t=GetTouchedButton(cameraPrank.ScreenToWorldPoint(Input.GetTouch(0).position));
				
				if(null!=_t){
					_t.SendMessage("TouchOnDrag",Input.GetTouch(0).position,SendMessageOptions.DontRequireReceiver);
				}
				
			}
		}

		Transform GetTouchedButton(Vector3 screenToWorldPoint){
			foreach(Transform item in buttons){
				// The box is centered on the button's position and sized by its lossy scale, and z
				// is ignored; a button at (2, 3) with scale (1, 2) covers x 1.5 to 2.5 and y 2 to
				// 4. Where boxes overlap, list order decides which button wins.
				if(new Rect(item.position.x-item.lossyScale.x*.5f,item.position.y-item.lossyScale.y*.5f,item.lossyScale.x,item.lossyScale.y).Contains(new Vector3(screenToWorldPoint.x,screenToWorldPoint.y,0)) && CheckActiveInHierarchy(item)){
					return item;
				}
			}
			return null;
		}

		void Update () {
			if(Input.touchCount>0){
				CheckTouchInput();
			} else {
				CheckMouseInput();
			}
		}

		/// <summary>
		/// Walks up the parents and returns true only if every object from t up to the root has
		/// activeSelf set.
		/// </summary>
		public static bool CheckActiveInHierarchy(Transform t){
			if(null==t.parent){
				return t.gameObject.activeSelf;
			}
			if(null!=t.parent && !t.gameObject.activeSelf){
				return false;
			}
			return CheckActiveInHierarchy(t.parent);
		}
	}
}
