/*
 * Their order sets PlatformMask bits: Windows 1, PS4 2, Linux 4.
 */
namespace IXRORA
{
	public enum Platform
	{
		Windows,
		PS4,
		Linux
	}
}
