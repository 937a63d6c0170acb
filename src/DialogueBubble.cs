/*
 * Builds a resizable speech bubble from separate parts: a background, four corners, four edge
 * lines and an arrow. Awake swaps in a platform-specific bottom-right corner when one is set,
 * moves every part under a child aligner object, records each part's starting scale and local
 * position, and assigns render queues so the background draws first, then the lines, the corners
 * and the arrow. setSize must come after Awake, because it rebuilds every part's size and position
 * from those recorded values, then reparents the bubble and applies the alignment offset to the
 * aligner. The bottom-right corner's children start hidden and are toggled by SetButtonVisible.
 */
using ArabicSupport;
using UnityEngine;

public class DialogueBubble : MonoBehaviour {
	public GameObject background, UL_corner, UR_corner, BL_corner, BR_corner,
	topLine, bottomLine, leftLine, rightLine, arrow;
	public PlatformGameObject platformOverrideBR_corner;
	
	public enum BubbleAlignment
	{
		Default,
		TopLeft
	}
	
	public enum arrowSide
	{
		topLeft, topMiddle, topRight, rightTop,
		rightMiddle, rightBottom, bottomLeft, bottomMiddle,
		bottomRight, leftTop, leftMiddle, leftBottom, invisible
	}
	
	/// <summary>
	/// Starting values captured in Awake; setSize always offsets or multiplies these rather than
	/// the current transforms, so repeated calls do not accumulate.
	/// </summary>
	private Vector3 backgroundScale;
	private Vector3 topLineScale;
	private Vector3 bottomLineScale;
	private Vector3 leftLineScale;
	private Vector3 rightLineScale;
	private Vector3 topLinePosition, bottomLinePosition, leftLinePosition, rightLinePosition;
	private Vector3 UL_cornerPosition, UR_cornerPosition, BL_cornerPosition, BR_cornerPosition;
	private Vector3 arrowPosition;
	private Vector3 arrowScale;
	private Quaternion arrowRotation;
	/// <summary>
	/// Child that holds every part; doAlignment moves it, leaving the bubble's own transform for
	/// the caller.
	/// </summary>
	private GameObject _aligner;
	
	/// <summary>
	/// arrowEdgeGap keeps arrows at a corner end short of that end; BR_zorder raises the
	/// bottom-right corner's render queue above the other corners.
	/// </summary>
	public float arrowEdgeGap = 0.5f;
	public int BR_zorder;
	public float fadeInTime = 1f;
	
	public BubbleAlignment bubbleAlignment = BubbleAlignment.Default;
	
	void Awake()
	{
		// Must run before SetupAligner and the recordings below, so the override is the object
		// that is reparented, measured and given a render queue.
		if(platformOverrideBR_corner.value != null)
		{
			BR_corner = (GameObject)(PlatformType<GameObject>)platformOverrideBR_corner;
		}
		
		SetupAligner();
		
		backgroundScale = background.transform.lossyScale;
		topLineScale = topLine.transform.lossyScale;
		bottomLineScale = bottomLine.transform.lossyScale;
		leftLineScale = leftLine.transform.lossyScale;
		rightLineScale = rightLine.transform.lossyScale;
		topLinePosition = topLine.transform.localPosition;
		bottomLinePosition = bottomLine.transform.localPosition;
		leftLinePosition = leftLine.transform.localPosition;
		rightLinePosition = rightLine.transform.localPosition;
		UL_cornerPosition = UL_corner.transform.localPosition;
		UR_cornerPosition = UR_corner.transform.localPosition;
		BL_cornerPosition = BL_corner.transform.localPosition;
		BR_cornerPosition = BR_corner.transform.localPosition;
		arrowPosition = arrow.transform.localPosition;
		arrowScale = arrow.transform.localScale;
		arrowRotation = arrow.transform.localRotation;
		
		const int baseRQ = 4620;
		var rqLines = baseRQ+1;
		var rqCorners = baseRQ+2;
		var rqArrow = baseRQ+3;
		
		background.renderer.material.renderQueue = baseRQ;
		UL_corner.renderer.material.renderQueue = rqCorners;
		UR_corner.renderer.material.renderQueue = rqCorners;
		BL_corner.renderer.material.renderQueue = rqCorners;
		BR_corner.renderer.material.renderQueue = rqCorners + BR_zorder;
		// Each child of the bottom-right corner draws five queues above it and stays inactive
		// until SetButtonVisible(true).
		for(var i = 0; i < BR_corner.transform.childCount ; i ++)
		{
			BR_corner.transform.GetChild(i).renderer.material.renderQueue = rqCorners + BR_zorder + 5;
			BR_corner.transform.GetChild(i).gameObject.SetActive(false);
		}
		topLine.renderer.material.renderQueue = rqLines;
		bottomLine.renderer.material.renderQueue = rqLines;
		leftLine.renderer.material.renderQueue = rqLines;
		rightLine.renderer.material.renderQueue = rqLines;
		arrow.renderer.material.renderQueue = rqArrow;
	}
	
