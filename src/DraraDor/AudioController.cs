/*
 * Plays the level-end sounds. Init drops the keyed clips the result did not earn, reading
 * LevelCompleted's static stars and record flag. Unless the SoundsActive preference is 0, it then
 * starts one delayed coroutine per remaining entry, each playing its clip once on this object's
 * AudioSource.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 

namespace DraraDor 
{
	public class AudioController:MonoBehaviour {

	   [System.Serializable]  
		public class AudioSetting
		{
		    public AudioClip audioClip;
		    public float playAfterSeconds;
			public string key = string.Empty;
		}

		public static AudioController instance;
		
	    
	    public List<AudioSetting> audioController = new List<AudioSetting>();
	
	
		void Awake () 
		{
			instance = this;
		}
		

		void Start () 
		{
			Init();
		}
	
		void Init()
		{
			
			// GetIndexByKey returns -1 for a missing key, so each removed key must be in the list.
			// With stars at 1, Star 3 and Star 2 are removed and Star 1 stays.
			if(!LevelCompleted.hasNewRecord)
			{
				audioController.RemoveAt(GetIndexByKey("New Record"));
				
			}
			
			if(LevelCompleted.stars < 3)
			{
				audioController.RemoveAt(GetIndexByKey("Star 3"));
			}
			
			if(LevelCompleted.stars < 2)
			{
				audioController.RemoveAt(GetIndexByKey("Star 2"));
			}
			if(LevelCompleted.stars < 1)
			{
				audioController.RemoveAt(GetIndexByKey("Star 1"));
			}
			
			
			int soundStatus = PlayerPrefs.GetInt("SoundsActive",1);
				
            if(soundStatus == 0)
			{
				return;
			}
			
			
			foreach(AudioSetting myAudio in audioController)
			{
				
				StartCoroutine(SoundOut(myAudio.audioClip,myAudio.playAfterSeconds));
				
			}
		}
		
		
		IEnumerator SoundOut (AudioClip myAudio,float playAfterSeconds) 
		{
        	yield return new WaitForSeconds (playAfterSeconds);
			GetComponent<AudioSource>().PlayOneShot(myAudio);
        }
		
		
		public int GetIndexByKey(string keyStr)
		{
			foreach(AudioSetting myAudio in audioController)
			{
				if(myAudio.key.Equals(keyStr))
				{
					return audioController.IndexOf(myAudio);
				}
			}
			
			return -1;
		}
		
	}
}
