namespace CalreRexFramework
{
    /// <summary>
    /// A mouse button message; keyValue names the button and its change, e.g. "left_down".
    /// </summary>
    public class MouseEvent : BaseEvent
    {
        public string keyValue;

        public MouseEvent(string inMsg, BaseManager inSender, string inKeyValue)
            : base(inMsg, inSender)
        {
            this.keyValue = inKeyValue;
        }
    }
}
