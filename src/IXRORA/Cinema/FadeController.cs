/*
 * Fades every renderer under this object in and out along the time that TimeController broadcasts.
 * UpdateFade maps the time to an alpha: 0 before the fade-in, a ramp up to 1, 1, a ramp down, then
 * 0 after the fade-out. SetAlpha writes that alpha into each renderer's material colour.
 */
using UnityEngine;

namespace IXRORA.Cinema
{
	[ExecuteInEditMode]
	public class FadeController : TimeReactor 
	{
		[Range(0f, 360)]
		public float fadeInStartTime=0;
		[Range(0f, 100)]
		public float fadeInDuration=0;
		[Range(0f, 360)]
		public float fadeOutStartTime=4;
		[Range(0f, 100)]
		public float fadeOutDuration=1;
		
		public bool smoothFade = true;
		
		[HideInInspector]
		public Material material;
		
		private Renderer[] renderers;
		
		void Awake()
		{
			SetupRenderers();
		}
		
		void SetupRenderers()
		{
			if (renderers == null)
			{
				renderers = gameObject.GetComponentsInChildren<Renderer>();
			}
		}
		
		private void SetAlpha(float alpha)
		{
			// SmoothStep eases the ramp, so a linear 0.25 becomes 0.156.
			if (smoothFade) alpha = Mathf.SmoothStep(0, 1, alpha);
			
			// Called again here so SetAlpha still has renderers when it runs before Awake has
			// filled the cache.
			SetupRenderers();
			if (renderers != null)
			{
				for (int i=0;i<renderers.Length;i++)
				{
					if (Application.isPlaying)
					{
						renderers[i].enabled = alpha > Mathf.Epsilon;
					}
					Color colour = renderers[i].material.color;
					colour.a = alpha;
					renderers[i].material.color = colour;
				}
			}
		}
		
		private void UpdateFade (float time)
		{
			float fadeInEnd = fadeInStartTime+fadeInDuration;
			float fadeOutEnd = fadeOutStartTime+fadeOutDuration;
			
			// The later windows are checked first, so a zero duration never divides. With
			// fadeOutDuration 0, a time equal to fadeOutStartTime lands here and gets alpha 0.
			if (time >= fadeOutEnd)
			{
				SetAlpha(0);
			}
			else if (time >= fadeOutStartTime)
			{
				SetAlpha(1-((time-fadeOutStartTime)/fadeOutDuration));
			}
			else if (time >= fadeInEnd)
			{
				SetAlpha(1);
			}
			else if (time >= fadeInStartTime)
			{
				SetAlpha((time-fadeInStartTime)/fadeInDuration);
			}
			else
			{
				SetAlpha(0);
			}
		}

		public override void SetTime(float time)
		{
			UpdateFade(time);
		}

		void OnValidate()
		{
			fadeInStartTime = Mathf.Max(0, fadeInStartTime);
			fadeInDuration = Mathf.Max(0, fadeInDuration);
			
			// Keeps the fade-out from starting before the fade-in has ended.
			fadeOutStartTime = Mathf.Max(fadeInStartTime+fadeInDuration, fadeOutStartTime);
			fadeOutDuration = Mathf.Max(0, fadeOutDuration);
		}
	}
}
