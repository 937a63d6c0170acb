/*
 * Extension helpers that walk the Transform hierarchy: an ancestry test, a parent lookup, a
 * case-insensitive search of direct children by name, and a depth-first layer assignment over a
 * whole subtree.
 */
using UnityEngine;
using System;

public static class GameObjectExtensions {
	public static bool HasParent(this GameObject obj, GameObject parent) {
		if (parent == null)
			return false;

		Transform t = obj.transform;
		Transform p = parent.transform;

		// The walk starts at obj itself, so an object counts as its own parent and true is
		// returned when both arguments are the same object.
		while (t != null) {
			if (t == p)
				return true;
			t = t.parent;
		}

		return false;
	}

	public static GameObject GetParent(this GameObject obj) {
		Transform t = obj.transform;
		if (t.parent == null)
			return null;
		
		return t.parent.gameObject;
	}

	public static GameObject FindImmediateChildByName(this GameObject obj, string name) {
		if (obj == null)
			return null;

		int childCount = obj.transform.childCount;
		for (int i=0; i<childCount; ++i) {
			GameObject child = obj.transform.GetChild(i).gameObject;
			if(child.name.Equals(name, StringComparison.OrdinalIgnoreCase) == true)
				return child;
		}

		return null;
	}

	public static void SetLayerRecursive(this GameObject obj, int layer) {
		if (obj == null)
			return;

		obj.layer = layer;
		for (int index=0; index<obj.transform.childCount; ++index) {
			obj.transform.GetChild(index).gameObject.SetLayerRecursive(layer);
		}
	}
}
