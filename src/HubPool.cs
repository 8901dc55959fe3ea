using UnityEngine;
using Pool;

/// <summary>
/// Raises SomePluginEvent with itself as payload at random intervals.
/// </summary>
public class HubPool : MonoBehaviour {

	public int id;
	public float value;
	private float tick = 0f;
	private float tween = 1f;

	// Use this for initialization
	void Start () { 

	}

	// Update is called once per frame
	void Update () { 

		/*time tick trigger every 1-2s*/
		if(Time.time > tick){ 
			value += Random.Range(0.5f, 1f);
			EventPool.Trigger<HubPool>("SomePluginEvent", this);

			tween = Random.Range(1f, 2f);
			// Next event fires 1 to 2 seconds later; value grows by 0.5 to 1 each time.
			tick = Time.time + tween;
			return;
		}
	}
}
