/*
 * Left and Right buttons move a page number held in static fields, shared with
 * PrankButtonCheckboxGroup, which loads and reads it. Each button hides when no further page lies
 * in its direction.
 */
using UnityEngine;

namespace BriveRo
{
	public class PrankButtonPage : PrankButton
	{
		/// <summary>
		/// Because these fields are static, every page button and every checkbox group see the same
		/// page. Pages count from 1.
		/// </summary>
		public static int pageIndex = 1;
		public static int pageMax   = 1;

		public enum Type { Left, Right };
		
		public Type type;
		
		private Vector3	_initLocalScale;
		
		private void Awake()
		{
			this._initLocalScale = this.transform.localScale;
		}
		
		private void Start()
		{
			this.transform.localScale = this._initLocalScale;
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
			
			if (this == PrankButton.current)
			{
				Action();
			}
		}

		private void Action()
		{
			this.gameObject.SendMessage("ButtonActionStart", SendMessageOptions.DontRequireReceiver);
			
			if (Type.Left == type)
			{
				pageIndex--;
				// Keeps the page within 1..pageMax. For example, with pageMax 5, Right on page 5
				// goes to 6 and back to 5.
				if (pageIndex <= 1) pageIndex = 1;
			}
			else if (Type.Right == type)
			{
				pageIndex++;
				if (pageIndex >= pageMax) pageIndex = pageMax;
			}
		}

		private void Update()
		{
			base.Update();
			
			// Left is hidden on page 1, and Right is hidden on pageMax.
			if (Type.Left == type)
			{
				if (pageIndex > 1)
					this.GetComponent<Renderer>().enabled = true;
				else
					this.GetComponent<Renderer>().enabled = false;
			}
			else if (Type.Right == type)
			{
				if (pageIndex < pageMax)
					this.GetComponent<Renderer>().enabled = true;
				else
					this.GetComponent<Renderer>().enabled = false;
			}
		}
	}
}
