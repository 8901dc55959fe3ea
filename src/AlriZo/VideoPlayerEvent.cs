using UnityEngine.EventSystems;
using UnityEngine;
using Pool;

namespace AlriZo
{
    /// <summary>
    /// Sits on the detail panel's video image and reports pointer enter, exit and click through
    /// EventPool; DetailPanelHub shows the play button and plays or pauses.
    /// </summary>
    public class VideoPlayerEvent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        public void OnPointerEnter(PointerEventData eventData)
        {
            EventPool.Trigger<VideoPlayerEvent>("VideoMouseEnter", this);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            EventPool.Trigger<VideoPlayerEvent>("VideoMouseExit", this);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            EventPool.Trigger<VideoPlayerEvent>("VideoMouseClick", this);
        }
    }
}
