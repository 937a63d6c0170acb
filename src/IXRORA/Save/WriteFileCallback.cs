/*
 * The callback WriteFile runs when done; DiskFileProxy calls it right after writing.
 */
namespace IXRORA.Save
{
	public delegate void WriteFileCallback();
}
