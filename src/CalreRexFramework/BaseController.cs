namespace CalreRexFramework
{
    /// <summary>
    /// A manager that receives every posted message and, each frame, runs the status method that
    /// matches GameStatus.GAME_STATUS. Subclasses override the methods they need; the others do
    /// nothing.
    /// </summary>
    public class BaseController : BaseManager
    {
        public BaseEvent currentEvent;
        public BaseManager currentSender;

        public virtual void ReceiveMessage(BaseEvent inMessage, BaseManager sender)
        {
        }

        /// <summary>
        /// Each controller reads the status in its own Update, so a status set by one controller is
        /// seen by the controllers that update after it in the same frame. A subclass that needs
        /// its own Update must override this one and call base.Update(), or its status methods
        /// stop running.
        /// </summary>
        protected virtual void Update()
        {
            switch (GameStatus.GAME_STATUS)
            {
                case "INIT":
                    InitProcess();
                    break;
                case "IDLE_LOOP":
                    IdleLoop();
                    break;
                case "INTRO_LOOP":
                    IntroLoop();
                    break;
                case "SELECTION":
                    SelectionProcess();
                    break;
                case "SETTING":
                    SettingProcess();
                    break;
                case "GAME_READY":
                    GameReadyProcess();
                    break;
                case "GAME_LOOP":
                    GamingLoop();
                    break;
                case "GAME_PAUSE":
                    GamePauseProcess();
                    break;
                case "GAME_END_READY":
                    GameEndReady();
                    break;
                case "GAME_END_LOOP":
                    GameEndLoop();
                    break;
                case "CLEAN_UP":
                    CleanUpProcess();
                    break;
                case "GAME_EXIT":
                    GameExitProcess();
                    break;
            }
        }

        public virtual void InitProcess()
        {
        }
        public virtual void IdleLoop()
        {
        }
        public virtual void IntroLoop()
        {
        }
        public virtual void SelectionProcess()
        {
        }
        public virtual void SettingProcess()
        {
        }
        public virtual void GameReadyProcess()
        {
        }
        public virtual void GamingLoop()
        {
        }
        public virtual void GamePauseProcess()
        {
        }
        public virtual void GameEndReady()
        {
        }
        public virtual void GameEndLoop()
        {
        }
        public virtual void CleanUpProcess()
        {
        }
        public virtual void GameExitProcess()
        {
        }
    }
}
