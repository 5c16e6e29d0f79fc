/*
 * Shows a non-negative number with one child renderer per digit, swapping in one of ten digit
 * materials. Children are taken in order, and the last child is the ones place. Update redraws
 * only when the clamped number changes. With showLeftZeros off, unused leading children are
 * hidden, and LateUpdate re-centres the visible digits on x whenever the hidden count changes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BriveRo
{
	public class PrankFontNumbers : MonoBehaviour
	{
		public int number;
		
		public Material digit_0;
		public Material digit_1;
		public Material digit_2;
		public Material digit_3;
		public Material digit_4;
		public Material digit_5;
		public Material digit_6;
		public Material digit_7;
		public Material digit_8;
		public Material digit_9;

		/// <summary>
		/// When set, Start copies its ten digit materials over this instance's own.
		/// </summary>
		public PrankFontNumbers cloneFontNumbers;

		/// <summary>
		/// A value of 0 or less makes Start fill in the largest number the children can show.
		/// </summary>
		public int maxNumber = 0;

		public List<Transform> childTransforms;
		
		public bool showLeftZeros = true;
		
		/// <summary>
		/// Start sets _prevNumber to -1 so the first Update always draws.
		/// </summary>
		public int _prevNumber = 0;
		public int _n          = 0;
		public int _prevLeftZeros = 0;
		public int _leftZeros = 0;

		private string          _numberStr;
		private Transform       _t;
		private Vector3         _vec3;
		
		private void Start()
		{
			_prevNumber = -1;
			
			if (null != this.cloneFontNumbers)
			{
				digit_0 = cloneFontNumbers.digit_0;
				digit_1 = cloneFontNumbers.digit_1;
				digit_2 = cloneFontNumbers.digit_2;
				digit_3 = cloneFontNumbers.digit_3;
				digit_4 = cloneFontNumbers.digit_4;
				digit_5 = cloneFontNumbers.digit_5;
				digit_6 = cloneFontNumbers.digit_6;
				digit_7 = cloneFontNumbers.digit_7;
				digit_8 = cloneFontNumbers.digit_8;
				digit_9 = cloneFontNumbers.digit_9;
			}
			
			childTransforms = new List<Transform>();
			
			for (int i = 0; i < this.transform.childCount; i ++)
			{
				childTransforms.Add(this.transform.GetChild(i));
			}

			if (0 >= maxNumber)
			{
				maxNumber = 0;
				
				for (int i = 0; i < childTransforms.Count; i ++)
				{
					// Example: three children give 9 + 90 + 900 = 999.
					maxNumber += 9 * (int) Mathf.Pow(10, i);
				}
			}
			
			_prevLeftZeros = _leftZeros = 0;
		}
		
		private void Update()
		{
			number = Mathf.Clamp(number, 0, maxNumber);

			if (_prevNumber != number)
			{
				_prevNumber = number;
			}
			else
			{
				return;
			}
			
			_numberStr = number.ToString();
			
			// Digits are placed right-aligned. For 42 on three children, i = 1 puts '4' on child 1
			// and i = 0 puts '2' on child 2. When there are more digits than children, the leading
			// digits get a negative index and are skipped, so 123 on two children shows 23.
			for (int i = _numberStr.Length - 1; i >= 0; i --)
			{
				_n = childTransforms.Count - i - 1;
				
				if (_n < 0 || _n >= childTransforms.Count)
					continue;
				
				SetDigit(int.Parse(_numberStr[_numberStr.Length - i - 1].ToString()), _n);
			}
			
			// Leading children without a digit get 0 or are hidden. For 42 on three children only
			// child 0 is affected. SetDigit re-enables a hidden child, so digits come back when
			// the number grows.
			for (int i = 0; i < childTransforms.Count - _numberStr.Length; i ++)
			{
				if (showLeftZeros)
				{
					SetDigit(0, i);
				}
				else
				{
					childTransforms[i].GetComponent<Renderer>().enabled = false;
				}
			}
			
			CheckLeftZeros();
		}

		private void CheckLeftZeros()
		{
			for (int i = 0; i < childTransforms.Count - 1; i ++)
			{
				// Finds the first hidden child followed by a visible one, so _leftZeros becomes
				// the count of hidden leading children. That is 1 for 42 on three children, 2 for
				// 0, and 0 when nothing is hidden.
				if (! childTransforms[i].GetComponent<Renderer>().enabled && childTransforms[i + 1].GetComponent<Renderer>().enabled)
				{
					_leftZeros = i + 1;
					return;
				}
			}
			
			_leftZeros = 0;
			return;
		}
		
		private void MoveDigits()
		{
			for (int i = _leftZeros; i < childTransforms.Count; i ++)
			{
				_t    = childTransforms[i];
				_vec3 = _t.localPosition;
				
				// Visible digits are spaced 0.6 of a child's x scale apart and centred on 0. With
				// two visible digits at scale 1, they go to -0.3 and 0.3. Hidden children are not
				// moved.
				_vec3.x  = _t.localScale.x *  0.6f * ((childTransforms.Count - _leftZeros) / -2.0f + (i - _leftZeros));
				_vec3.x += _t.localScale.x *  0.3f;
				
				_t.localPosition = _vec3;
			}
		}

		private void SetDigit(int d, int index)
		{
			_t = childTransforms[index];
			
			if (null == _t)
				return;
			
			Renderer renderer = _t.GetComponent<Renderer>();
			
			if (! renderer.enabled)
				renderer.enabled = true;

			// d comes from a single decimal character, so it is always in the range 0-9.
			switch (d)
			{
			case 0:
				renderer.sharedMaterial = digit_0;
				break;
				
			case 1:
				renderer.sharedMaterial = digit_1;
				break;
				
			case 2:
				renderer.sharedMaterial = digit_2;
				break;
				
			case 3:
				renderer.sharedMaterial = digit_3;
				break;
				
			case 4:
				renderer.sharedMaterial = digit_4;
				break;
				
			case 5:
				renderer.sharedMaterial = digit_5;
				break;
				
			case 6:
				renderer.sharedMaterial = digit_6;
				break;
				
			case 7:
				renderer.sharedMaterial = digit_7;
				break;
				
			case 8:
				renderer.sharedMaterial = digit_8;
				break;
				
			case 9:
				renderer.sharedMaterial = digit_9;
				break;
			}
		}

		private void LateUpdate()
		{
			// Runs after Update has set _leftZeros. Because _prevLeftZeros starts at 0, a display
			// with no hidden digits keeps its scene positions.
			if (! showLeftZeros && _prevLeftZeros != _leftZeros)
			{
				MoveDigits();
				_prevLeftZeros = _leftZeros;
			}
		}
	}
}
