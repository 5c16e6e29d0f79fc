/*
 * Generates one click each time the object's x position changes from 99999 to any other value. On
 * that first frame, Update raises the count and broadcasts handClick to every root hierarchy. It
 * then raycasts from the main camera through the screen point of the first child, as seen by a
 * camera whose name matches TUTORIAL CameraHand, and messages whatever it hits. clickDown blocks
 * repeats until x is 99999 again.
 */
using UnityEngine;

public class ClickController : MonoBehaviour {

	//for debugging
	public bool debugMessages;
	
	//click count
	int count = 0;
	
	//listen to sending messages or recorder failure
	bool clickDown = false;
	
	//ray distance
	public float rayDistance = 50000;
	
	void Update () {
	
		//check if hand plays
		if (this.transform.position.x != 99999) 
		{
			if (!clickDown) 
			{
				count++;
				BroadcastAll("handClick",count);
				if(debugMessages)
				{
					Debug.Log("KLICK");
				}
			}
			
			RaycastHit hit;
			// Stays at (0,0), the bottom-left screen corner, if no camera name matches; with
			// several matches the last one wins.
			Vector2 point = new Vector2();
			
			foreach(Camera gameCam in Camera.allCameras){
				if(System.Text.RegularExpressions.Regex.IsMatch(gameCam.name, "TUTORIAL CameraHand")){
					point = gameCam.WorldToScreenPoint(this.transform.GetChild(0).transform.position);
						if(debugMessages){
						Debug.Log("found camera "+gameCam.name+" coordinates: "+point);
						}
				}
			}
			
			Vector3 v3 = new Vector3( point.x,point.y, 0);
			
			Ray ray = Camera.main.ScreenPointToRay(v3);
			
			if(debugMessages)
			{
				Debug.DrawLine(ray.origin, ray.direction*50000f, Color.red);
			}
			
			if (!clickDown) 
			{
				if (Physics.Raycast (ray.origin, ray.direction, out hit,rayDistance))
				{
					if(hit.collider.name != null)
					{
						if(debugMessages)
						{
							Debug.Log("raycatch "+hit.collider.name);
						}
						
						hit.transform.SendMessage("clickedByHandRecorder",SendMessageOptions.DontRequireReceiver);
					}

				}
				clickDown = true;
			}
		}
		else
		{
			clickDown = false;
		}
	}
	
	void BroadcastAll (string name, object msg) 
	{
	    // FindObjectsOfType returns only active objects, and sending to roots alone lets
	    // BroadcastMessage reach each child once, through its root.
	    GameObject[] all = (GameObject[]) FindObjectsOfType (typeof (GameObject));
	 
	    foreach (GameObject g in all) 
		{
	        if (g && g.transform.parent == null) 
			{
	            g.gameObject.BroadcastMessage(name, msg,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
