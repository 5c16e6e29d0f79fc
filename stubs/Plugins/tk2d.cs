// Stand-in for 2D Toolkit (tk2dCamera, tk2dTextMesh): a camera marker for the on-screen controls and
// a text mesh that holds its text; nothing is drawn.
using UnityEngine;

public class tk2dCamera : MonoBehaviour { }

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
}
