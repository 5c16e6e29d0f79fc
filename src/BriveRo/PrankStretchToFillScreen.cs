/*
 * Stretches the object to the ratio between the current screen and a reference width and height.
 * The first instance also scales the camera's orthographic size or field of view by the height
 * ratio. Start picks the camera and records the starting camera size and local scale. Update then
 * recomputes the ratios and applies them every frame, so screen size changes are followed.
 */
using UnityEngine;

namespace BriveRo{
	public class PrankStretchToFillScreen : MonoBehaviour {

		public static PrankStretchToFillScreen instance;

		public Camera cam;

		/// <summary>
		/// widthRatio and heightRatio are screen-to-reference ratios; a 1280 by 1920 screen against
		/// 640 by 960 gives 2 and 2.
		/// </summary>
		public float widthRatio, heightRatio;

		public float width=640;
		public float height=960;

		float startCamSize;

		Vector3 startScale;

		void Start () {
			if(null==instance){
				instance=this;
			}
			InitCamera();
			startScale=transform.localScale;
			SetScale();
		}

		public void InitCamera(){
			// The camera is looked up in order: the parent's camera when this object has none,
			// then its own, then Camera.main.
			if(null==cam && null==GetComponent<Camera>() && null!=transform.parent){
				cam=transform.parent.GetComponent<Camera>();
			}
			if(null==cam){
				cam=GetComponent<Camera>();
			}
			if(null==cam){
				cam=Camera.main;
			}
			// One field holds either the orthographic size or the field of view, depending on the
			// camera type.
			if(cam.orthographic){
				startCamSize=cam.orthographicSize;
			} else {
				startCamSize=cam.fieldOfView;
			}
		}

		void Update () {
			SetScale();
			if(this==instance){
				if(cam.orthographic){
					// An orthographic size of 5 on a 1920-pixel-tall screen against the 960
					// reference becomes 10.
					cam.orthographicSize=startCamSize*heightRatio;
				} else {
					cam.fieldOfView=startCamSize*heightRatio;
				}
			}
			
			// Only x and y are stretched; z keeps its starting scale.
			transform.localScale=new Vector3(startScale.x*widthRatio,startScale.y*heightRatio,startScale.z);
		}

		public void SetScale(){
			// width is a float, so this is float division; a 1280-wide screen against 640 gives 2.
			widthRatio=Screen.width/width;
			heightRatio=Screen.height/height;
		}

	}
}
