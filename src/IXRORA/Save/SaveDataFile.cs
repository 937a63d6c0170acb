/*
 * Keeps one save file's values by name and converts them to and from bytes. AddEntry takes only
 * the eight types in entryTypes and sets Dirty; SerializeToByteStream writes the entry count, then
 * for each entry its name, a type-index byte and either the value or a length and the elements,
 * and clears Dirty; SerializeFromByteStream reads that layout back into a cleared dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace IXRORA.Save
{
	/// <summary>
	/// Named entries of one save file: ints, bools, floats, strings and arrays of them.
	/// </summary>
	public class SaveDataFile
	{
		/// <summary>
		/// The byte stored per entry is its index in this table, so reordering it makes existing
		/// saves read back as the wrong types.
		/// </summary>
		private static readonly Type[] entryTypes = { typeof(int), typeof(bool), typeof(float), typeof(string), typeof(int[]), typeof(bool[]), typeof(float[]), typeof(string[]) };

		private Dictionary<string, object> entries = new Dictionary<string, object>();

		/// <summary>
		/// Set by AddEntry; cleared when the file is written out.
		/// </summary>
		public bool Dirty;

		public void AddEntry(string name, object value)
		{
			// A null value throws here too, since GetType is called on it.
			if (Array.IndexOf(entryTypes, value.GetType()) < 0)
				throw new ArgumentException("Can't save a " + value.GetType().Name + " as " + name);
			// A repeated name replaces the earlier value.
			entries[name] = value;
			Dirty = true;
		}

		/// <summary>
		/// Throws for a missing entry or one of another type.
		/// </summary>
		public T GetEntry<T>(string name)
		{
			return (T)entries[name];
		}

		public T GetEntry<T>(string name, object defaultValue)
		{
			object value;
			// defaultValue goes through the same cast, so it must itself be a T.
			return (T)(entries.TryGetValue(name, out value) ? value : defaultValue);
		}

		public T[] GetArrayEntry<T>(string name)
		{
			return (T[])entries[name];
		}

		public byte[] SerializeToByteStream()
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(entries.Count);
			foreach (KeyValuePair<string, object> entry in entries)
			{
				writer.Write(entry.Key);
				Type type = entry.Value.GetType();
				// AddEntry already refused other types, so the index is 0 to 7; for example an
				// int[] writes 4, then its length, then each int.
				writer.Write((byte)Array.IndexOf(entryTypes, type));
				if (type.IsArray)
				{
					Array array = (Array)entry.Value;
					writer.Write(array.Length);
					foreach (object item in array)
						WriteValue(writer, item);
				}
				else
				{
					WriteValue(writer, entry.Value);
				}
			}
			writer.Flush();
			Dirty = false;
			return stream.ToArray();
		}

		public void SerializeFromByteStream(byte[] bytes)
		{
			BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
			// Entries missing from the bytes are dropped rather than kept.
			entries.Clear();
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				string name = reader.ReadString();
				Type type = entryTypes[reader.ReadByte()];
				if (type.IsArray)
				{
					Array array = Array.CreateInstance(type.GetElementType(), reader.ReadInt32());
					for (int j = 0; j < array.Length; j++)
						array.SetValue(ReadValue(reader, type.GetElementType()), j);
					entries[name] = array;
				}
				else
				{
					entries[name] = ReadValue(reader, type);
				}
			}
		}

		/// <summary>
		/// A null string inside a string[] is written as an empty one and comes back empty.
		/// </summary>
		private static void WriteValue(BinaryWriter writer, object value)
		{
			if (value is int)
				writer.Write((int)value);
			else if (value is bool)
				writer.Write((bool)value);
			else if (value is float)
				writer.Write((float)value);
			else
				writer.Write((string)value ?? string.Empty);
		}

		private static object ReadValue(BinaryReader reader, Type type)
		{
			if (type == typeof(int))
				return reader.ReadInt32();
			if (type == typeof(bool))
				return reader.ReadBoolean();
			if (type == typeof(float))
				return reader.ReadSingle();
			return reader.ReadString();
		}
	}
}
