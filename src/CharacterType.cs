/// <summary>
/// Indexes UpgradeManager.characters, so the order must match that array.
/// </summary>
public enum CharacterType
{
	Knight,
	Swordsman,
	Rogue,
	Hunter,
	Alchemist,
	Healer,
	Elemental
}
