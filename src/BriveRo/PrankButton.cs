using UnityEngine;

namespace BriveRo
{
	/// <summary>
	/// Base of the prank buttons. PrankInputController sends the touch messages; the pressed button
	/// is current until a release over a button clears it.
	/// </summary>
	public class PrankButton : MonoBehaviour
	{
		public static PrankButton current;

		public void TouchOnDown()
		{
			current = this;
		}

		public void TouchOnDrag()
		{
		}

		public void TouchOnUp()
		{
		}

		protected void Update()
		{
		}
	}
}
