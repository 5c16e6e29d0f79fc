/*
 * Moves and animates the player character from keyboard and mouse or, when no mouse is present,
 * from the on-screen joystick, relative to the main camera. Movement goes through a
 * CharacterController with its own jump and gravity. Mouse buttons, number keys and the public
 * methods set the animator's attack and item parameters. Items are spawned at the hand point and
 * thrown with a force chosen by the attack index, and the sounds for pickup, success and failure
 * come from girlSounds.
 */
using UnityEngine;

public class CharacterControl : MonoBehaviour {

	public bool isInControl = true;
	public AudioClip[] girlSounds;
	public ControlButtons joystick;
	public Animator chrAnimator;
	public CharacterController chrController;
	public GameObject[] items;
	public Transform[] itemPoint;
	public float jumpSpeed = 8.0F;
	public float gravity = 20.0F;
	public float[] throughPower;
	GameManager manager;
	int itemID;
	GameObject itemInHand;
	CameraControl cam;
	Vector3 moveDirection = Vector3.zero;
	float jumpInput = 0;
	float runParam = 0;
	Vector3 moveButtonInitialPos;
	AnimatorStateInfo stateInfo;

	void Start () {
		cam = FindObjectOfType<CameraControl>();
		manager = FindObjectOfType<GameManager>();
	}

	void Update () {
	
		// State info is read once per frame and shared by the attack reset and the landing checks
		// below.
		stateInfo = chrAnimator.GetCurrentAnimatorStateInfo(0);
	
		if (isInControl && manager.state == GameState.inGame){
			// AttackIdx is cleared as soon as the animator leaves the states tagged InAttack.
			if (!stateInfo.IsTag ("InAttack")){
				chrAnimator.SetInteger("AttackIdx", 0);
			}
			if (Input.mousePresent){
				
				if (Input.GetButtonDown("Fire2")){
					Attack (3);
				}
				else if (Input.GetButtonDown("Fire1")){
					Attack(2);
				}
				
				if (Input.GetButtonDown ("Fire3") && stateInfo.IsName("IdleMoves_NA")){
					chrAnimator.SetBool("Items_Bool", true);
				}
				
				if (Input.GetKeyDown (KeyCode.Alpha1)){
					ChangeItem(0);
				}
				else if (Input.GetKeyDown (KeyCode.Alpha2)){
					ChangeItem(1);
				}
				else if (Input.GetKeyDown (KeyCode.Alpha3)){
					ChangeItem(2);
				}
				else if (Input.GetKeyDown (KeyCode.Alpha4)){
					// Key 4 selects item index 4; index 3 has no key.
					ChangeItem(4);
				}
			}
			
			float h = Input.GetAxis ("Horizontal");
			float v = Input.GetAxis ("Vertical");
			Vector3 dir = Vector3.zero;
			if (!Input.mousePresent){
				dir = joystick.GetAxis();
			}
			else
			{
				dir = new Vector3(h, 0f, v);
			}
			float magnitude = dir.magnitude;
			// A keyboard diagonal has a length of about 1.41, so both the direction and the
			// magnitude are capped at 1.
			if (magnitude > 1){
				magnitude = 1;
				dir.Normalize();
			}
			runParam = 0;
			if (magnitude != 0){
				runParam = magnitude;
				// The input is rotated into camera space and flattened, so the character faces
				// along the ground.
				dir = Camera.main.transform.rotation * dir;
				dir.y = 0;
				transform.forward = dir;
			}
			
			// While moving, Speed gets twice the input magnitude: input 0.5 gives 1, and no input
			// gives 0.
			chrAnimator.SetFloat("Speed", magnitude + runParam);
			
			if (chrController.isGrounded) {
				if (stateInfo.IsName("na_Jump_00_fall") || stateInfo.IsName("na_Jump_01_fall") || stateInfo.IsName("na_Jump_00_up")){
					chrAnimator.SetBool("Jump", false);
					chrAnimator.SetFloat("JumpVelocity", -0.1f);
				}
				
				// On the ground only the vertical jump part is kept. SetJump is called after this
				// line, so jumpInput lifts the character on the next grounded frame.
				moveDirection = new Vector3(0.0F, jumpInput, 0.0F);
				
				if (Input.GetButtonDown ("Jump")) {
					SetJump();
				}
			}
			else if (!chrController.isGrounded && (chrAnimator.GetBool("Jump")))
			{
				// Once airborne the jump impulse is used up. Horizontal speed is 4 units per
				// second at full input, and gravity lowers the vertical speed each frame.
				jumpInput = 0;
				moveDirection = new Vector3(transform.forward.x * magnitude * 4,moveDirection.y,transform.forward.z * magnitude * 4);
				moveDirection.y -= gravity * Time.deltaTime;
				chrAnimator.SetFloat("JumpVelocity", moveDirection.y - jumpSpeed * 0.5f);
			}
			
			chrController.Move(moveDirection * Time.deltaTime);
		}
		else
		{	
			chrAnimator.SetFloat("Speed", 0f);
			if (chrController.isGrounded) {
				if (stateInfo.IsName("na_Jump_00_fall") || stateInfo.IsName("na_Jump_01_fall") || stateInfo.IsName("na_Jump_00_up")){
					chrAnimator.SetBool("Jump", false);
					chrAnimator.SetFloat("JumpVelocity", -0.1f);
				}
			}
			else
			{
				// Without control the character still falls and keeps the horizontal speed that
				// moveDirection last had.
				moveDirection.y -= gravity * Time.deltaTime;
				chrAnimator.SetFloat("JumpVelocity", moveDirection.y - jumpSpeed * 0.5f);
				chrController.Move(moveDirection * Time.deltaTime);
			}
		}
	}
	public void SetAttack(int param){
		chrAnimator.SetInteger("AttackIdx", param);
	}
	void InstanceItem(int idx)
	{
		// Only one item can be held at a time; the prefab is chosen by itemID, which ChangeItem
		// stores.
		if (!itemInHand){
			itemInHand = Instantiate(items[itemID], itemPoint[0].position, itemPoint[0].rotation);
			itemInHand.transform.parent = itemPoint[0];
			itemInHand.transform.localPosition = Vector3.zero;
			itemInHand.transform.localRotation = Quaternion.identity;
			itemInHand.transform.localScale = Vector3.one;
			itemInHand.GetComponent<ItemCtrl>().ChangeTextureRandom();
			chrAnimator.SetBool("Items_Bool", true);
		}
	}
	public void ChangeItem (int type)
	{
		if (itemInHand){
			Destroy(itemInHand);
		}
		chrAnimator.SetBool("Items_Bool", false);
		chrAnimator.Play("na_TakeOutItem_00");
		SetObjectType(type);
		SetAttack(0);

	}
	
