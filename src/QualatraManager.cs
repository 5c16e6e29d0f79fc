/// <summary>
/// Mouse button numbers for Input.GetMouseButton.
/// </summary>
public class QualatraManager {

	public const int MOUSE_LEFT = 0;
	public const int MOUSE_RIGHT = 1;
	public const int MOUSE_MIDDLE = 2;
}
