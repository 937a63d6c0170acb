using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps the current character's state and the cost and icon of its power.
/// </summary>
public class PartyManager : MonoBehaviour
{
	public static PartyManager Instance { get; private set; }

	public int currentCharacterHealth = 100;

	public int currentPowerCost;
	public Sprite currentPowerIcon;

	void Awake()
	{
		Instance = this;
	}

	public void SetCurrentPowerCost(int powerIndex, int manaCost, Sprite icon, Sprite altIcon, string altText, bool showCost)
	{
		currentPowerCost = manaCost;
		currentPowerIcon = icon;
	}

	public bool IsCurrentCharacterAlive()
	{
		return currentCharacterHealth > 0;
	}

	/// <summary>
	/// After duration seconds the aura's collider is turned off and its effect hidden.
	/// </summary>
	public void ReadyRemoveDamageAura(GameObject aura, GameObject effect, float duration)
	{
		StartCoroutine(RemoveDamageAura(aura, effect, Time.time + duration));
	}

	IEnumerator RemoveDamageAura(GameObject aura, GameObject effect, float endTime)
	{
		while (Time.time < endTime)
			yield return null;
		aura.collider.enabled = false;
		effect.SetActive(false);
	}
}
