using UnityEngine;

public static class GameVersion
{
	/// <summary>
	/// Stays Full until something assigns Type.
	/// </summary>
	private static enVersionType mVersion = enVersionType.Full;
	
	public static enVersionType Type
	{
		get
		{
			return mVersion;
		}
		
		// I don't want people setting this during runtime.
		// You should ALWAYS be using GameVersionSet and changing this in the editor.
		set
		{
			mVersion = value;
		}
	}
}
