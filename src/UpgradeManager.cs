using UnityEngine;

/// <summary>
/// Every character's upgrades and what of them is bought, indexed by CharacterType.
/// </summary>
public class UpgradeManager : MonoBehaviour
{
	public static UpgradeManager Instance { get; private set; }

	public UpgradeCharacter[] characters;

	void Awake()
	{
		Instance = this;
	}
}
