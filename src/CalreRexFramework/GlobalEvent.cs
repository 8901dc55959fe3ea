namespace CalreRexFramework
{
    /// <summary>
    /// Names of the messages shared across the program; each value equals its name.
    /// </summary>
    public class GlobalEvent
    {
        public const string KEY_UP = "KEY_UP";
        public const string GET_IMAGE_FAILURE = "GET_IMAGE_FAILURE";
        public const string SET_TITLE_IMAGE_TRIGGER = "SET_TITLE_IMAGE_TRIGGER";
        public const string GET_VERSION_DATA_OVER = "GET_VERSION_DATA_OVER";
        public const string LOAD_CONFIG_DATA_OVER = "LOAD_CONFIG_DATA_OVER";
    }
}
