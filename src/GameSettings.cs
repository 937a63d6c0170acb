/// <summary>
/// Holds one static switch, IsAAEnabled, which starts false.
/// </summary>
public static class GameSettings
{
	public static bool IsAAEnabled = false;
}
