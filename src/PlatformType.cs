using System;
using IXRORA;

/// <summary>
/// A value that applies on some platforms only.
/// </summary>
[Serializable]
public class PlatformType<T>
{
	public PlatformMask platforms;
	public T platformValue;

	/// <summary>
	/// The value on the platforms it overrides, else null or default.
	/// </summary>
	public T value
	{
		get { return platforms != null && platforms.IsSet(CurrentPlatform.Get) ? platformValue : default(T); }
	}

	public static explicit operator T(PlatformType<T> platformType)
	{
		return platformType.value;
	}
}
