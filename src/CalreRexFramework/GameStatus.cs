namespace CalreRexFramework
{
    /// <summary>
    /// The status every BaseController follows each frame. One value for the whole process;
    /// the program starts at "INIT".
    /// </summary>
    public class GameStatus
    {
        public static string GAME_STATUS = "INIT";
    }
}
