/*
 * On Start, subscribes ReceiveSomePluginMsg to the HubPool-typed "SomePluginEvent", and the
 * handler logs the sender's id and value. Releasing D unsubscribes and releasing A subscribes
 * again.
 */
using UnityEngine;
using Pool;

public class GameObjectPool : MonoBehaviour { 

	// Use this for initialization
	void Start () { 
		EventPool.OptIn<HubPool>("SomePluginEvent", this.ReceiveSomePluginMsg);
	}

	private void ReceiveSomePluginMsg(HubPool sp) { 
		Debug.Log("Plugin Prop:" + sp.id + "," + sp.value);
	}

	// Update is called once per frame
	void Update () {

		/*当按D取消订阅"SomePluginEvent"*/
		if(Input.GetKeyUp(KeyCode.D)){
			EventPool.OptOut<HubPool>("SomePluginEvent", this.ReceiveSomePluginMsg);
			return;
		}

		/*当按A订阅"SomePluginEvent"*/
		if(Input.GetKeyUp(KeyCode.A))
			EventPool.OptIn<HubPool>("SomePluginEvent", this.ReceiveSomePluginMsg);
	}

}
