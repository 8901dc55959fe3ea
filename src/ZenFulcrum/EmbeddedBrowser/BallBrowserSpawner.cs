/*
 * Registers itself as the Browser's new-window handler. A request for a new window then creates a
 * physics sphere at spawnPosition, scaled to size on every axis, and carrying its own 110x110
 * Browser.
 */
using System;
using ZenFulcrum.EmbeddedBrowser;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ZenFulcrum.EmbeddedBrowser {
[RequireComponent(typeof(Browser))]
public class BallBrowserSpawner : MonoBehaviour, INewWindowHandler {
	public Transform spawnPosition;
	public float size;

	public void Start() {
		GetComponent<Browser>().SetNewWindowHandler(Browser.NewWindowAction.NewBrowser, this);
	}

	public Browser CreateBrowser(Browser parent) {
		GameObject ball = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		ball.AddComponent<Rigidbody>();
		ball.transform.localScale = new Vector3(size, size, size);
		// Adds the same random offset, up to 0.01, to each axis, so balls spawned at one point do
		// not coincide exactly.
		ball.transform.position = spawnPosition.position + Vector3.one * Random.value * 0.01f;

		Browser browser = ball.AddComponent<Browser>();
		browser.UIHandler = null;
		browser.Resize(110, 110);
		return browser;
	}
}

}
