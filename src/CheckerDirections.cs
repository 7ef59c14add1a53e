/// <summary>
/// Side that PreventTransportScript checks before a lane change.
/// </summary>
public enum CheckerDirections {
	Left,
	Right
}
