/*
 * Plain data record: an API name, a progress stat name, an int threshold and an unlocked flag.
 */
namespace IXRORA {
	public class SteamAchievement {
		public string apiName;
		public string progressStat;
		public int threshold;
		public bool unlocked;
	}
}
