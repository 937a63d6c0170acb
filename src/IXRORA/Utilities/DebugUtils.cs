namespace IXRORA.Utilities
{
	public static class DebugUtils
	{
		/// <summary>
		/// Turns on the extra debug logging; off by default.
		/// </summary>
		public static bool showDebug = false;
	}
}
