namespace CalreRexFramework
{
    /// <summary>
    /// A keyboard message; keyValue names the key, e.g. "up", "down" or "D".
    /// </summary>
    public class KeyEvent : BaseEvent
    {
        public string keyValue;

        public KeyEvent(string inMsg, BaseManager inSender, string inKeyValue)
            : base(inMsg, inSender)
        {
            this.keyValue = inKeyValue;
        }
    }
}
