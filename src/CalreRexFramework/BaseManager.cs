using UnityEngine;

namespace CalreRexFramework
{
    /// <summary>
    /// Base of every hub and controller: posts messages to the controllers.
    /// </summary>
    public class BaseManager : MonoBehaviour
    {
        /// <summary>
        /// Hands the message, with this manager as sender, to every live controller in the scene.
        /// Controllers may post again while handling it; those messages are delivered at once.
        /// </summary>
        public void PostMessage(BaseEvent inEvent)
        {
            BaseController[] controllers = FindObjectsOfType<BaseController>();
            for (int i = 0; i < controllers.Length; i++)
            {
                controllers[i].ReceiveMessage(inEvent, this);
            }
        }
    }
}
