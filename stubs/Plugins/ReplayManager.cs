// Stand-in for the tutorial hand recorder (ReplayManager): loads a recording through Resources and
// keeps it; it replays nothing.
using UnityEngine;

public class ReplayManager : MonoBehaviour
{
	public static TextAsset recording;

	public static void loadFromFile(string fileName)
	{
		recording = Resources.Load(fileName.Replace(".bytes", string.Empty)) as TextAsset;
	}
}
