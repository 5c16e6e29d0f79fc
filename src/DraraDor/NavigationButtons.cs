/*
 * Drives one button on the level-end panel. Update fades the renderer in over 1.1 times
 * LevelCompleted.secondsCountPoints. It then hit-tests the first touch or the left mouse button
 * against a rectangle built from the button's position and scale. A press sends ButtonActionStart,
 * and a release runs whichever of the next, reload and menu actions are enabled. Those actions
 * read the LastLevelPlayed code LevelCompleted wrote, undo or keep its level advance, and then
 * load a scene or hand off to the Level Editor or event listener.
 */
using UnityEngine;
using System.Collections;
using System;
using QualatraLevelManager;
using QualatraTools;


namespace DraraDor 
{
	public class NavigationButtons : MonoBehaviour 
	{
	    public bool isNext = true;
	    public bool isReload = false;
	    public bool isMenu = false;
	
	
		private int checkValue;
		private Vector3 currTouchPos;
        private float _startTime, _fadeAlpha;
		
		public string gameFinishScene = "gameFinishScene";
	    public string gameSceneName = "GAME";
		
		
	
	    // Use this for initialization
	    void Start()
	    {
            _startTime =  Time.time;
			
	    }
		
        // Update is called once per frame
	    void Update()
	    {
		
			if(GetComponent<Renderer>().enabled != true)
			{				
				GetComponent<Renderer>().enabled = true;
			}
		
		
			
	        // Example: with secondsCountPoints 3 the fade takes 3.3 seconds, and input is ignored
	        // until alpha reaches 0.875, about 2.9 seconds after Start.
	        _fadeAlpha = (Time.time - _startTime) / (LevelCompleted.secondsCountPoints*1.1f);
	        _fadeAlpha = Mathf.Clamp01(_fadeAlpha);
            GetComponent<Renderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, _fadeAlpha));

            if (_fadeAlpha < 0.875f) //if more than 0.875f of 1 then handle buttons
	        {
	            return;
	        }
	
	                bool pressStarted = false;

	                if (Input.touchCount > 0)
	                {

	                    // Only the first touch counts: Began marks a press, Ended a release, and
	                    // any other phase ends the frame.
	                    if (Input.GetTouch(0).phase.Equals(TouchPhase.Ended))
	                    {
	                        currTouchPos = LevelCompleted.instance.cam.ScreenToWorldPoint(Input.GetTouch(0).position);
	                    }
	                    else if (Input.GetTouch(0).phase.Equals(TouchPhase.Began))
	                    {
	                        currTouchPos = LevelCompleted.instance.cam.ScreenToWorldPoint(Input.GetTouch(0).position);
	                        pressStarted = true;
	                    }
	                    else
	                    {
	                        return;
	                    }

	                }
	                else if (Input.GetMouseButtonUp(QualatraManager.MOUSE_LEFT))
	                {
	                    currTouchPos = LevelCompleted.instance.cam.ScreenToWorldPoint(Input.mousePosition);
	                }
	                else if (Input.GetMouseButtonDown(QualatraManager.MOUSE_LEFT))
	                {
	                    currTouchPos = LevelCompleted.instance.cam.ScreenToWorldPoint(Input.mousePosition);
	                    pressStarted = true;
	                }
	                else
	                {
	                    return;
	                }

