/*
 * Reports hover through EventPool as UpArrowButtonEnter and UpArrowButtonExit and, while pressed,
 * repeats UpArrowButtonPressed from the LongPressed coroutine. A press starts the coroutine; a
 * release or the pointer leaving the object stops it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Pool;
using System.Collections;
namespace AlriZo
{
    public class UpArrowButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        public float tweenTime = 0.2f;
        /// <summary>
        /// Fires every tweenTime seconds while held, the first event one interval after the press.
        /// </summary>
        IEnumerator LongPressed()
        {
            while (true)
            {
                yield return new WaitForSeconds(this.tweenTime);
                EventPool.Trigger<UpArrowButton>("UpArrowButtonPressed", this);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Stopping first keeps a second press from running two repeat loops at once.
            StopCoroutine("LongPressed");
            StartCoroutine("LongPressed");
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            StopCoroutine("LongPressed");
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            EventPool.Trigger<UpArrowButton>("UpArrowButtonEnter", this);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            EventPool.Trigger<UpArrowButton>("UpArrowButtonExit", this);
            // Moving off the button ends the repeat even while it is still held.
            StopCoroutine("LongPressed");
        }
    }
}
