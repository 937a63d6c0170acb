/*
 * An empty interface in the save namespace; it declares no members.
 */
namespace IXRORA.Save
{
	public interface ISaveGameHandler
	{
	}
}
