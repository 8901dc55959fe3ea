/*
 * Spins the child named "Vis" about its local up axis at spinSpeed degrees per second. When a
 * PlayerInventory collider enters, the coin adds one coin, or loads the browse level if massive,
 * and then destroys itself.
 */
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
public class CoinPickup : MonoBehaviour {
	public float spinSpeed = 20;
	Transform coinVis;
	public bool isMassive;
	public void Start() {
		coinVis = transform.Find("Vis");
	}

	public void Update() {
		coinVis.transform.rotation *= Quaternion.AngleAxis(Time.deltaTime * spinSpeed, Vector3.up);
	}

	public void OnTriggerEnter(Collider other) {
		PlayerInventory inventory = other.GetComponent<PlayerInventory>();
		if (!inventory) return;

		if (isMassive) {
			HUDManager.Instance.LoadBrowseLevel(false);
		} else {
			inventory.AddCoin();
		}
		Destroy(gameObject);
	}
}

}
