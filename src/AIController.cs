/*
 * Drives one enemy with a NavMeshAgent through a coroutine that ticks once per fixed update. The
 * enemy switches between idle pauses and walks to a random spawn point, or, for type 2, to a
 * random object tagged Gifts. Hit changes its state from outside: it lures, ties up or kills the
 * enemy. On death each gift it carried is dropped through GameManager.SpawnGift before scoreDeal
 * is added.
 */
using UnityEngine;
using System.Collections;

public class AIController : MonoBehaviour {

	public int type;
	public int giftsPicked;
	public int scoreDeal;
	/// <summary>
	/// x and y are the lower and upper bounds of the random idle pause.
	/// </summary>
	public Vector2 waitTime;
	public Renderer gift;
	public Renderer wrench;
	public Collider giftCol;
	public float tiedTime;
	public EnemyState state;
	private Animator anim;
	private UnityEngine.AI.NavMeshAgent agent;
	private GameManager manager;
	private GameObject giftTarget;
	private Vector3 nextPos;
	private Vector3 lastPos;
	private float time;
	private float actualWaitTime;
	private bool isTied;
	
	void Start () {
		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		anim = GetComponent<Animator>();
		manager = FindObjectOfType<GameManager>();
		anim.SetFloat("speed", 0);
		time = Time.time;
		actualWaitTime = Random.Range(waitTime.x, waitTime.y);
		gift.enabled = false;
		wrench.enabled = false;
		StartCoroutine ("AI");
	}
	
	IEnumerator AI(){
		// The loop ends only when Hit sets the dead state, so the code after it runs once as the
		// death sequence.
		while (state != EnemyState.dead){
			anim.SetFloat("speed", agent.velocity.magnitude);
			if (giftsPicked > 0 && gift.enabled == false){
				gift.enabled = true;
				giftCol.enabled = true;
			}
			// Checking that the wrench is still hidden makes this run once per tying, on the first
			// tick after Hit(4).
			if (isTied && wrench.enabled == false){
				agent.Stop();
				wrench.enabled = true;
				state = EnemyState.idle;
			}
			switch (state){
			case EnemyState.idle:
				Idle();
				break;
			case EnemyState.walk:
				Walk();
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		GetComponent<AudioSource>().Play();
		agent.Stop();
		GetComponent<Collider>().enabled = false;
		gift.enabled = false;
		giftCol.enabled = false;
		wrench.enabled = false;
		anim.SetBool("isDead", true);
		// Example: an enemy carrying 3 gifts drops 3, each at its own random ground point.
		for (int c = 0; c < giftsPicked; c++){
			manager.SpawnGift(transform);
		}
		manager.AddScore(scoreDeal);
	}
	
	void Idle(){
		if (isTied){
			// SetWaitTime reset time when the enemy was tied, so tiedTime is counted from the hit.
			if (Time.time - time > tiedTime){
				isTied = false;
				wrench.enabled = false;
				agent.Resume();
				GoToDestination();
			}
		}
		else
		{
			if (Time.time - time > actualWaitTime){
				GoToDestination();
			}
		}
	}
	void Walk(){
		// Within half a unit of the destination the enemy stops walking and draws a new idle
		// pause.
		if (agent.remainingDistance < 0.5f){
			SetWaitTime();
		}
		if (agent.isOnOffMeshLink){
			// The animator check keeps the jump trigger from being set again on every tick while
			// the enemy crosses the link.
			if(!anim.GetCurrentAnimatorStateInfo(0).IsName("jump")){
				anim.SetTrigger("isJumping");
			}
		}
	}
	
	void SetWaitTime(){
		time = Time.time;
		actualWaitTime = Random.Range(waitTime.x, waitTime.y);
		state = EnemyState.idle;
	}
	
	void GoToDestination(){
		switch (type){
		case 2:
			GameObject[] gifts = GameObject.FindGameObjectsWithTag("Gifts");
			if (gifts.Length > 0)
			{
				giftTarget = gifts[Random.Range(0,gifts.Length)];
				agent.SetDestination(giftTarget.transform.position);
			}
			else
			{
				agent.SetDestination(manager.spawnPos[Random.Range(0, manager.spawnPos.Length)].position);
			}
			break;
		default:
			agent.SetDestination(manager.spawnPos[Random.Range(0, manager.spawnPos.Length)].position);
			break;
			
		}
		state = EnemyState.walk;
		
	}
	/// <summary>
	/// bulletType 1 sends the enemy walking to itemPos, 4 ties it in place, and any other value
	/// kills it.
	/// </summary>
	public void Hit(int bulletType, Vector3 itemPos){
		switch (bulletType){
		case 1:
			state = EnemyState.walk;
			agent.SetDestination (itemPos);
			break;
		case 4:
			isTied = true;
			SetWaitTime();
			break;
		default:
			state = EnemyState.dead;
			break;
		}
	}
}
