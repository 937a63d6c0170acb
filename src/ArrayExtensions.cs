using UnityEngine;

public static class ArrayExtensions {
	// Add new item to end of array
	public static T[] Push<T>(this T[] array, T newBack) {
		// Returns a new array one longer; the passed array is left unchanged.
		T[] r = new T[array.Length + 1];
		for (int i = 0; i < array.Length; ++i)
			r[i] = array[i];
		r[array.Length] = newBack;
		return r;
	}
}
