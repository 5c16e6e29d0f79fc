/// <summary>
/// The level's phase: paused before "GO!" and while paused, inGame while the time runs, finished
/// once won or lost.
/// </summary>
public enum GameState {
	paused,
	inGame,
	finished
}
