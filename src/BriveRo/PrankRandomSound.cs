/*
 * Plays mainSound once at start, then one random clip from randomList each frame in which a touch
 * ends. When there are no touches, it plays on any mouse button release instead.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BriveRo{
	[RequireComponent(typeof(AudioSource))]
	public class PrankRandomSound : MonoBehaviour {

		public AudioClip mainSound;
		
		public List<AudioClip> randomList;
		
		void Start () {
			GetComponent<AudioSource>().PlayOneShot(mainSound);
		}
		
		public void Update () {

			if(Input.touchCount>0){
				for(int i=0;i<Input.touchCount;i++){
					if(Input.GetTouch(i).phase.Equals(TouchPhase.Ended)){
						PlayRandomSound();
						// Returning after the first ended touch limits playback to one clip per
						// frame, even if several touches end together.
						return;
					}
				}
			} else {
				if(Input.GetMouseButtonUp(QualatraManager.MOUSE_LEFT) || Input.GetMouseButtonUp(QualatraManager.MOUSE_RIGHT) || Input.GetMouseButtonUp(QualatraManager.MOUSE_MIDDLE)){
					PlayRandomSound();
					return;
				}
			}		
		}
		
		void PlayRandomSound(){
			// A null or empty list plays nothing; the integer Random.Range below excludes its
			// upper bound, so every clip can be picked.
			if(null==randomList || randomList.Count==0){
				return;
			}
			GetComponent<AudioSource>().PlayOneShot(randomList[Random.Range(0,randomList.Count)]);
		}
	}
}
