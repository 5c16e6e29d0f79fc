/*
 * Orbits a camera rig around a target. The aim control yaws the rig and pitches a child pivot
 * within tilt limits, and the rig follows the target with a sideways offset. The camera is pulled
 * in front of obstacles, and the character's shader changes when the camera gets close.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {
	
	public Camera cam;
	public ControlButtons moveButton;
	public ControlButtons aimButton;
	public Transform pivot;
	public Transform target;
	public float xOffset;
	public float rotateSpeed;
	public float tiltMax;
	public float tiltMin;
	public Animator charAnim;
	public Renderer characterRender;
	public string characterNearShader;
	public string characterFarShader;
	public float nearDistance = 3f;
	Vector3 rotation;
	Transform camTr;
	int rotationFinger;
	Vector3 vel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		rotation = aimButton.GetAxis();
		
		CamRotate(rotation);
		// Strong sideways movement input also turns the pivot, at half the aim rotation speed.
		if (moveButton.GetAxis().x < -0.5f || moveButton.GetAxis().x > 0.5f){
			pivot.Rotate(Vector3.up * moveButton.GetAxis().x * rotateSpeed * 0.5f * Time.deltaTime, Space.Self);
			// Rebuilding the euler angles with z at zero removes any roll that the rotation added.
			pivot.eulerAngles = new Vector3 (pivot.eulerAngles.x, pivot.eulerAngles.y);
		}
		transform.position = target.position + transform.right * xOffset;
		
		
	}
	void CamRotate (Vector3 rot){
		float rotY = transform.rotation.eulerAngles.y + rot.x * rotateSpeed * Time.deltaTime;
		
		transform.rotation = Quaternion.Euler(0f, rotY, 0f);
		
		Vector3 tilt = new Vector3(rot.y * rotateSpeed * Time.deltaTime, 0f, 0f);
		pivot.Rotate(tilt , Space.Self);
		
		float pivotRot = pivot.localRotation.eulerAngles.x;
		
		// Euler x comes back in the range 0 to 360, so angles above 180 are made negative: 350
		// becomes -10, and it is then held at -tiltMin or above.
		if(pivotRot>180){
			pivotRot -=360;
			if (pivotRot < -tiltMin) {
				pivot.localRotation = Quaternion.Euler(-tiltMin, 0f, 0f);
			}
		}else if(pivotRot>tiltMax){
			pivot.localRotation=Quaternion.Euler(tiltMax, 0,0);
		}
		
		
		RaycastHit hitOut;
		// The ray runs from the target toward the camera for up to 6 units. On a hit the camera
		// moves halfway to the hit point each frame; otherwise it eases back toward local z 6.
		if (Physics.Raycast(target.position, ((cam.transform.position) - target.position).normalized, out hitOut, 6,256)){
			cam.transform.position = Vector3.Lerp(cam.transform.position, hitOut.point, 0.5f);
		}
		else if (cam.transform.localPosition.z < 6){
			cam.transform.localPosition = Vector3.Lerp(cam.transform.localPosition, Vector3.forward * 6, 0.5f);
		}
		
		// Comparing against the current shader name makes each swap happen only when the camera
		// crosses nearDistance, not on every frame.
		if (cam.transform.localPosition.z < nearDistance && characterRender.material.shader.name == characterFarShader){
			characterRender.material.shader = Shader.Find(characterNearShader);
		}
		else if (cam.transform.localPosition.z >= nearDistance && characterRender.material.shader.name == characterNearShader){
			characterRender.material.shader = Shader.Find(characterFarShader);
		}
	}
	
	
}
