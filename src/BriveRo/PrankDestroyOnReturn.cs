/*
 * Destroys its own GameObject at once when any key in keyCodesForDestroy is released, then stops
 * checking.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BriveRo
{
	public class PrankDestroyOnReturn : MonoBehaviour
	{
		public List<KeyCode> keyCodesForDestroy;

		private void Update()
		{
			foreach (KeyCode keyCode in keyCodesForDestroy)
			{
				if(Input.GetKeyUp(keyCode))
				{
					DestroyImmediate(this.gameObject);
					break;
				}
			}
		}
	}
}
