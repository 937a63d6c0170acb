using UnityEngine;

namespace IXRORA.Gui.Layout
{
	/// <summary>
	/// Aligns to render bounds2 d.
	/// </summary>
	[ExecuteInEditMode]
	[RequireComponent(typeof(Renderer))]
	public class AlignToRenderBounds2D : MonoBehaviour {

		/// <summary>
		/// The align to.
		/// </summary>
		public Renderer alignTo;
		
		/// <summary>
		/// The align type.
		/// </summary>
		public AlignTo alignType;

		/// <summary>
		/// The offset.
		/// </summary>
		public Vector2 offset;

		/// <summary>
		/// The _bounds.
		/// </summary>
		private Bounds _bounds;
		
		/// <summary>
		/// The align to enum.
		/// </summary>
		public enum AlignTo
		{
			none=0,
			topLeft=1,
			top=2,
			topRight=3,
			middleLeft=4,
			middle=5,
			middleRight=6,
			bottomLeft=7,
			bottom=8,
			bottomRight=9
		};
		
		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start () {
			Layout();
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update() {
			// Lays out again only when the target's bounds change. The stored bounds start at
			// default, so the first frame with a target always lays out.
			if (alignTo != null && _bounds != alignTo.bounds) {
				Layout ();
				_bounds = alignTo.bounds;
			}
		}
		
		/// <summary>
		/// Raises the validate event.
		/// </summary>
		void OnValidate() {
			if (alignTo == null) {
				return;
			}
			// Runs in the editor on inspector edits. When there is no target it returns quietly
			// instead of logging an error.
			Layout();
		}

		/// <summary>
		/// Layout this instance.
		/// </summary>
		public void Layout () {

			if (alignTo == null) {
				Debug.LogError("Need to align to another object", gameObject);
				return;
			}

			// Lays out the target first, so that a chain of aligned elements resolves from the far
			// end inwards. A cycle of alignTo references would recurse without end.
			var alignTo2 = alignTo.gameObject.GetComponent<AlignToRenderBounds2D>();
			if (alignTo2 != null) {
				alignTo2.Layout();
			}
			
			var alignToPosition = Vector2.zero;
			
			switch(alignType){
			case AlignTo.topLeft:
			case AlignTo.middleLeft:
			case AlignTo.bottomLeft:
				// Places this renderer just outside the left edge of the target, so its right edge
				// touches the target's left edge. Example: target centre 0 and extent 2, own
				// extent 1, gives x = -3.
				alignToPosition.x = alignTo.bounds.center.x - alignTo.bounds.extents.x - renderer.bounds.extents.x;
				break;
			case AlignTo.top:
			case AlignTo.middle:
			case AlignTo.bottom:
				alignToPosition.x = alignTo.bounds.center.x;
				break;
			case AlignTo.topRight:
			case AlignTo.middleRight:
			case AlignTo.bottomRight:
				alignToPosition.x = alignTo.bounds.center.x + alignTo.bounds.extents.x + renderer.bounds.extents.x;
				break;
			}
			
			switch(alignType){
			case AlignTo.topLeft:
			case AlignTo.top:
			case AlignTo.topRight:
				// Sits above the target. The same edge-to-edge sum is used on the y axis.
				alignToPosition.y = alignTo.bounds.center.y + alignTo.bounds.extents.y + renderer.bounds.extents.y;
				break;
			case AlignTo.middleLeft:
			case AlignTo.middle:
			case AlignTo.middleRight:
				alignToPosition.y = alignTo.bounds.center.y;
				break;				
			case AlignTo.bottomLeft:
			case AlignTo.bottom:
			case AlignTo.bottomRight:
				alignToPosition.y = alignTo.bounds.center.y - alignTo.bounds.extents.y - renderer.bounds.extents.y;
				break;
			}

			alignToPosition += offset;

			// With none, both switches leave the position at zero plus the offset, so the
			// transform is left alone.
			if (alignType != AlignTo.none) {
				transform.position = alignToPosition;
			}
		}
	}
}
