/*
 * Raises hover events for the down arrow through EventPool. While the pointer is held on it, a
 * coroutine raises DownArrowButtonPressed over and over. Release or leaving the button stops the
 * repeat.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Pool;
using System.Collections;
namespace AlriZo
{
    public class DownArrowButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        public float tweenTime = 0.2f;
        public bool isPress;
        IEnumerator LongPressed()
        {
            while (true)
            {
                // The first event comes only after one tweenTime wait. With 0.2, a press held for
                // half a second raises it twice, at 0.2 and 0.4 seconds.
                yield return new WaitForSeconds(this.tweenTime);
                EventPool.Trigger<DownArrowButton>("DownArrowButtonPressed", this);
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
            EventPool.Trigger<DownArrowButton>("DownArrowButtonEnter", this);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            EventPool.Trigger<DownArrowButton>("DownArrowButtonExit", this);
            StopCoroutine("LongPressed");
        }
    }
}
