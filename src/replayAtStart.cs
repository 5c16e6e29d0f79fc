/*
 * At start, hands the file name to ReplayManager only if a Resources asset exists under that name
 * without .bytes.
 */
using UnityEngine;

public class replayAtStart : MonoBehaviour {
	
	public string fileName ="recordedMovements.bytes";
	
	void Start () {

	
		//check if recorded data exist
		if(Resources.Load(fileName.Replace(".bytes",string.Empty)) != null)
		{
			ReplayManager.loadFromFile(fileName);
		}
	}
	
	
}
