using System;

namespace IXRORA
{
	/// <summary>
	/// A set of platforms, one bit each.
	/// </summary>
	[Serializable]
	public class PlatformMask
	{
		public int mask;

		public PlatformMask()
		{
		}

		public PlatformMask(Platform platform)
		{
			mask = 1 << (int)platform;
		}

		public static implicit operator PlatformMask(Platform platform)
		{
			return new PlatformMask(platform);
		}

		public bool IsSet(Platform platform)
		{
			return (mask & (1 << (int)platform)) != 0;
		}
	}
}