	                // The rectangle is centred on the button and sized by lossyScale, so position
	                // (2,1) with scale (4,2) covers x 0 to 4 and y 0 to 2. The touch point comes
	                // from LevelCompleted's camera.
	                if (new Rect(transform.position.x - (transform.lossyScale.x * 0.5f), transform.position.y - (transform.lossyScale.y * 0.5f), transform.lossyScale.x, transform.lossyScale.y).Contains(new Vector3(currTouchPos.x, currTouchPos.y, 0)))
	                {
	                    // A press only notifies the button; actions run on release, so any release
	                    // inside the rectangle runs them wherever the press began.
	                    if (pressStarted)
	                    {
	                        //or custom method,messages
	                        transform.SendMessage("ButtonActionStart", currTouchPos, SendMessageOptions.DontRequireReceiver);
	                        return;
	                    }

	                    // The flags are not exclusive; each enabled one runs in turn below.
	                    if (isNext)
	                    {
							
							DisableAds();
							
							// The stored code is reset to 0 only for 1 or 5; checkValue keeps the
							// value read, which QualatraVideoAdFinished compares with 5.
							checkValue = QualatraTools.PlayerPrefs.GetInt("LastLevelPlayed"); 
							
							if(checkValue==1)
							{
								QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed",0);
							}
							else if(checkValue==5)
							{
								QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed",0);
							}

							// The first four levels of group 1 skip the ad; when the ad object
							// exists it is sent this button's GameObject, and this method loads
							// nothing itself.
							if(LevelManager.GetCurrentLevelInCurrentGroup() <= 4 && LevelManager.GetCurrentGroup() == 1)
							{
								QualatraVideoAdFinished(true);
							}
							else if(GameObject.Find("QualatraVideoAds"))
	                        {
	                            GameObject.Find("QualatraVideoAds").SendMessage("QualatraShowVideoAd", gameObject);
	                        }
	                        else
	                        {
	                            QualatraVideoAdFinished(true);
	                        }
	                    }
	                    if (isReload)
	                    {
							DisableAds();
							checkValue = QualatraTools.PlayerPrefs.GetInt("LastLevelPlayed"); 
							// Reload undoes the advance LevelCompleted made: code 0 steps the
							// level back by one, code 1 returns to the previous group's last
							// level, and code 5 (failure) reloads as is.
							if(checkValue == 0)
							{
								LevelManager.SetCurrentLevelInCurrentGroup(LevelManager.GetCurrentLevelInCurrentGroup()-1);
								QualatraTools.PlayerPrefs.SetInt("LastLevelPlayed",0);
								LoadLevel();
							}
							else if(checkValue == 1)
							{
								LevelManager.SetCurrentLevelInCurrentGroup(LevelManager.GetLevelsCountInGroup(LevelManager.GetCurrentGroup()-1));
								LevelManager.SetCurrentGroup(LevelManager.GetCurrentGroup()-1);
								
								LoadLevel();
								
							}
							else if(checkValue == 5)
							{
								LoadLevel();
							}
							else
							{
								// Other codes, such as 99, step back a group only when the next
								// group is not coming soon and the current level is 1; otherwise
								// the current level reloads.
								if(LevelManager.IsGroupCoomingSoon(LevelManager.GetCurrentGroup()+1)  || LevelManager.GetCurrentLevelInCurrentGroup() != 1)
								{
								}
								else
								{
								
								LevelManager.SetCurrentLevelInCurrentGroup(LevelManager.GetLevelsCountInGroup(LevelManager.GetCurrentGroup()-1));
								LevelManager.SetCurrentGroup(LevelManager.GetCurrentGroup()-1);
								
								}
								LoadLevel();
							}
	                    }

	                    if (isMenu)
	                    {
						DisableAds();
							// Menu marks the return, then loads through LoadLevel and also, in
							// DestroyMyLevelCompleted, loads scene index 2 asynchronously.
							LevelManager.SetReturnedFromGame(true);
							UnityEngine.PlayerPrefs.SetInt("HomeButtonPressedInGame",1);
	                        LoadLevel();
	                    }

	                    StartCoroutine(DestroyMyLevelCompleted(0f));

	                }
			


	    }
		
	    /// <summary>
	    /// WaitForSeconds(0) still defers to a later frame. Without an event listener the panel
	    /// object is destroyed; with one, non-menu buttons send it loadLevelCallbackName, and
	    /// RequireReceiver logs an error if nothing handles it.
	    /// </summary>
	    IEnumerator DestroyMyLevelCompleted(float waitingSeconds)
	    {
	        yield return new WaitForSeconds(waitingSeconds);

	        if (null == LevelCompleted.eventListener)
	        {
	            if (null != LevelCompleted.instance)
	            {
	                Destroy(LevelCompleted.instance.gameObject);
	            }
	        }
	        else
	        {
	            if(isMenu == false)
	            {
	             LevelCompleted.eventListener.SendMessage(LevelCompleted.loadLevelCallbackName,SendMessageOptions.RequireReceiver);
	            }
	        }


	        if(isMenu == true)
	        {
	            Application.LoadLevelAsync(2);
	        }

	    }
		
		
		//to start next levels
	    public void QualatraVideoAdFinished(bool videoPlayStatus)
	    {

			// Codes above 5, such as the 99 written when no further group exists, load the finish
			// scene.
			if(checkValue > 5)
			{
				Application.LoadLevel(gameFinishScene);
			}
	        else if (null == LevelCompleted.eventListener)
	        {
	            LoadLevel();
	        }
	    }
		
		void DisableAds()
		{
			
			//disable the app spot of each app platform
	        
	        if(GameObject.Find("App Spot Android"))
	        {
	            GameObject.Find("App Spot Android").SetActive(true);
	            GameObject.Find("App Spot Android").GetComponent<appSpot>().enabled = false;
	        }
	        if(GameObject.Find("App Spot IOS Free"))
	        {
	            GameObject.Find("App Spot IOS Free").SetActive(true);
	            GameObject.Find("App Spot IOS Free").GetComponent<appSpot>().enabled = false;
	        }
	        if(GameObject.Find("App Spot IOS Premium"))
	        {
	            GameObject.Find("App Spot IOS Premium").SetActive(true);
	            GameObject.Find("App Spot IOS Premium").GetComponent<appSpot>().enabled = false;
	        }
	        if(GameObject.Find("App Spot Windows Phone"))
	        {
	            GameObject.Find("App Spot Windows Phone").SetActive(true);
	            GameObject.Find("App Spot Windows Phone").GetComponent<appSpot>().enabled = false;
	        }
		}
	
	    void LoadLevel()
	    {
	        // Does nothing while an event listener is set. With a Level Editor object present,
	        // QualatraChangeLevel rebuilds the current level from its data in place instead of
	        // reloading the scene.
	        if (null == LevelCompleted.eventListener)
	        {
			if(GameObject.Find("Level Editor"))
	        {	
				
				GameObject.Find("Level Editor").SendMessage("QualatraChangeLevel");
			}
	        else
	        {
	                Application.LoadLevel(gameSceneName);
	            }
	        }
	    }
	}
	
	
	
}
