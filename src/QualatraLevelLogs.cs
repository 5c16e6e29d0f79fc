using UnityEngine;

/// <summary>
/// Logs each completed level; LevelCompleted creates it from LogGameObject when there is none.
/// </summary>
public class QualatraLevelLogs : MonoBehaviour {

	public static QualatraLevelLogs instance;

	void Awake () {
		instance = this;
	}

	public void makeLog (int level, int group) {
		Debug.Log("Level completed: group " + group + ", level " + level);
	}
}
