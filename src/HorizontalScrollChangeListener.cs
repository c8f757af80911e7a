/*
 * Base component with an empty ChangeObject that subclasses can override to react to a scroll
 * index.
 */
using UnityEngine;

public class HorizontalScrollChangeListener : MonoBehaviour {
	public virtual void ChangeObject (int index) {
	}
}
