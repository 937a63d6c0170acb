/*
 * A GameEvent with no data, matched by its exact type in Events.
 */
using IXRORA.Utilities;

namespace IXRORA.Gui
{
	public class HideLoadScreen : GameEvent
	{
	}
}
