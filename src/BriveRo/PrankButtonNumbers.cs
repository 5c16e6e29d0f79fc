/*
 * Left and Right buttons step the number shown by a PrankFontNumbers down or up. They step once
 * per tap, repeat while held, and hide themselves when the number is at 0 or at its maxNumber.
 */
using UnityEngine;

namespace BriveRo
{
	public class PrankButtonNumbers : PrankButton
	{
		public enum Type { Left, Right };

		public Type type;

		public PrankFontNumbers fontNumber;
		
		private float _lastStartTime;
		private float _firstStartTime;
		private float _speedTime;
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
			
			_firstStartTime = _lastStartTime = Time.time;
			// A fresh press starts repeating at one step per 0.5 s.
			_speedTime = 0.5f;
		}
		
		public void TouchOnDrag()
		{
			base.TouchOnDrag();
			
			// A hidden button does not repeat, so holding stops at the limit.
			if (this != PrankButton.current || ! this.GetComponent<Renderer>().enabled)
				return;
			
			// Each full second of holding halves the interval: 0.5, 0.25, 0.125 s and so on.
			// Halving stops once the interval falls below 0.01 s, after the step from 0.015625 to
			// about 0.0078.
			if (Time.time - _firstStartTime >= 1.0f && _speedTime >= 0.01f)
			{
				_firstStartTime  = Time.time;
				_speedTime      *= 0.5f;
			}
			
			if (Time.time - _lastStartTime >= _speedTime)
			{
				_lastStartTime = Time.time;
				
				Action();
			}
		}
		
		public void TouchOnUp()
		{
			base.TouchOnUp();
			
			if (this == PrankButton.current)
			{
				// Release also steps once, so a short tap gives exactly one step.
				Action();
			}
		}

		private void Action()
		{
			this.gameObject.SendMessage("ButtonActionStart", SendMessageOptions.DontRequireReceiver);

			if (Type.Left == type)
				fontNumber.number--;
			else if (Type.Right == type)
				fontNumber.number++;
		}

		private void Update()
		{
			base.Update();
			
			// Renderer visibility also gates repeats in TouchOnDrag. The value itself is kept in
			// range by the clamp in PrankFontNumbers.
			if (Type.Left == type)
			{
				if (fontNumber.number > 0)
					this.GetComponent<Renderer>().enabled = true;
				else
					this.GetComponent<Renderer>().enabled = false;
			}
			else if (Type.Right == type)
			{
				if (fontNumber.number < fontNumber.maxNumber)
					this.GetComponent<Renderer>().enabled = true;
				else
					this.GetComponent<Renderer>().enabled = false;
			}
		}
	}
}
