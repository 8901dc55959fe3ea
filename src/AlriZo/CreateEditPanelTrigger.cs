/*
 * Turns pointer enter and exit on a panel into MOUSE_ON_PANEL and MOUSE_EXIT_PANEL events through
 * EventPool, with the component as payload. Two flags keep enter from repeating and decide which
 * exits are passed on while the panel's dropdown is involved.
 */
using Pool;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace AlriZo
{
    public class CreateEditPanelTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        private bool isenter;
        private bool isddShow;
        public Dropdown dropdown;

        /// <summary>
        /// Clears both flags, so the next pointer enter raises MOUSE_ON_PANEL again.
        /// </summary>
        public void Init()
        {

            this.isenter = false;
            this.isddShow = false;

        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!this.isenter)
            {
                this.isenter = true;
                Debug.Log("Mouse Enter");
                EventPool.Trigger<CreateEditPanelTrigger>("MOUSE_ON_PANEL", this);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {

            // While the dropdown has a child named Dropdown List, the exit is ignored and
            // remembered. The first exit after that child is gone, while still entered, is
            // swallowed too. Only a later exit raises the event and clears isenter.
            if (dropdown.transform.Find("Dropdown List"))
            {
                this.isddShow = true;
                return;
            }
            else
            {
                if (this.isenter && this.isddShow)
                {
                    this.isddShow = false;
                    return;
                }
            }
            Debug.Log("Mouse Exit");
            EventPool.Trigger<CreateEditPanelTrigger>("MOUSE_EXIT_PANEL", this);
            this.isenter = false;

        }
    }
}
