/*
 * Shows the end-of-level result and records progress. Callers set the static fields (success,
 * stars, score, record flags, background) before this object is created. Start then runs Init,
 * which either switches to the failed look or advances levels through LevelManager, stores a
 * per-level best score, shows earned stars and the record label, and writes a LastLevelPlayed code
 * that NavigationButtons reads. Update counts the shown score up, and LateUpdate queues the score
 * labels into TextTool every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using QualatraLevelManager;
using QualatraTools;
using TextTool = BriveRo.PrankTextTool;

namespace DraraDor 
{
	public class LevelCompleted:MonoBehaviour 
	{
	
	    public static LevelCompleted instance;
		
	    /// <summary>
	    /// When null, NavigationButtons loads scenes and destroys this panel itself; when set, it
	    /// is sent loadLevelCallbackName instead.
	    /// </summary>
	    public static GameObject eventListener = null;
		
	    public static string loadLevelCallbackName = "LoadLevelEvent";
	
		public static bool hasNewRecord = false; 
		
		/// <summary>
		/// When false, Init leaves hasNewRecord as the caller set it and writes no stored best
		/// score.
		/// </summary>
		public static bool needToCheckNewRecord = true;
	    
	    public static int stars = 0; //number of earned stars - possible 0 - 3
		
		public static int score = 0; //number final count score
		/// <summary>
		/// Seconds Update takes to count the shown score from 0 up to score; NavigationButtons also
		/// times its fade-in from it, and both divide by it.
		/// </summary>
		public static float secondsCountPoints = 3; //sec for count score
		
		
	    public static bool success = true; //level success?
		
	    public static Texture2D backgroundTexture; //you can change this texture, too
		
	    public Texture2D failedTexture;
	
		public Texture2D failedCharacterTexture;
	
	    public GameObject star_1; //star prefab 1
	    public GameObject star_2; //star prefab 2
	    public GameObject star_3; //star prefab 3
		
		public GameObject newRecord; //prefab new record text
	
	    public GameObject nextButton; //next button prefab
	    public GameObject menuButton; //menu button prefab
	    public GameObject restartButton; //Restart (Try Again) button prefab
	
		
		
		public Transform scoreText;
		public Transform scoreTextShadow;
		public Transform scoreTitle;
		public Transform scoreTitleShadow;
		public Renderer backgroundRenderer;
		public Renderer topCharacterRenderer;
		
	    public Camera cam; //camera for mobile controls
	
		public GameObject LogGameObject; //log object reference 
		
		private Vector3 v3; //own global using
		private Rect rect;  //own global using
		
	    //score
	
	    private int scoreUpdate = 0;
		
		private float startTimeCount;
		
		public static bool lastLevelReached = false;
		
		public bool useLevelManager = true;
		
		/// <summary>
		/// Defaults used when useLevelManager is false; otherwise Init overwrites them from
		/// LevelManager.
		/// </summary>
		private int currentGroup = 1;
		private int lastUnlocked = 1;
		private int levelsCount = 5;
		private int currentLevel = 1;
	
		

	    void Awake() //singleton design pattern
	    {
			
	        // A second copy destroys its own object at once, so the first instance stays the only
	        // one.
	        if (null != instance) 
	        {
	            DestroyImmediate(gameObject);
	            return;
	        }
	
	        instance = this;
	
	    }
		
		void Start()
		{
			Init();
		}

		/// <summary>
		/// Puts the panel into its failed state: clears result values, hides the score so
		/// LateUpdate draws nothing, swaps in the failed textures and removes every unkeyed clip
		/// from AudioController.
		/// </summary>
		public void SetFailed()
		{
			stars = 0;
            hasNewRecord = false;
			score = 0;
			scoreUpdate = 0;
			
			scoreText.gameObject.SetActive(false);
			scoreText.gameObject.SetActive(false);
			
			topCharacterRenderer.material.SetTexture("_MainTex",failedCharacterTexture);
			backgroundTexture = failedTexture;
			
			
			// Matches are gathered first and removed in a second loop, since removing from a List
			// while iterating it with foreach throws.
			List<AudioController.AudioSetting> myAudioSetting = new List<AudioController.AudioSetting>();
			
			foreach(AudioController.AudioSetting myAudio in AudioController.instance.audioController)
			{
				if(myAudio.key.Equals(string.Empty))
				{
					myAudioSetting.Add(myAudio);
				}
			}
			
			foreach(AudioController.AudioSetting myAudio in myAudioSetting)
			{
				AudioController.instance.audioController.Remove(myAudio);
			}
			
			myAudioSetting.Clear();
		}
	
	
	    public void Init()
	    {
			
			//enable in each special app platform the free or premium app version
	        
	        if(GameObject.Find("App Spot Android"))
	        {
	            // GameObject.Find returns only active objects, so each spot found here gets its
	            // appSpot component enabled; DisableAds in NavigationButtons turns them off again.
	            GameObject.Find("App Spot Android").SetActive(true);
	            GameObject.Find("App Spot Android").GetComponent<appSpot>().enabled = true;
	        }
	        if(GameObject.Find("App Spot IOS Free"))
	        {
	            GameObject.Find("App Spot IOS Free").SetActive(true);
	            GameObject.Find("App Spot IOS Free").GetComponent<appSpot>().enabled = true;
	        }
	        if(GameObject.Find("App Spot IOS Premium"))
	        {
	            GameObject.Find("App Spot IOS Premium").SetActive(true);
	            GameObject.Find("App Spot IOS Premium").GetComponent<appSpot>().enabled = true;
	        }
	        if(GameObject.Find("App Spot Windows Phone"))
	        {
	            GameObject.Find("App Spot Windows Phone").SetActive(true);
	            GameObject.Find("App Spot Windows Phone").GetComponent<appSpot>().enabled = true;
	        }
	        
		
	
	    	
            // A negative score becomes 0, so the count-up and the stored best never go below zero.
            score = Mathf.Clamp(score,0,int.MaxValue);
			
			if(useLevelManager)
			{
			
            currentGroup = LevelManager.GetCurrentGroup();
            lastUnlocked = LevelManager.GetLastUnlockedLevelInGroup(currentGroup);
            levelsCount = LevelManager.GetLevelsCountInGroup(currentGroup);
            currentLevel = LevelManager.GetCurrentLevelInCurrentGroup();
			}
			
            // Failure writes LastLevelPlayed 5 and unlocks nothing; success removes the Game Over
            // clip, logs the level and, with the level manager on, advances progress.
            if(!success)
            {

			   SetFailed();
			   QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed",5);

            }
            else
            {


			// GetIndexByKey gives -1 when Game Over is absent, so that entry must exist in
			// AudioController's list.
			AudioController.instance.audioController.RemoveAt(AudioController.instance.GetIndexByKey("Game Over"));
			
			if((QualatraLevelLogs.instance == null) && LogGameObject)
			{
				Instantiate(LogGameObject);
			}
			
			
            if(QualatraLevelLogs.instance != null)
            {
               QualatraLevelLogs.instance.makeLog(currentLevel, currentGroup);
            }

			if(useLevelManager)
			{
            CheckAndUnlockNextLevelInGroup();
			}

            }

            // The best score is keyed by group and level: group 2 level 3 gives
            // LevelCompleted-new-record-2-3. A score of 387 over a stored 300 sets hasNewRecord
            // and stores 387, while an equal score does not. A failed level has score 0 here and
            // never sets a record.
            if(needToCheckNewRecord)
			{
			int oldScore = UnityEngine.PlayerPrefs.GetInt("LevelCompleted-new-record-"+currentGroup+"-"+currentLevel,0);
			hasNewRecord = false;
			
			if(score > oldScore)
			{
				hasNewRecord = true;
				
				UnityEngine.PlayerPrefs.SetInt("LevelCompleted-new-record-"+currentGroup+"-"+currentLevel,score);
				
			}
			}
			// Stars are shown cumulatively: with stars 2, star_1 and star_2 are active and star_3
			// is hidden.
			if(stars >=1)
            {
                star_1.SetActive(true);
            }
            else
            {
                star_1.SetActive(false);
            }
            if(stars >=2)
            {
                star_2.SetActive(true);
            }
            else
            {
                star_2.SetActive(false);
            }
            if(stars >=3)
            {
                star_3.SetActive(true);
            }
            else
            {
                star_3.SetActive(false);
            }
	
	
			if(hasNewRecord)
			{
				newRecord.SetActive(true);
	        }
	        else
	        {
	            newRecord.SetActive(false);
	        }
	
			// backgroundTexture is static, so a value set by SetFailed stays for later panels
			// until a caller assigns another.
			if(null != backgroundTexture) //if background texture is set in inspector at this level completed prefab instanttiate it
			{
				backgroundRenderer.material.SetTexture("_MainTex", backgroundTexture);
			}
	
	
	        //score
					
			scoreUpdate = 0;
			
	        startTimeCount = Time.time;
	
	
	    }
	   

	    // Update is called once per frame
	    void Update()
	    {
			#region textItem
			// TextTool's label lists are emptied here each frame and refilled in LateUpdate, which
			// runs after every Update.
			TextTool.Clear();
			#endregion
			
			
			
			// Example: score 387, secondsCountPoints 3 and 1.5 seconds elapsed give passedTime 0.5
			// and scoreUpdate 193; from 3 seconds on the value is capped at 387.
			float passedTime = (Time.time - startTimeCount) / secondsCountPoints; 

	        scoreUpdate = (int)(passedTime * score);

	        if (scoreUpdate > score)
	        {
	               scoreUpdate = score;

	        }
	
	    }
	    //when level is succeeded
	    void CheckAndUnlockNextLevelInGroup()
	    {
	      
	        // Three cases. A newly reached mid level unlocks and selects the next one and writes
	        // LastLevelPlayed 0. The group's last level moves on to the next group (code 1) or
	        // marks the end (code 99). Any other level, such as replaying level 2 when level 4 is
	        // unlocked, only selects the next level (code 0).
	        if (currentLevel < levelsCount && (lastUnlocked == currentLevel)) //mid level-player in new level (not last level) 
	        {
	                
	                LevelManager.UnlockNextLevelInGroup(currentGroup,currentLevel+1);//unlock next level

	              
	                LevelManager.SetCurrentLevelInCurrentGroup(currentLevel+1);//set next level as current level
					
					QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed",0);

	            
	        }
	        else if (currentLevel == levelsCount) //last level
	        {

	                LevelManager.UnlockNextLevelInGroup(currentGroup, currentLevel + 1);//unlock next level

	                // The next group is unlocked with its first level only if it is not already
	                // unlocked, but it becomes current either way.
	                if (!LevelManager.IsGroupCoomingSoon(currentGroup + 1))
	                {
	                    
	                    if (!LevelManager.IsUnlockedGroup(currentGroup + 1))
	                    {
	                        LevelManager.UnlockGroup(currentGroup + 1);//unlock new next group

	                        LevelManager.UnlockNextLevelInGroup(currentGroup + 1, 1);//unlock first level in new group
	                    }

	                   
	                    LevelManager.SetCurrentGroup(currentGroup + 1);//set this new group as current group
	                    LevelManager.SetCurrentLevelInCurrentGroup(1);//set 1 level as current level in new group
						QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed",1);

	                }
	                else
	                {
	                    // A coming-soon next group leaves group and level unchanged;
	                    // QualatraVideoAdFinished in NavigationButtons treats this 99 as above 5
	                    // and loads gameFinishScene.
	                    LevelCompleted.lastLevelReached = true;//no group was found, therefore is the last level
						QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed",99);
	                }
	            
	        }
	        else
	        {
	            
	            LevelManager.SetCurrentLevelInCurrentGroup(currentLevel + 1);//set next level as current level
				
				QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed",0);
	        }

	            // Runs for all three cases, after the level pointers move, with the level just
	            // played.
	            setScoredStarsNumbers(currentGroup, currentLevel, stars);

	    }

	    private void setScoredStarsNumbers(int groupNumber, int levelNumber, int starsNumber)//custom sore handler
	    {
	        int scoreStars = 0;

	        scoreStars = LevelManager.GetStars(groupNumber, levelNumber);
		
			// Only a better result is stored, so replaying with fewer stars keeps the best count.
			if(scoreStars < starsNumber)
			{
				LevelManager.SetStars(groupNumber,levelNumber,starsNumber);
			}
			
	    }
	
	
	    void LateUpdate()
	    {

			// Hidden by SetFailed on failure, which leaves the panel with no score text.
			if(!scoreText.gameObject.activeSelf)
			{
				return;
			}
			
			
			// Each label appends one entry to each of the five TextTool lists so their indices
			// stay aligned. Every label uses 55% of the tool's base font size, and positions take
			// the anchors' world x and y.
			TextTool.instance.alignments.Add(TextAnchor.MiddleCenter);
			TextTool.instance.fontSizes.Add((int)(TextTool.instance.fontSize * 0.55f));
			TextTool.instance.colors.Add(Color.black);
			TextTool.instance.labels.Add("Score:");
			
			TextTool.instance.positions.Add(new Vector2(scoreTitleShadow.transform.position.x,scoreTitleShadow.transform.position.y));
			
			
			TextTool.instance.alignments.Add(TextAnchor.MiddleCenter);
			TextTool.instance.fontSizes.Add((int)(TextTool.instance.fontSize * 0.55f));
			TextTool.instance.colors.Add(Color.white);
			TextTool.instance.labels.Add("Score:");
			
			TextTool.instance.positions.Add(new Vector2(scoreTitle.transform.position.x,scoreTitle.transform.position.y));
			
			TextTool.instance.alignments.Add(TextAnchor.MiddleCenter);
			TextTool.instance.fontSizes.Add((int)(TextTool.instance.fontSize * 0.55f));
			TextTool.instance.colors.Add(Color.black);
			TextTool.instance.labels.Add(scoreUpdate.ToString());
			
			TextTool.instance.positions.Add(new Vector2(scoreTextShadow.transform.position.x,scoreTextShadow.transform.position.y));
			
			TextTool.instance.alignments.Add(TextAnchor.MiddleCenter);
			TextTool.instance.fontSizes.Add((int)(TextTool.instance.fontSize * 0.55f));
			TextTool.instance.colors.Add(Color.white);
			TextTool.instance.labels.Add(scoreUpdate.ToString());
			
			TextTool.instance.positions.Add(new Vector2(scoreText.transform.position.x,scoreText.transform.position.y));
			
	    }
	}
	
	
	
}
