// Stand-in for the Cartoon FX demo mover (CFX_Demo_Translate): a component the effects may carry and
// CFX_AutoStopLoopedEffect disables; it moves nothing.
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour { }
