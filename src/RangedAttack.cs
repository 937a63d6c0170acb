using UnityEngine;

/// <summary>
/// Marks a ranged attack; contacts from it make no sound.
/// </summary>
public class RangedAttack : MonoBehaviour
{
}
