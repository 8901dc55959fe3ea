// Stand-in for part of Unity's engine (UnityEngine.EventSystems: the pointer handler interfaces,
// PointerEventData, EventSystem), written from the project's callers: not Unity's code.
// Nothing here raycasts: the start calls the handlers of the object it points at.
namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    /// <summary>The scene's event system: the object pointer events belong to.</summary>
    public class EventSystem : MonoBehaviour
    {
    }

    /// <summary>What a pointer event carries: which button and where on the screen.</summary>
    public class PointerEventData
    {
        public enum InputButton
        {
        }

        public InputButton button { get; set; }
        public Vector2 position { get; set; }

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }
}
