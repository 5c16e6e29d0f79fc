using UnityEngine;
using System.Collections;

// We have two image screens - a quit image and a resume (pause) image
// We use top middle placing variables for images
// allowing for receding navigations and images

public class quitMenuTest : MonoBehaviour {
	
	//private
	private bool resumeActive;
	private float guiRatio;
	// simple angle discrimination variabes needed
	private float placingx;
	private float placingy;
	private float sWidth;
	private float sHeigth;
	
	//images
	public Texture2D imageBackground;
	public Texture2D imageBackgroundResume;
	
	// Quit Menu Active Variables 
	public bool quitActive;
	
	//public checkboxes for general placings
	public bool LeftTop; 
	public bool MiddleTop;
	public bool RightTop;
	public bool LeftMiddle;
	public bool Middle;
	public bool RightMiddle;
	public bool LeftBottom;
	public bool MiddleBottom;
	public bool RightBottom;
	
	// DEBUG OPTIONS 
	public bool printDebug;
	
	//adjustment sizes
	public int marginOverall;
	public int marginLeft;
	public int marginRight;
	public int marginTop;
	public int marginBottom;
	
	//image sizes //adjustment for viewing devices
	public float imageSizeLandscape;
	public float imageSizePortrait;
	
	// proportion / distributed sizing
	private float imageSize;
	private float myProportion;
	private float adX;
	private float adY;
	private float imageSizeY;
	private float imageSizeX;	
	
	public int nextLevel = 1;
	
	public int gotoQuitLevel;
	
	// rayban object variables
	private Camera m_Camera;
	private bool amActive;
	private GameObject myContainer;
	
	private float savedTimeScale;
	
	public bool rayban;
	
	public float raybanDistance = 5.0f;
	
	public bool timeFreeze = true;
	private bool setTimeFreeze;
	
	public int setToFront = -2000000;
	
	private bool dieApp;
	
	private int fromEntryValue = 99;  // 1 = instant, 2 = is Quit, 99 = false
	
	void Start() {
		
		// PlayerPrefs.GetInt returns 0 when the key is absent, so on a first run this replaces the
		// default 99 with 0, not 99.
		fromEntryValue = PlayerPrefs.GetInt("FromEnrty");
		
		// get settings
		sWidth = Screen.width;
		sHeigth = Screen.height;
		// simple angle discrimination needed
		placingx = sWidth/2;
		placingy = sHeigth/2;
		
		if (sWidth > sHeigth) {
			imageSize = imageSizeLandscape;
		}
		else {
			imageSize = imageSizePortrait;
		}
	
		// define size proportion	
		float heightproportion = (float)Screen.height/imageBackground.height;
		float widthproportion = (float)Screen.width/imageBackground.width;
		
		// compute size of the pack
		imageSizeY = imageBackground.height/2.0f*imageSize;
		imageSizeX = imageBackground.width/2.0f*imageSize;
	
		// decide sizing method
		if (heightproportion < widthproportion ) {
			myProportion = heightproportion;
		}
		else {
			myProportion = widthproportion;
		}
		createImage();
	}

	/// <summary>
	/// Flags are checked in order, so if several are set the last true one wins. If none is set,
	/// adX and adY stay 0 and the panel sits in the top-left corner with no margin.
	/// </summary>
	void createImage() {
		// adjust top images
		if (LeftTop == true){
		adX = (marginOverall+marginLeft) * myProportion;
		adY = (marginOverall+marginTop) * myProportion;}
		if (MiddleTop == true){
		// Centres the scaled width on the screen: 640 - 256/2*2.5 = 320.
		adX = placingx-imageSizeX/2*myProportion;
		adY = (marginOverall+marginTop) * myProportion;}
		if (RightTop == true){
		// Margins are in texture pixels and are scaled with the image before being taken from the
		// right edge.
		adX = sWidth-(imageSizeX+marginOverall+marginRight)*myProportion;
		adY = (marginOverall+marginTop) * myProportion;}
		
		// adjust middle images
		if (LeftMiddle == true){
		adX = (marginOverall+marginLeft) * myProportion;
		adY = placingy-imageSizeY/2*myProportion;}
		if (Middle == true){
		adX = placingx-imageSizeX/2*myProportion;
		adY = placingy-imageSizeY/2*myProportion;}
		if (RightMiddle == true){
		adX = sWidth-(imageSizeX+marginOverall+marginRight)*myProportion;
		adY = placingy-imageSizeY/2*myProportion;}
		
		// adjust bottom images
		if (LeftBottom == true){
		adX = (marginOverall+marginLeft)*myProportion;
		adY = sHeigth-(imageSizeY+marginOverall+marginBottom)*myProportion;}
		if (MiddleBottom == true){
		adX = placingx-imageSizeX/2*myProportion;
		adY = sHeigth-(imageSizeY+marginOverall+marginBottom)*myProportion;}
		if (RightBottom == true){
		adX = sWidth-(imageSizeX+marginOverall+marginRight)*myProportion;
		adY = sHeigth-(imageSizeY+marginOverall+marginBottom)*myProportion;}
	}
	
