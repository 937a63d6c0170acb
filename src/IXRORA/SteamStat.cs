/*
 * Plain data record for one stat, with a StatType and both float and int value slots.
 */
namespace IXRORA {
	public class SteamStat {
		public string apiName;
		public StatType statType;

		public float fValue;
		public int iValue;
	}
}
