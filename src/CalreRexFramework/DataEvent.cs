namespace CalreRexFramework
{
    /// <summary>
    /// A message that tells that some data is ready or failed; receivers read the data from the
    /// sender.
    /// </summary>
    public class DataEvent : BaseEvent
    {
        public DataEvent(string inMsg, BaseManager inSender)
            : base(inMsg, inSender)
        {
        }
    }
}