	// Prepare for Resume at Application Pause

	public void OnApplicationPause() {
		// The resume panel is not raised while the quit panel is showing.
		if (!quitActive) {
		fromEntryValue = PlayerPrefs.GetInt("FromEnrty");
		resumeActive = true;
			if (rayban == true) {RayBanObject();}
		if (timeFreeze == true) {setTimeFreeze = true;}	
		}
	}//OAPause
	
	// Do Quit
	
	IEnumerator QuitWait() {
		if (printDebug == true) {Debug.Log("IEnumerator QuitWait()");}
		// dieApp is only ever set to true, so Application.Quit is requested once and later calls
		// do nothing. The quit comes one frame after the coroutine starts.
		if (dieApp == false) {
		dieApp = true;	
		for (int i = 0; i < 1; i++) {yield return null;}
		Application.Quit();
		}
	}
	
	void OnApplicationQuit() {
		if (printDebug == true) {Debug.Log("void OnApplicationQuit()");}
		// Stores 99 so the next launch reads the value meant as "false".
		PlayerPrefs.SetInt("FromEnrty", 99);
		fromEntryValue = PlayerPrefs.GetInt("FromEnrty");
	}

	// initialize rayban icon
	
	void RayBanObject() {	
		// Only one blocker object exists at a time; it is found by the name given below.
		if (GameObject.Find("RayBan Object (Quit Menu)") == null) {	
					
			m_Camera = Camera.main;
			amActive = true;
			myContainer = new GameObject();
			myContainer.name = "RayBan Object (Quit Menu)";
			myContainer.transform.localScale = new Vector3(1000,1000,0.1f);
			myContainer.transform.position = transform.position;
			myContainer.AddComponent<BoxCollider>();
		
		myContainer.transform.position = m_Camera.transform.position;
		myContainer.transform.position -= new Vector3( m_Camera.nearClipPlane + 5.000001f , m_Camera.nearClipPlane + 5.000001f , m_Camera.nearClipPlane + 5.000001f );		
		
		}//RayBanObject exists?
	}
	
	// Show Quit Menu
	
