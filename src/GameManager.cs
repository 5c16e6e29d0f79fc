/*
 * Sets up and runs one level. The start coroutine picks the level, places gifts and enemies at
 * spawn points and shows Ready and GO before giving the player control. Update then runs the timer
 * down and ends the level when all needed gifts are collected or time runs out. Each ending has
 * its own coroutine and then creates levelCompleted. Other objects report pickups and kills
 * through AddGift, AddScore and SpawnGift.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {

	public GameObject levelCompleted;
	public CharacterControl character;
	public GameObject gift;
	public GameObject[] enemies;
	public Transform[] spawnPos;
	public Level[] levels;
	public tk2dTextMesh scoreText;
	public tk2dTextMesh giftsText;
	public tk2dTextMesh timeText;
	public tk2dTextMesh timeUpText;
	public GameObject mobileCamera;
	public GameObject[] mobileGUIElements;
	public GameObject desktopCamera;
	public GameState state;
	int level = 0;
	int score = 0;
	int giftsNeeded;
	int gifts = 0;
	float time = 0;
	RaycastHit hit;

	// Use this for initialization
	IEnumerator Start () {
		// A mouse is taken to mean desktop play, so the mobile camera and touch controls are
		// turned off; without a mouse the desktop camera is turned off.
		if(Input.mousePresent){
			mobileCamera.SetActive (false);
			foreach (GameObject go in mobileGUIElements){
				go.SetActive (false);
			}
		}
		else{
			desktopCamera.SetActive(false);
		}
		Time.timeScale = 1;
		state = GameState.paused;
		// Levels are counted from zero, eight per group: group 2, level 3 gives index 2 + 8 = 10.
		level = QualatraLevelManager.LevelManager.GetCurrentLevelInCurrentGroup() - 1 + (QualatraLevelManager.LevelManager.GetCurrentGroup() - 1) * 8;
		Debug.Log(level);
		giftsNeeded = levels[level].giftSpawns.Length;
		foreach (int c in levels[level].giftSpawns){
			Instantiate(gift, spawnPos[c].position, Quaternion.identity);
		}
		
		foreach (int c in levels[level].enemyType){
			// Each type 1 enemy adds one to the goal on top of the placed gifts.
			if (c == 1){
				giftsNeeded ++;
			}
		}
		UpdateText(giftsText, 0, gifts);
		
		for (int c = 0; c < levels[level].enemySpawns.Length; c++){
			Instantiate(enemies[levels[level].enemyType[c]], spawnPos[levels[level].enemySpawns[c]].position, Quaternion.identity);
		}
		
		time = levels[level].timeToComplete;
		UpdateText(timeText, 2, (int)time);
		character.isInControl = false;
		timeUpText.GetComponent<Renderer>().enabled = true;
		timeUpText.text = "Ready?" ;
		yield return new WaitForSeconds(3f);
		state = GameState.inGame;
		character.isInControl = true;
		timeUpText.text = "GO!";
		yield return new WaitForSeconds(3f);
		timeUpText.GetComponent<Renderer>().enabled = false;
	}
	
	void Update () {
		if (state == GameState.inGame){
			time -=Time.deltaTime;
			if (time > 0 && gifts < giftsNeeded){
				UpdateText(timeText, 2, (int)time);
			}
			else if (gifts >= giftsNeeded){
				// The state is set to finished before an ending starts, so each ending coroutine
				// starts only once.
				state = GameState.finished;
				StartCoroutine(Win());
			}
			else{
				state = GameState.finished;
				StartCoroutine (TimeUp());
			}
		}
	}
	
	IEnumerator TimeUp(){
		character.isInControl = false;
		timeUpText.GetComponent<Renderer>().enabled = true;
		timeUpText.text = "Time's Up!";
		yield return new WaitForSeconds(3f);
		timeUpText.text = "Try Again!";
		character.Failed();
		yield return new WaitForSeconds(5f);
		timeUpText.GetComponent<Renderer>().enabled = false;
		DraraDor.LevelCompleted.success = false;
		Instantiate(levelCompleted);
	}
	IEnumerator Win(){
		character.isInControl = false;
		yield return new WaitForSeconds(2f);
		timeUpText.GetComponent<Renderer>().enabled = true;
		timeUpText.text = "Congratulations!";
		character.Sucess();
		yield return new WaitForSeconds(5f);
		// medalTimes are thresholds on the time left. With 45 seconds left and thresholds 40, 25
		// and 10, the player gets 3 stars.
		if (time >= levels[level].medalTimes[0]){
			DraraDor.LevelCompleted.stars = 3;
		}else if ((time < levels[level].medalTimes[0]) && (time >= levels[level].medalTimes[1])){
			DraraDor.LevelCompleted.stars = 2;
		}else if ((time < levels[level].medalTimes[1]) && (time >= levels[level].medalTimes[2])){
			DraraDor.LevelCompleted.stars = 1;
		}else {
			DraraDor.LevelCompleted.stars = 0;
		}
		// Example: 5000 points, 3 stars and 45.7 seconds left give 5000 + 30000 + 4500 = 39500.
		DraraDor.LevelCompleted.score = score + 10000 * DraraDor.LevelCompleted.stars + 
														(int)time * 100;
		DraraDor.LevelCompleted.success = true;
		timeUpText.GetComponent<Renderer>().enabled = false;
		Instantiate(levelCompleted);
	}
	
	public void UpdateText (tk2dTextMesh text, int textType, int value)
	{
		switch (textType){
		case 0:
			text.text = value.ToString() + "/" + giftsNeeded.ToString();
			break;
		case 1:
			text.text = "Score: " + value.ToString();
			break;
		case 2:
			text.text = "Time: " + value.ToString();
			break;
		}
	}
	
	public void SpawnGift (Transform enemy){
		bool suc = false;
		Vector3 spawnPoint = Vector3.zero;
		do
		{
			// Random points up to 2 units away sideways and 2 units up are cast downward until one
			// hits a collider, and the gift is placed at that hit point.
			Vector3 randDir = new Vector3(Random.Range(-2f,2f), 2, Random.Range(-2f,2f));
			if (Physics.Raycast(enemy.position + randDir, Vector3.down, out hit))
			{
					suc = true;
					spawnPoint = hit.point;
			}
		}while (!suc);
		Instantiate(gift, spawnPoint, Quaternion.identity);
	}
	
	public void AddGift(){
		gifts ++;
		UpdateText(giftsText, 0, gifts);
	}
	
	public void AddScore(int amount)
	{
		score += amount;
		UpdateText(scoreText, 1, score);
	}
}