	private void SetupAligner()
	{
		// Parent the bubble parts to an intermediate "aligner" GameObject that the dialogue can position as necessary
		// without messing with the dialogue bubble's own transform position.
		_aligner = new GameObject();
		// Runs before Awake records local positions, so those recorded positions are relative to
		// the aligner.
		_aligner.transform.parent = gameObject.transform;
		_aligner.name = "Aligner";
		_aligner.transform.localPosition = Vector3.zero;
		var alignerTrans = _aligner.transform;
		
		background.transform.parent = alignerTrans;
		UL_corner.transform.parent = alignerTrans;
		UR_corner.transform.parent = alignerTrans;
		BL_corner.transform.parent = alignerTrans;
		BR_corner.transform.parent = alignerTrans;
		topLine.transform.parent = alignerTrans;
		bottomLine.transform.parent = alignerTrans;
		leftLine.transform.parent = alignerTrans;
		rightLine.transform.parent = alignerTrans;
		arrow.transform.parent = alignerTrans;
	}
	
	/// <summary>
	/// Shows or hides every child of the bottom-right corner; with no children it does nothing.
	/// </summary>
	public void SetButtonVisible(bool vis)
	{
		for(var i = 0; i < BR_corner.transform.childCount ; i ++)
		{
			BR_corner.transform.GetChild(i).gameObject.SetActive(vis);
		}
	}
		
	/// <summary>
	/// Only TopLeft moves the aligner; the other values leave it wherever it already is rather than
	/// resetting it to zero.
	/// </summary>
	void doAlignment(float width, float height)
	{
		switch(bubbleAlignment)
		{
		case BubbleAlignment.Default:
			// Do nothing; this is the default bubble orientation where the parent GameObject defines the top-left.
			break;
			
		case BubbleAlignment.TopLeft:
			{
				// Correct the orientation so that the parent GameObject signifies the top-right instead of the top-left.
				var pos = _aligner.transform.localPosition;
				// Example: width 3 and height 2 with a background lossy scale of 0.5 in x and 0.4
				// in y move the aligner to x 1.5, y -0.8.
				pos.x = width * backgroundScale.x;
				pos.y = -height * backgroundScale.y;
				_aligner.transform.localPosition = pos;
			}
			break;
			
		default:
			// Do nothing; this is the default bubble orientation where the parent GameObject defines the top-left.
			break;
		}
	}
	
