/*
 * A data-free GameEvent; only handlers added for this type receive it.
 */
using IXRORA.Utilities;

namespace IXRORA.Gui
{
	public class LoadScreenActivated : GameEvent
	{
	}
}
