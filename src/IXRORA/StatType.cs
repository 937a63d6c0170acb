namespace IXRORA
{
	/// <summary>
	/// Which of a SteamStat's values holds.
	/// </summary>
	public enum StatType
	{
		Int,
		Float
	}
}
