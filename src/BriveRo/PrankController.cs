/*
 * Fires the prank once it is armed. Run reads the trigger mode from PlayerPrefs and the seconds
 * and touches from two number displays, while Update counts released touches or mouse clicks every
 * frame. When the time has passed, or in Touches mode enough releases have come, it clones the
 * sound and other prefabs under their anchors, places those that ask for it at the last release
 * point, and disarms. One instance survives scene loads; later ones are destroyed in Awake.
 */
using UnityEngine;

namespace BriveRo
{
	public class PrankController : MonoBehaviour
	{
		/// <summary>
		/// Set by the first instance's Awake. PrankButtonState calls Run through it.
		/// </summary>
		public static PrankController instance;

		public PrankFontNumbers secondsFontNumber;
		public PrankFontNumbers touchesFontNumber;

		public int seconds;
		public int touches;

		public enum TYPE { Seconds, Touches };
		public TYPE type;

		public GameObject soundPrefab;
		public GameObject otherPrefab;

		public Transform soundAnchor;
		public Transform otherAnchor;

		public bool wasPrankEnabled;

		private float   _timeStarted;
		private int     _touchCount;
		/// <summary>
		/// Holds the armed flag from the last frame so Update can detect the frame in which arming
		/// begins.
		/// </summary>
		private bool    _wasPrankEnabledPrev;
		private string  _str;

		private PrankPrefabSettings         _prankPrefabSettings;
		private PrankStretchToFillScreen    _prankStretchToFillScreen;
		private Vector3                     _lastTouchPos;

		public void Run()
		{
			wasPrankEnabled = true;
			_timeStarted    = Time.time;
			
			_str = PlayerPrefs.GetString(PrankButtonCheckboxGroup.SECONDS_OR_TOUCHES_TAG, string.Empty);
			
			// When neither name is stored, type keeps its previous value.
			if (PrankButtonCheckboxGroup.Type.Seconds.ToString() == _str)
			{
				type = TYPE.Seconds;
			}
			else if (PrankButtonCheckboxGroup.Type.Touches.ToString() == _str)
			{
				type = TYPE.Touches;
			}
			
			// The values are copied at arming time, so later changes to the displays do not affect
			// a running prank.
			seconds = secondsFontNumber.number;
			touches = touchesFontNumber.number;
		}

		private void Awake()
		{
			if (null != instance)
			{
				DestroyImmediate(this.gameObject);
				return;
			}
			else
			{
				DontDestroyOnLoad(this.gameObject);
				instance = this;
				
				Init();
			}
		}
		
		private void Init()
		{
			_wasPrankEnabledPrev = wasPrankEnabled = false;
		}
		
		private void Update()
		{
			// Releases are counted every frame, armed or not. Each ended touch counts once, and
			// mouse buttons count only when no touches are present.
			if (0 < Input.touchCount)
			{
				for (int i = 0; i < Input.touchCount; i++)
				{
					if (TouchPhase.Ended == Input.GetTouch(i).phase)
					{
						_touchCount ++;
						_lastTouchPos = new Vector3(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y, 0);
					}
				}
			}
			else if (Input.GetMouseButtonUp(QualatraManager.MOUSE_LEFT) || Input.GetMouseButtonUp(QualatraManager.MOUSE_RIGHT) || Input.GetMouseButtonUp(QualatraManager.MOUSE_MIDDLE))
			{
				_touchCount ++;
				_lastTouchPos = Input.mousePosition;
			}

			if (! wasPrankEnabled)
				return;
			
			// On the first armed frame the count restarts at 0. This drops releases counted
			// earlier, including those from this same frame.
			if (_wasPrankEnabledPrev != wasPrankEnabled)
			{
				_wasPrankEnabledPrev = wasPrankEnabled;
				_touchCount = 0;
			}

			if (TYPE.Seconds == type && Time.time - _timeStarted < seconds)
				return;

			// Touches mode fires on whichever comes first. For example, with touches 3 and seconds
			// 10, a third release at 4 s fires then, and with no releases it fires at 10 s. A
			// seconds value of 0 fires on the first armed frame.
			if (TYPE.Touches == type && _touchCount < touches && Time.time - _timeStarted < seconds)
				return;

			InstantiatePrank();
			// Disarming resets both flags, so the next Run restarts the count again.
			Init();
		}
		
		private void InstantiatePrank()
		{
			if (null != soundPrefab)
			{
				GameObject soundPrefab = GameObject.Instantiate(this.soundPrefab);
				
				soundPrefab.transform.parent         = soundAnchor;
				// Instantiate uses the prefab's world position and reparenting keeps it, so the
				// prefab's own local position is applied again relative to the anchor.
				soundPrefab.transform.localPosition  = this.soundPrefab.transform.localPosition;

				InitPrankPrefabSettings(soundPrefab);
			}

			if (null != otherPrefab)
			{
				GameObject otherPrefab = GameObject.Instantiate(this.otherPrefab);
				otherPrefab.transform.parent         = otherAnchor;
				otherPrefab.transform.localPosition  = this.otherPrefab.transform.localPosition;

				InitPrankPrefabSettings(otherPrefab);
			}            
		}
		
		private void InitPrankPrefabSettings(GameObject go)
		{
			_prankPrefabSettings = go.GetComponent<PrankPrefabSettings>();

			if (null != _prankPrefabSettings && _prankPrefabSettings.mustBePlaced)
			{
				_prankStretchToFillScreen = go.GetComponent<PrankStretchToFillScreen>();
				// A prefab that must be placed also needs PrankStretchToFillScreen, whose camera
				// maps the touch into world space.
				_prankStretchToFillScreen.InitCamera();

				// _lastTouchPos stays a screen position, so a second placed prefab is placed from it too.
				_prankPrefabSettings.screenTouchPos = _lastTouchPos;
				Vector3 worldTouchPos = _prankStretchToFillScreen.cam.ScreenToWorldPoint(_lastTouchPos);
				_prankPrefabSettings.worldTouchPos  = worldTouchPos;
				// Only x and y follow the touch; the clone keeps its own z.
				go.transform.position = new Vector3(worldTouchPos.x, worldTouchPos.y, go.transform.position.z);
			}
		}
	}
}
