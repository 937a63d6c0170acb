/*
 * Maps the engine's runtime platform to a Platform: Windows editor or player give Windows, PS4
 * gives PS4, anything else Linux.
 */
using UnityEngine;

namespace IXRORA
{
	public static class CurrentPlatform
	{
		public static Platform Get
		{
			get
			{
				switch (Application.platform)
				{
				case RuntimePlatform.WindowsEditor:
				case RuntimePlatform.WindowsPlayer:
					return Platform.Windows;
				case RuntimePlatform.PS4:
					return Platform.PS4;
				default:
					return Platform.Linux;
				}
			}
		}
	}
}
