namespace CalreRexFramework
{
    /// <summary>
    /// Screen settings read from config.xml by ConfigHub and applied by EnvironmentHub.
    /// IsFull 0 means windowed; any other value means full screen.
    /// </summary>
    public class EnvironSetting
    {
        public static int ScreenWidth;
        public static int ScreenHeight;
        public static int IsFull;
    }
}
