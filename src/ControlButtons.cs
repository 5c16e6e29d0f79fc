/*
 * Handles one on-screen control whose role is set by buttonType. Negative values act as a joystick
 * read through GetAxis; 0 to 9 except 5 and 6 select items; 5 attacks, 6 jumps, 10 toggles pause
 * and 11 reloads scene 1. The click callbacks pass these to CharacterControl and GameManager,
 * depending on the game state and whether the character is in control.
 */
using UnityEngine;

public class ControlButtons : MonoBehaviour {
	
	public bool touched;
	public int buttonType;
	public float SpecialTime = 1;
	public tk2dCamera camera2D;
	public Renderer pauseRender;
	public bool isPaused;
	public float maxMovement = 50;
	GameManager manager;
	CharacterControl character;
	RaycastHit hit;

	Vector3 initialPos;
	Vector3 moveDirection;

	float timePress = 0;
	float timeUp = 0;

	// Use this for initialization
	void Start () {
	
		if (buttonType < 0)
			initialPos = transform.position;
		character = FindObjectOfType<CharacterControl>();
		manager = FindObjectOfType<GameManager>();
	}
	
	// Update is called once per frame
	void Update () {
		if (touched){
			moveDirection = (transform.position - initialPos).normalized;
			if (buttonType == -1){
				// Type -1 moves the screen's vertical component onto z, so it becomes forward on
				// the ground.
				moveDirection.z = moveDirection.y;
				moveDirection.y = 0;
			}
		}else{
			moveDirection = Vector3.zero;
		}
	}
	
	public void OnClick() {
		if (manager.state != GameState.finished && character.isInControl){
			if (buttonType >= 0 && buttonType < 10 && buttonType != 5 && buttonType != 6 && manager.state == GameState.inGame){
				character.ChangeItem(buttonType);
			}
			else if (buttonType == 10){
				isPaused = !isPaused;
				if (isPaused){
					// A time scale of 0 freezes the game, and the paused state stops the level
					// timer and the player's input.
					Time.timeScale = 0;
					pauseRender.enabled = true;
					manager.state = GameState.paused;
				}
				else
				{
					Time.timeScale = 1;
					pauseRender.enabled = false;
					manager.state = GameState.inGame;
				}
			}
			else if (buttonType == 11){
				Time.timeScale = 1;
				Application.LoadLevel(1);
			}
		}
	}
	
	public void OnClickDown(){
		if (manager.state == GameState.inGame && character.isInControl){
			if (buttonType == 5){
				timePress = Time.time;
			}
			else if (buttonType == 6){
				character.SetJump();
			}
		}
		if (buttonType < 0){
			touched = true;
		}
	}
	
	public void OnClickUp(){
		if (manager.state == GameState.inGame && character.isInControl){
			if (buttonType == 5){
				timeUp = Time.time;
				// Holding longer than SpecialTime, 1 second by default, gives attack 3; a shorter
				// press gives attack 2.
				if ((timeUp - timePress) > SpecialTime){
					character.Attack(3);
				}
				else
				{
					character.Attack(2);
				}
			}
		}
		if (buttonType < 0){
			touched = false;
			// Releasing snaps the joystick back to rest, so moveDirection is zero from the next
			// Update.
			transform.position = initialPos;
		}
	}
	
	public Vector3 GetAxis(){
		return moveDirection;
	}
}
