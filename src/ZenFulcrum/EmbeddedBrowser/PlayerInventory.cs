/*
 * Counts collected coins and raises coinCollected with the new total. Instance points to whichever
 * inventory ran Awake last.
 */
using System;
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser {
public class PlayerInventory : MonoBehaviour
{
	public HUDManager hud;
	public static PlayerInventory Instance { get; private set; }
	public int NumCoins { get; private set; }
	/// <summary>
	/// Starting with an empty delegate lets AddCoin invoke the event even with no subscribers.
	/// </summary>
	public event Action<int> coinCollected = delegate {};

	public void Awake() {
		Instance = this;
	}

	public void AddCoin() {
		NumCoins = NumCoins + 1;
		coinCollected(NumCoins);
	}
}

}