	public void ThroughItem()
	{
		if (itemInHand){
			itemInHand.transform.parent = null;
			itemInHand.GetComponent<Rigidbody>().isKinematic = false;
			// AttackIdx 2 and 3 pick throughPower[1] and throughPower[2]. With no attack set, the
			// index falls to 0 and the item's waitTime is set to 1.
			int powerIndex = chrAnimator.GetInteger("AttackIdx")-1;
			if (powerIndex < 0 )	{
				powerIndex = 0;
				itemInHand.GetComponent<ItemCtrl>().waitTime = 1;
			}
			
			Vector3 direction = (transform.forward+ Vector3.up*0.25f).normalized * throughPower[powerIndex];
			itemInHand.GetComponent<Rigidbody>().AddForce(direction);
			
			itemInHand.GetComponent<ItemCtrl>().InitBullet();
			// Clearing the reference hands the item over to physics and lets InstanceItem spawn
			// the next one.
			itemInHand = null;
			chrAnimator.SetBool("Items_Bool",false);
		}
	}
	
	public void SetJump()
	{
		jumpInput = jumpSpeed;
		
		chrAnimator.SetBool("Jump", true);
	}
	public void PlayPickupSound(){
		GetComponent<AudioSource>().PlayOneShot(girlSounds[0]);
	}
	
	public void Attack(int type){
		SetAttack(type);
		chrAnimator.SetBool("Items_Bool", true);
	}
	
	public void SetObjectType(int item)
	{
		itemID = item;
	}
	
	public void Sucess(){
		GetComponent<AudioSource>().PlayOneShot(girlSounds[1]);
		// The bool is toggled rather than set, so each call flips the animator parameter.
		chrAnimator.SetBool("Success_Bool", !chrAnimator.GetBool("Success_Bool"));
	}
	
	public void Failed(){
		GetComponent<AudioSource>().PlayOneShot(girlSounds[2]);
		chrAnimator.SetBool("Failed_Bool", !chrAnimator.GetBool("Failed_Bool"));
	}
}
