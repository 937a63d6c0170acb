/*
 * A data-free GameEvent, delivered only to handlers registered for it.
 */
using IXRORA.Utilities;

namespace IXRORA.Gui
{
	public class ShowLoadScreen : GameEvent
	{
	}
}
