/*
 * Caches save files in memory, keyed by file name, and reads or writes them through the injected
 * file proxy. Loads go through FindOrLoadFile, which reads and deserializes a file on first use
 * and returns null when storage has none, so callers fall back to defaults. Saves go through
 * FindOrCreateFile and change only the cached copy; nothing reaches storage until SavePending
 * writes each dirty file. Most calls take an identifier of the form file?tag=entry, which ParseTag
 * splits.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using IXRORA.Utilities;

namespace IXRORA.Save
{
	/// <summary>
	/// Save data manager
	/// </summary>
	public class SaveFileManager : ISaveGameHandler
	{
		/// <summary>
		/// The file handler
		/// </summary>
		private IFileProxy fileHandler;

		/// <summary>
		/// Deserialized save files by file name; a cached file shadows what is on storage until it
		/// is removed or replaced.
		/// </summary>
		private Dictionary<string, SaveDataFile> map = new Dictionary<string, SaveDataFile>();

		public SaveFileManager(IFileProxy _fileHandler)
		{
			fileHandler = _fileHandler;
		}

		public bool Exists(string filename)
		{
			return fileHandler.Exists(filename);
		}

		public void Delete(string filename)
		{
			fileHandler.Delete(filename);
			// The cached copy is dropped too, so a later SavePending cannot write the deleted file
			// back.
			map.Remove(filename);
		}

		public void ClearAll()
		{
			// Only the cache is emptied; files on storage are untouched and are read again on the
			// next load.
			map.Clear();
		}

		/// <summary>
		/// Serializes only a cached file; a file never loaded or created here returns null even if
		/// it exists on storage.
		/// </summary>
		public byte[] GetSaveGameData(string filename)
		{
			SaveDataFile file=null;
			if (map.TryGetValue(filename,out file)) {
				return file.SerializeToByteStream();
			}
			return null;
		}

		/// <summary>
		/// Loads a single entry with a default value.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <param name="name">Name.</param>
		/// <param name="defaultValue">Default value.</param>
		public T Load<T>(string fileName, string name, System.Object defaultValue)
		{
			SaveDataFile file=FindOrLoadFile(fileName);
			if (file==null) {
				// Storage has no such file, so the default is cast to T; a default of another type
				// throws InvalidCastException.
				return (T)defaultValue;
			}
			return file.GetEntry<T>(name, defaultValue);
		}

		public T Load<T>( string identifier )
		{
			string filename, tagname;
			// An identifier without a tag part yields an empty entry name.
			ParseTag( identifier, out filename, out tagname );
			SaveDataFile file = FindOrLoadFile(filename);
			if (file==null) {
				return default(T);
			}

			return file.GetEntry<T>( tagname );
		}

		public int LoadInt( string id )
		{
			return Load<int>(id);
		}

		public bool LoadBool( string id )
		{
			return Load<bool>(id);
		}

		public float LoadFloat( string id )
		{
			return Load<float>(id);
		}

		public string LoadString( string id )
		{
			return Load<string>(id);
		}

		public int[] LoadIntArray( string id )
		{
			return LoadArray<int>(id);
		}

		public bool[] LoadBoolArray( string id )
		{
			return LoadArray<bool>(id);
		}

		public float[] LoadFloatArray( string id )
		{
			return LoadArray<float>(id);
		}

		public string[] LoadStringArray( string id )
		{
			return LoadArray<string>(id);
		}

		public T[] LoadArray<T>( string identifier )
		{
			string filename, tagname;
			ParseTag( identifier, out filename, out tagname );
			SaveDataFile file = FindOrLoadFile(filename);
			if (file==null) {
				// A missing file gives an empty array rather than null.
				return new T[0];
			}

			return file.GetArrayEntry<T>( tagname );
		}

		/// <summary>
		/// Any exception thrown while loading yields defValue instead.
		/// </summary>
		public T LoadSafe<T>( string identifier, T defValue)
		{
			try
			{
				return Load<T>( identifier );
			}
			catch(Exception)
			{
				return defValue;
			}
		}

		public T[] LoadArraySafe<T>( string identifier, T[] defValue)
		{
			try
			{
				return LoadArray<T>( identifier );
			}
			catch(Exception)
			{
				return defValue;
			}
		}

	    #region Save Data
		public void Save( object param, string identifier )
		{
			string filename, tagname;
			ParseTag( identifier, out filename, out tagname );
			// A file not yet loaded is read from storage first, so its other entries are kept.
			SaveDataFile file = FindOrCreateFile(filename);
			file.AddEntry( tagname, param );
		}
		
		//save an array to the given save key.
		public void Save( Array param, string identifier )
		{
			string filename, tagname;
			ParseTag( identifier, out filename, out tagname );
			SaveDataFile file = FindOrCreateFile(filename);
			file.AddEntry( tagname, param );
		}

		/// <summary>
		/// Save Data to the in-memory cache.
		/// </summary>
		/// <param name="fileName">File name.</param>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public void Save( string fileName, string key, System.Object value )
		{
			SaveDataFile file = FindOrCreateFile(fileName);
			file.AddEntry(key, value);
		}

	    #endregion

		/// <summary>
		/// Splits at the first ?tag= marker: "slot1?tag=score" finds it at index 5, giving file
		/// "slot1" and tag "score" taken from index 10. Without the marker the whole string is the
		/// file name.
		/// </summary>
		private void ParseTag( string identifier, out string filename, out string tagname )
		{
			int i = identifier.IndexOf( "?tag=" );
			if ( i >= 0 )
			{
				filename = identifier.Substring( 0, i );
				tagname = identifier.Substring( i + 5 );
			}
			else
			{
				filename = identifier;
				tagname = string.Empty;
			}
		}

		private SaveDataFile FindOrLoadFile( string file )
		{
			SaveDataFile saveFile=null;
			if (map.TryGetValue( file, out saveFile)) {
				return saveFile;
			}
			// Not cached yet, so the proxy is asked for the raw bytes; null means there is no such
			// file.
			byte[] bs = fileHandler.ReadFile(file);
			if (bs==null) {
				return null;
			}

			SaveDataFile newSaveFile=new SaveDataFile();
			newSaveFile.SerializeFromByteStream(bs);
			// Cached so later loads and saves share this instance and its changes.
			map[file]=newSaveFile;

			return newSaveFile;
		}

		private SaveDataFile FindOrCreateFile( string file )
		{
			SaveDataFile saveFile=FindOrLoadFile( file );
			if (saveFile!=null) {
				return saveFile;
			}
			// Nothing is written here; SavePending writes the new file later if it is marked
			// dirty.
			SaveDataFile newSaveFile=new SaveDataFile();
			map[file]=newSaveFile;

			return newSaveFile;
		}

		/// <summary>
		/// Replaces any cached copy with one deserialized from the given bytes, without touching
		/// storage.
		/// </summary>
		public void SerializeInFile(string file, byte[] fileStream)
		{
			SaveDataFile saveFile = new SaveDataFile();
			saveFile.SerializeFromByteStream(fileStream);
			map[file]=saveFile;
		}

		public void SavePending()
		{
			// SaveComplete is passed to the proxy as the callback, so it raises SaveCompleteEvent
			// when called.
			SavePending(SaveComplete);
		}

		public void SavePending(WriteFileCallback onComplete)
		{
			//go through map itterator and save outstanding files.
			foreach (KeyValuePair<string, SaveDataFile> entry in map) {

				if (entry.Value.Dirty) {
					byte[] fileData = entry.Value.SerializeToByteStream();
					// Each dirty file gets its own write call with the same callback, so the
					// callback may run once per file.
					fileHandler.WriteFile(entry.Key, fileData, onComplete);
				}
			}
		}

		private void SaveComplete()
		{
			SingletonGameEvent<SaveCompleteEvent>.Raise();
		}

		public bool IsFileLoaded(string file)
		{
			return map.ContainsKey(file);
		}

		/// <summary>
		/// Replaces any cached copy with an empty file; storage is not touched.
		/// </summary>
		public void CreateDefaultFile(string file)
		{
			map[file]=new SaveDataFile();
		}

	}
}
