namespace IXRORA.Save
{
	/// <summary>
	/// Storage for save files.
	/// </summary>
	public interface IFileProxy
	{
		bool Exists(string filename);

		void Delete(string filename);

		/// <summary>
		/// The file's bytes, or null when there is no file.
		/// </summary>
		byte[] ReadFile(string filename);

		void WriteFile(string filename, byte[] data, WriteFileCallback onComplete);
	}
}
