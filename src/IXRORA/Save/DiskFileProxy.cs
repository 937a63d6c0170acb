/*
 * Keeps save files as plain files in one folder, which the constructor creates; every call joins
 * that folder with the given file name.
 */
using System.IO;

namespace IXRORA.Save
{
	/// <summary>
	/// Keeps save files on disk under one folder.
	/// </summary>
	public class DiskFileProxy : IFileProxy
	{
		private string folder;

		public DiskFileProxy(string _folder)
		{
			folder = _folder;
			Directory.CreateDirectory(folder);
		}

		public bool Exists(string filename)
		{
			return File.Exists(Path.Combine(folder, filename));
		}

		public void Delete(string filename)
		{
			File.Delete(Path.Combine(folder, filename));
		}

		public byte[] ReadFile(string filename)
		{
			// A missing file gives null rather than an exception, as IFileProxy describes.
			if (!Exists(filename))
				return null;
			return File.ReadAllBytes(Path.Combine(folder, filename));
		}

		public void WriteFile(string filename, byte[] data, WriteFileCallback onComplete)
		{
			File.WriteAllBytes(Path.Combine(folder, filename), data);
			// The write is synchronous, so the callback, when given, runs only after WriteAllBytes
			// returns.
			if (onComplete != null)
				onComplete();
		}
	}
}
