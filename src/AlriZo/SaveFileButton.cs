/*
 * Posts SaveFileButtonEnter and SaveFileButtonExit through EventPool when the pointer enters or
 * leaves this object; handlers must opt in under those names with type SaveFileButton.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using Pool;

namespace AlriZo
{
    public class SaveFileButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public void OnPointerEnter(PointerEventData eventData)
        {
            EventPool.Trigger<SaveFileButton>("SaveFileButtonEnter", this);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            EventPool.Trigger<SaveFileButton>("SaveFileButtonExit", this);
        }
    }
}
