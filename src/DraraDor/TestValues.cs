using UnityEngine;

//edit here for your needs
namespace DraraDor 
{
	/// <summary>
	/// Debug window that fills LevelCompleted's statics and spawns the prefab to test success and
	/// fail screens.
	/// </summary>
	public class TestValues : MonoBehaviour 
	{
		//how many stars
		public int stars = 2;
		//final count score
		public int score = 387;
		//sec for count score
		public float secondsCountPoints = 3;
		//window position, size
		private Rect windowRect = new Rect(0, 0, 170, 100);
		//background tex2d
		public Texture2D backgroundTex2D;
		//level completed object
		private GameObject levelCompletedGameObj;
		//Fire event for this cmd name
		private string _cmdName;
		//level completed prefab
		public GameObject levelCompletedPrefab;
		//score shows new Record then?
		public bool hasNewRecord = false;
		
		// Use this for initialization
		void Start() 
		{
			levelCompletedGameObj = null;
		}
		
		void Create(bool success)
		{
			if(null != levelCompletedGameObj)
			{
				Delete();   
			}
			
			// Clamped so the star checks hold and the count-up never divides by zero.
			stars = Mathf.Clamp(stars,0,3);
			score = Mathf.Clamp(score,0,int.MaxValue);
			secondsCountPoints = Mathf.Clamp(secondsCountPoints,0.1f,25f);
			
			LevelCompleted.backgroundTexture = backgroundTex2D;
			LevelCompleted.stars = stars;
			LevelCompleted.score = score;
			LevelCompleted.secondsCountPoints = secondsCountPoints;
			
			
			LevelCompleted.hasNewRecord = hasNewRecord;
			
			//True? Show Level Completed : False? Show level fail
			LevelCompleted.success = success;
			
			//Create prefab levelCompleted
			levelCompletedGameObj = Instantiate(levelCompletedPrefab);
		}
		
		void Delete()
		{
			if(null == levelCompletedGameObj)
			{
				return;
			}
			
			//just delete object
			DestroyImmediate(levelCompletedGameObj);
			
			levelCompletedGameObj = null;
		}
		
		void OnGUI()
		{
			windowRect = GUILayout.Window(5, windowRect, DebugWindow, "Level Completed");
		}
		
		
		void DebugWindow(int windowId)
		{
				GUILayout.BeginHorizontal();
				
				if(GUILayout.Button("Create Level Success",GUILayout.Width(155),GUILayout.Height(55)))
				{
					Create(true);
					
				}
				
				if(GUILayout.Button("Create Level Fail",GUILayout.Width(155),GUILayout.Height(55)))
				{
					Create(false);  
				}
				
				GUILayout.EndHorizontal();
				
				
				
				
				GUI.DragWindow();  
	 
		}
	}
}
