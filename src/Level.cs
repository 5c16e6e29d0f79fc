using System;

/// <summary>
/// One level of GameManager: giftSpawns and enemySpawns index spawnPos, enemyType indexes enemies.
/// medalTimes are the seconds left needed for 3, 2 and 1 stars.
/// </summary>
[Serializable]
public class Level {

	public int[] giftSpawns;
	public int[] enemyType;
	public int[] enemySpawns;
	public float timeToComplete;
	public float[] medalTimes;
}