	void OnGUI () {
		
		// quit screen
		if (quitActive == true && (fromEntryValue == 99 || Application.loadedLevel != 0)) {	
		
		// Lower GUI.depth draws on top, so this large negative value puts the panel above other
		// OnGUI drawing.
		GUI.depth = setToFront;
		GUI.DrawTexture(new Rect(adX,adY,imageSizeX*myProportion,imageSizeY*myProportion),imageBackground);

		// Quit Button (invisible)
		GUI.color = new Color(1.0f,1.0f,1.0f,0.0f);
		if (GUI.Button(
		new Rect(
			adX+8*myProportion*imageSize,
			adY+68*myProportion*imageSize,
			80*myProportion*imageSize,
			56*myProportion*imageSize),"quit")) {
			
			
			// savedTimeScale starts at 0, so timeScale is only restored once a positive value has
			// been captured.
			if (savedTimeScale > 0) { Time.timeScale = savedTimeScale;}
			setTimeFreeze = false;
			amActive = false;
			if (rayban == true) {Destroy(myContainer);}
			quitActive = false;
			
			// Stores 2 before the delayed quit, so a back press during the wait also takes the
			// quit path.
			if (Application.loadedLevel == 0 && fromEntryValue == 1) {
				//Quit		
				if (printDebug == true) {Debug.Log("FromEntryValue = " + fromEntryValue + " -- QuitWait");}
				PlayerPrefs.SetInt("FromEnrty", 2);
				fromEntryValue = PlayerPrefs.GetInt("FromEnrty");
				StartCoroutine(QuitWait());
			
			// IF THERE ARE MORE THAN ONE LEVELS
			// This part is meant for multilevel games, only place where you need to make changes
			}
				else if (Application.loadedLevel > 0) {
				//Next level
				if (printDebug == true) {Debug.Log("FromEntryValue = " + fromEntryValue + " -- GoToPostAd");}
				// In later levels the quit button loads gotoQuitLevel instead of quitting.
				Application.LoadLevelAsync(gotoQuitLevel);				
			}
				else {
				//Quit
				if (printDebug == true) {Debug.Log("ELSE FromEntryValue = " + fromEntryValue + " -- QuitWait");}
				PlayerPrefs.SetInt("FromEnrty", 2);
				fromEntryValue = PlayerPrefs.GetInt("FromEnrty");
				StartCoroutine(QuitWait());				
			}

		}//quit button
		
		// More Games (invisible)
		if (GUI.Button(
		new Rect(
			adX+88*myProportion*imageSize,
			adY+68*myProportion*imageSize,
			80*myProportion*imageSize,
			56*myProportion*imageSize),"more")) {
		
			if (savedTimeScale > 0) { Time.timeScale = savedTimeScale;}
			setTimeFreeze = false;
			amActive = false;
			if (rayban == true) {Destroy(myContainer);}
			quitActive = false;
			Application.OpenURL("market://details?id=com.example.gingerbreadrun");		
		}//more games button
	
		
		// Cancel (invisible)
		if (GUI.Button(
		new Rect(
			adX+168*myProportion*imageSize,
			adY+68*myProportion*imageSize,
			81*myProportion*imageSize,
			56*myProportion*imageSize),"cancel")) {
			
			if (savedTimeScale > 0) { Time.timeScale = savedTimeScale;}
			setTimeFreeze = false;
			amActive = false;
			if (rayban == true) {Destroy(myContainer);}
			quitActive = false;
			
			
			if (Application.loadedLevel == 0 && fromEntryValue == 1) {
				PlayerPrefs.SetInt("FromEnrty", 99);
			}
			else {
			PlayerPrefs.SetInt("FromEnrty", 99);
					// When a QuitController exists, this object is deactivated, which stops its
					// OnGUI and Update. The return skips the rest of this frame's drawing.
					if (GameObject.Find("QuitController")) {
					gameObject.SetActive(false);
					return;
				}
			}
		

		}//cancel button
			else 
		{
			// Runs on frames without a cancel click. The timeScale > 0 check keeps a frozen 0 from
			// overwriting the saved scale.
			if (Time.timeScale > 0) {
				savedTimeScale = Time.timeScale;
					if (setTimeFreeze == true) {
					Time.timeScale = 0;
					}
			}
		}

		}
		
		// resume screen	
		if (resumeActive == true) {	
		GUI.depth = setToFront;
		GUI.DrawTexture(new Rect(adX,adY,imageSizeX*myProportion,imageSizeY*myProportion),imageBackgroundResume);

		// transparency
		GUI.color = new Color(1.0f,1.0f,1.0f,0.7f);
			
			// Where time freezes, the resume button is only drawn once Time.timeScale is 0. The
			// first running frame only saves the scale and freezes.
			if (Time.timeScale > 0 && setTimeFreeze == true) {
				savedTimeScale = Time.timeScale;
				if (setTimeFreeze == true) {
					Time.timeScale = 0;
					}
			}
			else if (GUI.Button(
		new Rect(
			adX+49*myProportion*imageSize,
			adY+56*myProportion*imageSize,
			154*myProportion*imageSize,
			51*myProportion*imageSize)," ")) {
		
			if (savedTimeScale > 0) { Time.timeScale = savedTimeScale;}
			setTimeFreeze = false;
			amActive = false;
			if (rayban == true) {Destroy(myContainer);}
			quitActive = false;
			resumeActive = false;
			
			}//invisible resume button
		}
	}//OnGui
	
	void Update() {	
		
	// Unity reports the Android back key as Escape.
	if (Input.GetKeyUp(KeyCode.Escape)) {
	
	if (!resumeActive) {	
	quitActive = true;
	if (rayban == true) {RayBanObject();}
	if (timeFreeze == true) {setTimeFreeze = true;}
	}
		fromEntryValue = PlayerPrefs.GetInt("FromEnrty");
		if (fromEntryValue == 2 || (Application.loadedLevel == 0 && fromEntryValue == 1)) {
				if (fromEntryValue != 99) {	
		if (printDebug == true) {Debug.Log("Update ----- Quit Pressed");}
			PlayerPrefs.SetInt("FromEnrty", 99);
			StartCoroutine(QuitWait());			
		}
		}
		// isLoadingLevel stops repeated presses from starting a second load.
		if (Application.loadedLevel == 0 && fromEntryValue == 99 && Application.isLoadingLevel == false) {
		Application.LoadLevel(nextLevel);
		}
	}
	
	// On Active - turn object
	 if (amActive == true) {
        // Keeps the blocker turned to face the camera.
        myContainer.transform.LookAt(myContainer.transform.position + m_Camera.transform.rotation * Vector3.back, m_Camera.transform.rotation * Vector3.up);
     }
	}//Update
}//Class
