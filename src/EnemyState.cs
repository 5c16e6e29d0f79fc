/// <summary>
/// An alien's phase; a new alien starts idle.
/// </summary>
public enum EnemyState {
	idle,
	walk,
	dead
}
