using UnityEngine;

namespace BriveRo
{
	/// <summary>
	/// The parent of one page of item options; pageIndex is the page it holds, counted from 1.
	/// </summary>
	public class PrankAddInputController : MonoBehaviour
	{
		public int pageIndex = 1;
	}
}
