using UnityEngine;
using System.Linq;

public class ScriptForTemp : MonoBehaviour {
	public GameObject example;

	[ContextMenu("Just Do It!")]
	public void m1() {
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
		// transform of an object already destroyed.
		for(int i = 0; i < items.Length; i++) {
			DestroyImmediate(items[i].gameObject);
		}
	}
}
