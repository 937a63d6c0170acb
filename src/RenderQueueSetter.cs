using UnityEngine;

/// <summary>
/// Sets this renderer's render queue to its own index plus the indexes of RenderQueueSetter
/// components on its ancestors.
/// </summary>
public class RenderQueueSetter : MonoBehaviour
{
	public int renderQueueIndex = 0;
	
	// Useful for NGUI, and we'll also run it whenever a link is parsed (which just loops through all renderers since it's so simple and robust).
	public int checkParentLevels = 5;  // used in each RenderQueueSetter component
	
	public int currentRenderQueueSetting = -1;
		
	void Awake()
	{
		UpdateRenderQueueValue();
	}
	
	// Useful for NGUI - does a full loop up through the Transform hierarchy and calculates the total and applies to "renderer.material.renderQueue".
	void UpdateRenderQueueValue()
	{
		int totalRenderQueueValue = 0;
		
		// Go up the hierarchy until the top level.
		Transform pTrans = gameObject.transform;
		// Only checkParentLevels ancestors are walked; with 5, a setter six levels up is ignored.
		for (int i = 0; i < checkParentLevels; i++)
		{
			// Get a reference to the parent object.
			if (pTrans.parent)        // if we have a parent
			if (pTrans.parent.transform)  // if we have a Transform for the parent
			{
				Transform parTrans = pTrans.parent.transform;
				if (parTrans)
				{
					// Save the now-inspected parent's transform.
					pTrans = parTrans;
					
					// Look for a RenderQueueSetter component on the parent object.
					RenderQueueSetter parRQS = pTrans.gameObject.GetComponent<RenderQueueSetter>();
					if (parRQS)
					{
						// If a RenderQueueSetter was found, add its value to the running total.
						totalRenderQueueValue += parRQS.renderQueueIndex;
					}
				}
				else
				{
					break;
				}
			}
			else
			{
				// End of line.
				break;
			}
		}
		
		if (renderer && renderer.material) // if we've got a renderer object and it has a material
		{
			// For example, a parent index of 3000 and an own index of 2 give queue 3002.
			int rqValue = totalRenderQueueValue + renderQueueIndex;
			currentRenderQueueSetting = rqValue;
			
			// Reading renderer.materials or renderer.material gives per-renderer material
			// instances, so shared materials stay unchanged.
			if (renderer.materials.Length  > 1)
			{
				for (int i = 0;i < renderer.materials.Length;i ++)
				{
					Material mat = renderer.materials[i];
					mat.renderQueue = rqValue;
					renderer.materials[i] = mat;
				}
			}
			else
			{
				renderer.material.renderQueue = rqValue;
			}
		}
	}
	/// <summary>
	/// Runs the calculation again after text parsing, so the queue follows any change to the
	/// hierarchy.
	/// </summary>
	void OnTextParseComplete()
	{
		UpdateRenderQueueValue();
	}
}
