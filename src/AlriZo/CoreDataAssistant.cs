/*
 * Receives every message CoreController forwards; of all message names, it tests only
 * LOAD_TREE_TRIGGER.
 */
using CalreRexFramework;
using AlriZo;
using AlriZo.External;
using UnityEngine;

namespace AlriZo
{
    public class CoreDataAssistant : MonoBehaviour
    {
        public void ReceiveMessage(BaseEvent inMessage,BaseManager sender,CoreController leader){
            if(inMessage.msgName=="LOAD_TREE_TRIGGER"){

            }
        }
    }
}
