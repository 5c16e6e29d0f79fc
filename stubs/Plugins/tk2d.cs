// Stand-in for 2D Toolkit (tk2dCamera, tk2dUIItem, tk2dTextMesh): the camera of the on-screen
// controls, which hands the pointer to them as 2D Toolkit's UI input does, the controls' button,
// and a text mesh that holds its text; nothing is drawn.
using UnityEngine;

// Each frame the first touch, or else mouse button 0, is cast through this object's Camera. Going
// down over a tk2dUIItem's collider sends the item OnClickDown; the release sends OnClickUp, and
// OnClick where the pointer ends over the same item. A held item that follows the pointer keeps the
// offset it was taken at.
public class tk2dCamera : MonoBehaviour
{
	tk2dUIItem held;
	Vector3 offset;

	void Update()
	{
		Camera cam = GetComponent<Camera>();
		Vector3 pointer = Input.mousePosition;
		bool down = Input.GetMouseButtonDown(0), up = Input.GetMouseButtonUp(0);
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			pointer = touch.position;
			down = touch.phase == TouchPhase.Began;
			up = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
		}
		if (down && (held = Under(cam, pointer)))
		{
			offset = held.transform.position - OnPlane(cam, pointer, held.transform);
			held.SendMessage("OnClickDown", SendMessageOptions.DontRequireReceiver);
		}
		if (!held) return;
		if (held.followPointer) held.transform.position = OnPlane(cam, pointer, held.transform) + offset;
		if (!up) return;
		tk2dUIItem released = held;
		held = null;
		released.SendMessage("OnClickUp", SendMessageOptions.DontRequireReceiver);
		if (Under(cam, pointer) == released) released.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	static tk2dUIItem Under(Camera cam, Vector3 pointer)
	{
		Ray ray = cam.ScreenPointToRay(pointer);
		RaycastHit hit;
		return Physics.Raycast(ray.origin, ray.direction, out hit) ? hit.collider.GetComponent<tk2dUIItem>() : null;
	}

	// The world point under the pointer at the depth of item.
	static Vector3 OnPlane(Camera cam, Vector3 pointer, Transform item) =>
		cam.ScreenToWorldPoint(new Vector3(pointer.x, pointer.y, cam.WorldToScreenPoint(item.position).z));
}

// A control's button: whether it follows a held pointer.
public class tk2dUIItem : MonoBehaviour
{
	public bool followPointer;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
}
