// Stand-in for part of Unity's engine (CanvasGroup), written from the project's callers: not Unity's
// code. The scripts only hold one (a fade target), so it carries no state.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
    }
}
