/*
 * Serializable record of a level's index, playfield index and two mode flags.
 */
using System;

[Serializable]
public class LevelInfo
{
	public int levelIndex;
	public int playfieldIndex;
	public bool isMainLevelInfo;
	public bool isArcadeMode;
}
