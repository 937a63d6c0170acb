/*
 * An empty service interface; it declares no members.
 */
namespace IXRORA.Services
{
	public interface IDataService
	{
	}
}
