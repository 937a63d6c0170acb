/*
 * Plays a sound when another object enters this one's trigger or collides with it. Objects
 * carrying a RangedAttack component are ignored in both cases.
 */
using UnityEngine;

public class TriggerSoundOnContact : MonoBehaviour 
{
    public string soundEffect;
    private void OnTriggerEnter(Collider otherObject)
    {
        if (otherObject.gameObject.GetComponent<RangedAttack>() != null)
        {
            return;
        }

        AudioController.Play(soundEffect);
    }

    private void OnCollisionEnter(Collision otherObject)
    {
        if (otherObject.gameObject.GetComponent<RangedAttack>() != null)
        {
            return;
        }

        AudioController.Play(soundEffect);
    }
}
