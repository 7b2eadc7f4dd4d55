using UnityEngine;

public static class ComponentExtensions {
	//子孫から名前で探す (深さ優先)
	public static GameObject FindDeep(this Component self, string name, bool includeInactive = false) {
		// A match deep inside an earlier child wins over a later sibling with the same name.
		foreach (Transform child in self.transform) {
			// Inactive children are skipped together with their whole subtree unless
			// includeInactive is set.
			if (!includeInactive && !child.gameObject.activeSelf) {
				continue;
			}
			if (child.name == name) {
				return child.gameObject;
			}
			GameObject found = child.FindDeep(name, includeInactive);
			if (found != null) {
				return found;
			}
		}
		// Returns null when nothing matches.
		return null;
	}

	public static GameObject FindDeep(this GameObject self, string name, bool includeInactive = false) {
		return self.transform.FindDeep(name, includeInactive);
	}
}
