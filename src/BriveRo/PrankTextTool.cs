/*
 * Draws text labels at world positions through OnGUI on the single surviving instance. Other code
 * fills parallel lists of labels, positions and optional alignment, size and color. Update empties
 * all the lists every frame, so only entries added after this Update in the same frame get drawn.
 * Drawing happens only while showTextInOptions is set.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BriveRo{
	public class PrankTextTool : MonoBehaviour {

		public static PrankTextTool instance;

		public Camera cam;

		public GUIStyle style;
		public Color color;

		public Vector2 screenSize=new Vector2(640,960);

		public int fontSize=100;

		public bool showTextInOptions;

		public List<TextAnchor> alignments;
		public List<int> fontSizes;
		public List<Color> colors;
		public List<string> labels;
		public List<Vector2> positions;

		Rect rect=new Rect(0,0,0,0);
		Vector3 v3;

		void Awake () {
			if(null!=instance){
				DestroyImmediate(gameObject);
				return;
			}
			instance=this;

			// The lists are replaced here, so any values set in the inspector are discarded.
			alignments=new List<TextAnchor>();
			fontSizes=new List<int>();
			colors=new List<Color>();
			labels=new List<string>();
			positions=new List<Vector2>();

			if(null==cam){
				cam=GetComponent<Camera>();
				if(null==cam){
					cam=Camera.main;
				}
			}
		}

		void Update () {
			Clear();
		}
		
		void OnGUI () {
			if(showTextInOptions && this==instance){
				DrawLabels();
			}
		}

		void DrawLabels(){
			// Only as many labels as have both text and a position are drawn; the shorter optional
			// lists fall back to the default alignment, fontSize and color.
			for(int i=0;i<labels.Count && i<positions.Count;i++){
				v3=cam.WorldToScreenPoint(new Vector3(positions[i].x,positions[i].y,100f));
				// WorldToScreenPoint gives a bottom-left-origin y, which is flipped for the GUI
				// rect.
				rect=new Rect(v3.x,Screen.height-v3.y,0,0);
				if(alignments.Count>i){
					style.alignment=alignments[i];
				} else {
					style.alignment=TextAnchor.MiddleCenter;
				}
				if(fontSizes.Count>i){
					// Sizes scale with screen height against the reference: 100 at a 960 reference
					// on a 1920-tall screen becomes 200.
					style.fontSize=(int)(fontSizes[i]*(float)Screen.height/screenSize.y);
				} else {
					style.fontSize=(int)(fontSize*(float)Screen.height/screenSize.y);
				}
				if(colors.Count>i){
					style.normal.textColor=colors[i];
				} else {
					style.normal.textColor=color;
				}
				GUI.Label(rect,labels[i],style);
			}
		}
		
		/// <summary>
		/// Static, so callers need no reference, but it works on instance and needs Awake to have
		/// run.
		/// </summary>
		public static void Clear(){
			instance.alignments.Clear();
			instance.fontSizes.Clear();
			instance.colors.Clear();
			instance.labels.Clear();
			instance.positions.Clear();
		}
	}
}
