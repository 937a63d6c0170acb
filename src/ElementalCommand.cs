/*
 * A component holding three unlock flags, wind, storm and hail, and no behaviour.
 */
using UnityEngine;

public class ElementalCommand : MonoBehaviour
{
	public bool windUnlocked;
	public bool stormUnlocked;
	public bool hailUnlocked;
}
