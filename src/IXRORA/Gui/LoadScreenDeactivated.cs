/*
 * A GameEvent with no data; Events dispatches it by exact type.
 */
using IXRORA.Utilities;

namespace IXRORA.Gui
{
	public class LoadScreenDeactivated : GameEvent
	{
	}
}
