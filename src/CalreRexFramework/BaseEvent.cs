namespace CalreRexFramework
{
    /// <summary>
    /// A message posted between managers: its name and the manager that posted it.
    /// </summary>
    public class BaseEvent
    {
        public string msgName;
        public BaseManager sender;

        public BaseEvent(string inMsg, BaseManager inSender)
        {
            this.msgName = inMsg;
            this.sender = inSender;
        }
    }
}