    /// <summary>
    /// The offsets add to the parts' local positions saved in Awake, so each call places them anew.
    /// Width is used in units ten times the height's, and the side lines are scaled by height/10.
    /// </summary>
    public void setSize(float width, float height, arrowSide aSide, Transform parTrans)
    {
		var cornerHeight = 0f;
		
		var scale = backgroundScale;
		// The background stretches in x by width and in z by height; its y scale is left as
		// recorded.
		scale.x *= width;
		scale.z *= height;
		background.transform.localScale = scale;
		
		scale = topLineScale;
		scale.x *= width;
		// The top line's scaled z value is used as the border thickness that pushes arrows beyond
		// the bubble's edge.
		cornerHeight = scale.z;
		topLine.transform.localScale = scale;
		
		var pos = topLinePosition;
		// Top and bottom lines move by half the height; height 4 shifts them up or down by 2.
		pos.y += height/2f;
		topLine.transform.localPosition = pos;
		
		scale = bottomLineScale;
		scale.x *= width;
		bottomLine.transform.localScale = scale;
		
		pos = bottomLinePosition;
		pos.y -= height/2f;
		bottomLine.transform.localPosition = pos;
		
		scale = leftLineScale;
		scale.x *= height/10f;
		leftLine.transform.localScale = scale;
		
		pos = leftLinePosition;
		// Side lines and corners move by half the width times ten; width 3 shifts them 15 to
		// either side.
		pos.x -= width/2f*10f;
		leftLine.transform.localPosition = pos;
		
		scale = rightLineScale;
		scale.x *= height/10f;
		rightLine.transform.localScale = scale;
		
		pos = rightLinePosition;
		pos.x += width/2f*10f;
		rightLine.transform.localPosition = pos;
		
		pos = UL_cornerPosition;
		pos.x -= width/2f*10f;
		pos.y += height/2f;
		UL_corner.transform.localPosition = pos;
		
		pos = UR_cornerPosition;
		pos.x += width/2f*10f;
		pos.y += height/2f;
		UR_corner.transform.localPosition = pos;
		
		pos = BL_cornerPosition;
		pos.x -= width/2f*10f;
		pos.y -= height/2f;
		BL_corner.transform.localPosition = pos;
		
		pos = BR_cornerPosition;
		pos.x += width/2f*10f;
		pos.y -= height/2f;
		BR_corner.transform.localPosition = pos;
		
		pos = arrowPosition;
		var rot = arrowRotation;
		var scal = arrowScale;
		// Re-enabled on every call, so only the invisible case ends with a hidden arrow.
		arrow.renderer.enabled = true;
		
		switch(aSide)
		{
		// Example: width 3 and arrowEdgeGap 0.5 move a topLeft arrow left by 15 minus 0.5, which
		// is 14.5, then up by half the height plus five times the border thickness.
		case arrowSide.topLeft:
			pos.x -= width/2f*10f-arrowEdgeGap;
			pos.y += height/2f + cornerHeight/2f*10f;
            // Top arrows take this fixed rotation, bottom arrows copy UL_corner's rotation, left
            // arrows keep the recorded rotation, and right arrows reuse it mirrored.
            rot = Quaternion.Euler(0, 270f, 90f);
			break;
		case arrowSide.topMiddle:
			pos.y += height/2f + cornerHeight/2f*10f;
            rot = Quaternion.Euler(0, 270f, 90f);
			break;
		case arrowSide.topRight:
			pos.y += height/2f + cornerHeight/2f*10f;
			pos.x += width/2f*10f-arrowEdgeGap;
            rot = Quaternion.Euler(0, 270f, 90f);
			break;
		case arrowSide.rightTop:
			pos.x += (width/2f+cornerHeight/2f)*10f;
			// The vertical offset uses height without the tenfold factor: height 4 and gap 0.5
			// raise the arrow by 1.5.
			pos.y += height/2f-arrowEdgeGap;
			// Right-side arrows mirror the left-side sprite by flipping its x scale.
			scal.x *= -1f;
			break;
		case arrowSide.rightMiddle:
			pos.x += (width/2f+cornerHeight/2f)*10f;
			scal.x *= -1f;
			break;
		case arrowSide.rightBottom:
			pos.x += (width/2f+cornerHeight/2f)*10f;
			pos.y -= height/2f-arrowEdgeGap;
			scal.x *= -1f;
			break;
		case arrowSide.bottomLeft:
			pos.x -= width/2f*10f-arrowEdgeGap;
			pos.y -= height/2f + cornerHeight/2f*10f;
			rot = UL_corner.transform.localRotation;
			break;
		case arrowSide.bottomMiddle:
			pos.y -= height/2f + cornerHeight/2f*10f;
			rot = UL_corner.transform.localRotation;
			break;
		case arrowSide.bottomRight:
			pos.x += width/2f*10f-arrowEdgeGap;
			pos.y -= height/2f + cornerHeight/2f*10f;
			rot = UL_corner.transform.localRotation;
			break;
		case arrowSide.leftTop:
			pos.x -= (width/2f+cornerHeight/2f)*10f;
			pos.y += height/2f-arrowEdgeGap;
			break;
		case arrowSide.leftMiddle:
			pos.x -= (width/2f+cornerHeight/2f)*10f;
			break;
		case arrowSide.leftBottom:
			pos.x -= (width/2f+cornerHeight/2f)*10f;
			pos.y -= height/2f-arrowEdgeGap;
			break;
		case arrowSide.invisible:
			// Position, scale and rotation stay at their recorded values and are still written
			// below.
			arrow.renderer.enabled = false;
			break;
		}
		arrow.transform.localPosition = pos;
		arrow.transform.localScale = scal;
		arrow.transform.localRotation = rot;
		
		// Reparenting comes after sizing and before doAlignment; the alignment offset is on the
		// aligner's local position, so it moves with the new parent.
		gameObject.transform.parent = parTrans;
		
		doAlignment(width, height);
    }
}
