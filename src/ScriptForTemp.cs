using UnityEngine;
using System.Linq;

public class ScriptForTemp : MonoBehaviour {
	public GameObject example;

	[ContextMenu("Just Do It!")]
	public void ReplaceWithExample() {
		// Collects every other ScriptForTemp below this one; each is replaced by a copy of example
		// that keeps its local position, rotation and scale.
		var items = GetComponentsInChildren<ScriptForTemp>().Where(x => x != this).ToArray();
		foreach(var item in items) {
			var g = Instantiate(example);
			g.name = g.name.Replace("(Clone)", string.Empty);
			g.transform.SetParent(transform);
			g.transform.localPosition = item.transform.localPosition;
			g.transform.localRotation = item.transform.localRotation;
			g.transform.localScale = item.transform.localScale;
		}
		// Destruction runs only after all copies exist, so the loop above never reads the
		// transform of an object already destroyed. It runs from the last item back, so a nested
		// item goes before the item it sits in and no item is reached after its parent took it.
		for(int i = items.Length - 1; i >= 0; i--) {
			DestroyImmediate(items[i].gameObject);
		}
	}
}
