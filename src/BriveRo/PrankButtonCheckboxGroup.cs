/*
 * Runs a group of option buttons that share one checker marker and remember the chosen option in
 * PlayerPrefs. A tap moves the checker under the tapped button, toggles its listed objects and
 * stores its type name. Seconds and Touches go under one key; the other four non-Items types go
 * under a second key and also load their page range into PrankButtonPage's static page fields.
 * Items buttons store nothing and send Run instead. At start a button re-applies a stored choice
 * that names it, the chosen page type saves its current page every frame, and Items buttons with a
 * title queue that title for PrankTextTool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BriveRo
{
	public class PrankButtonCheckboxGroup : PrankButton
	{
		/// <summary>
		/// PlayerPrefs key holding the name of the chosen Seconds or Touches button;
		/// PrankController.Run reads it to pick its trigger mode.
		/// </summary>
		public const string SECONDS_OR_TOUCHES_TAG = "BriveRo_SecondsOrTouches";
		public const string ITEMS_TYPE_TAG         = "BriveRo_ItemsType";

		public enum Type { Seconds, Touches, Sounds, Images, Animations, Effects, Items };

		public Transform checkerTransform;

		public Type type;

		public List<GameObject> enableList;
		public List<GameObject> disableList;

		public string title = string.Empty;
		
		/// <summary>
		/// Page range this button loads into PrankButtonPage when it is chosen. While this button's
		/// type is the stored choice, Update overwrites itemsPageIndex with the current page every
		/// frame.
		/// </summary>
		public int itemsPagesMax  = 5;
		public int itemsPageIndex = 1;

		public float fontSize      = 0.475f;
		public float offsetPercents = 0.35f;

		private string             _str;
		private PrankAddInputController _addInputController;
		/// <summary>
		/// Scale taken in Awake, which Init puts back each time the button is chosen.
		/// </summary>
		private Vector3            _initLocalScale;
		
		private void Awake()
		{
			_initLocalScale = this.transform.localScale;
		}

		public void TouchOnDown()
		{
			base.TouchOnDown();
		}
		
		public void TouchOnDrag()
		{
			base.TouchOnDrag();

			if (this != PrankButton.current)
				return;
		}
		
		public void TouchOnUp()
		{
			base.TouchOnUp();
			
			// Acts only when this button is PrankButton.current at release.
			if (this == PrankButton.current)
			{
				Action();
			}
		}

		private void Action()
		{
			Init();
			this.gameObject.SendMessage("ButtonActionStart", SendMessageOptions.DontRequireReceiver);

			ActionInit();
		}

		/// <summary>
		/// Differs from Action only in not sending ButtonActionStart, so a choice restored in Start
		/// raises no such message.
		/// </summary>
		private void ActionSimple()
		{
			Init();
			ActionInit();
		}

		private void ActionInit()
		{
			// Example: an Images button stores "Images" under ITEMS_TYPE_TAG and sets the pages to
			// itemsPageIndex of itemsPagesMax, which is 1 of 5 by default. An Items button only
			// sends Run to its own components.
			if (Type.Seconds == type || Type.Touches == type)
			{
				PlayerPrefs.SetString(SECONDS_OR_TOUCHES_TAG, type.ToString());
			}
			else if (Type.Items != type)
			{
				PlayerPrefs.SetString(ITEMS_TYPE_TAG, type.ToString());

				PrankButtonPage.pageIndex = itemsPageIndex;
				PrankButtonPage.pageMax   = itemsPagesMax;
			}
			else if (Type.Items == type)
			{
				this.SendMessage("Run", SendMessageOptions.DontRequireReceiver);
			}
		}

		private void Init()
		{
			this.transform.localScale = this._initLocalScale;
			
			// Reparenting the checker takes it off whichever button held it before, so only one
			// button in the group shows it.
			checkerTransform.parent         = this.transform;
			checkerTransform.localPosition  = new Vector3(0.0f, 0.0f, -1.0f);

			// Null entries and objects already in the wanted state are skipped. Enables run before
			// disables, so an object in both lists ends up inactive.
			if (null != enableList && 0 < enableList.Count)
			{
				foreach (GameObject go in enableList)
				{
					if(null == go || go.activeSelf)
						continue;
					
					go.SetActive(true);
				}
			}

			if (null != disableList && 0 < disableList.Count)
			{
				foreach (GameObject go in disableList)
				{
					if(null == go || (! go.activeSelf))
						continue;

					go.SetActive(false);
				}
			}
		}
		
		private void Start()
		{
			// A button that starts with the checker as a child is the default. It stores its
			// choice at once where none is stored, so PlayerPrefs is never empty for its key.
			foreach (Transform t in this.transform)
			{
				if(checkerTransform.Equals(t))
				{
					// The key checked depends on the type: a default Seconds button looks at
					// SECONDS_OR_TOUCHES_TAG, and a default Images button looks at ITEMS_TYPE_TAG.
					if (Type.Items == type || string.Empty == PlayerPrefs.GetString(Type.Seconds == type || Type.Touches == type ? SECONDS_OR_TOUCHES_TAG : ITEMS_TYPE_TAG, string.Empty))
						ActionSimple();
					break;
				}
			}
			
			if (Type.Seconds == type || Type.Touches == type)
			{
				_str = PlayerPrefs.GetString(SECONDS_OR_TOUCHES_TAG, string.Empty);
				
				// Only Init is needed here, because the stored value already names this button and
				// PrankController reads it directly.
				if (type.ToString() == _str)
					Init();
			}
			else if (Type.Items != type)
			{
				_str = PlayerPrefs.GetString(ITEMS_TYPE_TAG, string.Empty);
				
				// The full ActionSimple runs here because pageIndex and pageMax are static and
				// must be reloaded from the stored choice.
				if (type.ToString() == _str)
					ActionSimple();
			}
			else if (Type.Items == type)
			{
				// Requires a parent. The controller found there decides in LateUpdate whether the
				// title is shown.
				_addInputController = this.transform.parent.GetComponent<PrankAddInputController>();
			}
		}
		
		private void Update()
		{
			base.Update();

			if (Type.Seconds == type || Type.Touches == type || Type.Items == type)
				return;
			
			_str = PlayerPrefs.GetString(ITEMS_TYPE_TAG, string.Empty);
			
			// Only a button whose type name is currently stored goes on to save the page.
			if (type.ToString() != _str)
				return;

			// Example: pageIndex 3 with pageMax 5 gives 3. That value is saved as the page number
			// LateUpdate compares against.
			itemsPageIndex = Mathf.Clamp(PrankButtonPage.pageIndex, 1, PrankButtonPage.pageMax);
			PlayerPrefs.SetInt("BriveRo_itemsPageIndex_metadata", itemsPageIndex);
		}
		
		private void LateUpdate()
		{
			// Runs every frame and adds one entry to each of PrankTextTool's lists. The five Add
			// calls belong together so the lists stay matched by index.
			if(string.Empty == title || null == PrankTextTool.instance || Type.Items != type)
				return;

			// When Start found a controller, the title shows only while its pageIndex equals the
			// saved page, which defaults to 1 when nothing is saved.
			if (null != _addInputController && PlayerPrefs.GetInt("BriveRo_itemsPageIndex_metadata", 1) != _addInputController.pageIndex)
				return;
			
			PrankTextTool.instance.alignments.Add(TextAnchor.MiddleCenter);
			// Example: a tool fontSize of 40 gives (int)(40 × 0.475) = 19.
			PrankTextTool.instance.fontSizes.Add((int) (PrankTextTool.instance.fontSize * fontSize));
			PrankTextTool.instance.colors.Add(Prank.instance.textColor);
			
			PrankTextTool.instance.labels.Add(title);
			// The label sits above the button's world centre by offsetPercents of its world
			// height, for example 0.35 units for a height of 1.
			PrankTextTool.instance.positions.Add(new Vector2(this.transform.position.x, this.transform.position.y + this.transform.lossyScale.y * offsetPercents));
		}
	}
}
