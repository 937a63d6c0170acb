/*
 * Starts one camera shake on each frame where the particle system switches from stopped to
 * playing. isPlaying holds the previous frame's state, so a system that keeps playing shakes only
 * once.
 */
using UnityEngine;

[RequireComponent (typeof(ParticleSystem))]
public class CameraShakeOnParticlePlay : MonoBehaviour
{
    bool isPlaying = false;
    public float xMagnitude = 0.5f;
    public float yMagnitude = 0.5f;
	public float duration = 0.6f;

    void Update()
    {
        if ( isPlaying != particleSystem.isPlaying && particleSystem.isPlaying)
        {
            iTween.ShakePosition( Camera.main.gameObject, 
							iTween.Hash(								
								"x", xMagnitude, 
								"y", yMagnitude, 
								"time", duration));
        }
        isPlaying = particleSystem.isPlaying;
    }
}
