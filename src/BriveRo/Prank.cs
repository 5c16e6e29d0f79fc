using UnityEngine;

namespace BriveRo
{
	/// <summary>
	/// The prank app's shared settings: textColor is the colour of the item titles.
	/// </summary>
	public class Prank : MonoBehaviour
	{
		public static Prank instance;

		public Color textColor = Color.white;

		private void Awake()
		{
			instance = this;
		}
	}
}
