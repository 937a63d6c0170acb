/*
 * A component holding one value, manaToHealRatio, and no behaviour of its own.
 */
using UnityEngine;

public class Healer : MonoBehaviour
{
	public float manaToHealRatio;
}
