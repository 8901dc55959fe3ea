using UnityEngine;
using UnityEngine.Events;

namespace Lean.Touch
{
	/// <summary>This component will destroy the current GameObject after the specified time.</summary>
	[HelpURL("http://docs.example/Documentation/LeanTouch#LeanDestroy")]
	[AddComponentMenu("Lean/Touch/Lean Destroy")]
	public class LeanDestroy : MonoBehaviour
	{
		/// <summary>The amount of seconds remaining before this GameObject gets destroyed.
		/// -1 = You must manually call the DestroyNow method.</summary>
		[Tooltip("The amount of seconds remaining before this GameObject gets destroyed.\n\n-1 = You must manually call the DestroyNow method.")]
		public float Seconds = -1.0f;

		protected virtual void Update()
		{
			// Start?
			if (Seconds >= 0.0f)
			{
				// The countdown runs only while Seconds is 0 or more. At 60 fps, 0.5 s takes about
				// 30 frames.
				Seconds -= Time.deltaTime;

				// Setting Seconds to 0 destroys on the next Update.
				if (Seconds <= 0.0f)
				{
					DestroyNow();
				}
			}
		}

		public void DestroyNow()
		{
			// Unity carries out the destroy at the end of the current frame.
			Destroy(gameObject);
		}
	}
}
