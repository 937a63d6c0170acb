/*
 * A singleton event: SaveCompleteEvent.Raise() sends one shared instance through Events.
 */
using IXRORA.Utilities;

namespace IXRORA.Save
{
	public class SaveCompleteEvent : SingletonGameEvent<SaveCompleteEvent>
	{
	}
}
