/*
 * Runs the listed UnityEvents in order the first time a collider with a PlayerInventory enters the
 * trigger. Each wait starts after the previous action, so delays add up: delays of 1 and 2 fire at
 * 1s and 3s.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace ZenFulcrum.EmbeddedBrowser
{

public class ActionTimer : MonoBehaviour {
	[Serializable]
	public class TimedAction
	{
		public float delay;
		public UnityEvent action;
	}

	public TimedAction[] thingsToDo;

	private bool triggered = false;
	public void OnTriggerEnter(Collider other) {
		if (triggered) return;
		if (!other.GetComponent<PlayerInventory>()) return;
		triggered = true;

		StartCoroutine(DoThings());
	}

	IEnumerator DoThings() {
		for (int idx = 0; idx < thingsToDo.Length; idx++) {
			yield return new WaitForSeconds(thingsToDo[idx].delay); 
			thingsToDo[idx].action.Invoke();
		}
	}
}

}
