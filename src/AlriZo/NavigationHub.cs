/*
 * Turns toolbar clicks and hover events into TZUIEvent messages sent with PostMessage, and keeps
 * the audio and language icons on the toolbar in step with them. Start adds the button click
 * listeners and EventPool subscriptions. It posts one MUTE_TRIGGER at startup and schedules
 * LanguageInit to run 0.1 s later. The style, arrow, about and exit actions post only while
 * statusData.isMainPanelOn() returns false. Every hover enter or exit handler posts MOUSE_ON_PANEL
 * or MOUSE_EXIT_PANEL, with the button's name as the payload. Clicking the language button posts
 * its message and moves the language icon to the next sprite in languageIcon.
 */
using QuariDex.Base.Instance;
using CalreRexFramework;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Events;
using Crosstales.FB;
using Pool;
using UnityEngine.UI;

namespace AlriZo {
    // Input: None.
    // Fucntion: Manages the initial UI.
    // Output: None.
    public class NavigationHub : BaseHub
    {
        // The button to mute the background music.
        public UnityEngine.UI.Button audioButton;

        // Audio image.
        public Image AudioIcon;

        // Audio icons.
        public Sprite AudioPlayIcon;
        /// <summary>
        /// SwtichBGMIcon compares AudioIcon.sprite with this sprite by reference. Any other sprite,
        /// including one that is neither icon, counts as "playing", so the next toggle switches to
        /// mute.
        /// </summary>
        public Sprite AudioMuteIcon;

        // Audio value.
        public float audioValue;

        // Open style interface button.
        public Button styleButton;

        // Up Arrow button.
        public Button upArrowButton;

        // Down Arrow button.
        public Button downArrowButton;

        // About button.
        public Button aboutButton;

        // Exit button.
        public Button exitButton;

        // Change Language button.
        public Button languageButton;
        /// <summary>
        /// Its current sprite is also the position in the language cycle. LanguageButtonTrigger
        /// finds it in languageIcon by reference to pick the next one.
        /// </summary>
        public Image languageButtonIcon;
        /// <summary>
        /// LanguageInit shows entry nowLang.language, so entry i is the icon for language value i.
        /// </summary>
        public Sprite[] languageIcon;

        // Status data.
        public StatusData statusData;

        // Current language.
        public NowLanguage nowLang;


        // Input: None.
        // Fucntion: Initialize the attribute.
        // Output: None.
        void Start()
        {
            // MuteTrigger is the click listener and is also called once here, so exactly one
            // MUTE_TRIGGER message goes out when the hub starts.
            audioButton.onClick.AddListener(MuteTrigger);
            MuteTrigger();

            styleButton.onClick.AddListener(OpenStyleInterface);
            upArrowButton.onClick.AddListener(UpArrowTrigger);
            downArrowButton.onClick.AddListener(DownArrowTrigger);
            aboutButton.onClick.AddListener(OpenAboutPanel);
            exitButton.onClick.AddListener(ExitTrigger);

            // Only the language button is null-checked. Every other button field must be assigned,
            // or Start throws before the EventPool subscriptions below are made.
            if (languageButton != null)
            {
                languageButton.onClick.AddListener(() => LanguageButtonTrigger());
            }

            // Starts at 1, the same value SwtichBGMIcon uses for the play icon. It is set after
            // the startup MuteTrigger post.
            audioValue = 1;
            // Invoke finds the method by this name string, so renaming LanguageInit means changing
            // this literal too. Because of the 0.1 s delay, the icon reflects nowLang.language as
            // it is at that moment, not during Start.
            Invoke("LanguageInit", 0.1f);

            // Each subscription binds a string key to a handler that takes the button type as its
            // argument. The keys must match the names used wherever these events are raised, or
            // the handlers never run.
            EventPool.OptIn<OpenFileButton>("OpenFileButtonEnter", OpenFileButtonEnter);
            EventPool.OptIn<OpenFileButton>("OpenFileButtonExit", OpenFileButtonExit);

            EventPool.OptIn<SaveFileButton>("SaveFileButtonEnter", SaveFileButtonEnter);
            EventPool.OptIn<SaveFileButton>("SaveFileButtonExit", SaveFileButtonExit);

            EventPool.OptIn<BackgroundMusicButton>("BGMButtonEnter", BackgroundMusicButtonEnter);
            EventPool.OptIn<BackgroundMusicButton>("BGMButtonExit", BackgroundMusicButtonExit);

            EventPool.OptIn<StyleButton>("StyleButtonEnter", StyleButtonEnter);
            EventPool.OptIn<StyleButton>("StyleButtonExit", StyleButtonExit);

            EventPool.OptIn<UpArrowButton>("UpArrowButtonEnter", UpArrowButtonEnter);
            EventPool.OptIn<UpArrowButton>("UpArrowButtonExit", UpArrowButtonExit);
            // Pressed events go to the same handler as the arrow click, so the main-panel check in
            // UpArrowTrigger and DownArrowTrigger also applies to them.
            EventPool.OptIn<UpArrowButton>("UpArrowButtonPressed", UpArrowButtonPressed);

            EventPool.OptIn<DownArrowButton>("DownArrowButtonEnter", DownArrowButtonEnter);
            EventPool.OptIn<DownArrowButton>("DownArrowButtonExit", DownArrowButtonExit);
            EventPool.OptIn<DownArrowButton>("DownArrowButtonPressed", DownArrowButtonPressed);

            EventPool.OptIn<ResetButton>("ResetButtonEnter", ResetButtonEnter);
            EventPool.OptIn<ResetButton>("ResetButtonExit", ResetButtonExit);
        }


        // Input: None.
        // Fucntion: Initial the language button
        // P.s. Distribute the proper language in the language button image.
        // Output: None.
        void LanguageInit()
        {
            // Accepts only indices from 0 to Length-1. For example, with 3 icons a language of 3
            // or -1 leaves the sprite unchanged. With an empty array no value passes.
            if ((nowLang.language >= 0) && (nowLang.language <= (languageIcon.Length - 1)))
            {
                languageButtonIcon.sprite = languageIcon[nowLang.language];
            }
        }


        // Input: None.
        // Fucntion: Trigger the MuteTrigger event.
        // Output: None.
        public void MuteTrigger()
        {
            PostMessage(new TZUIEvent("MUTE_TRIGGER", this, ""));
        }


        // Input: None.
        // Fucntion: Trigger the ExitTrigger event.
        // Output: None.
        public void ExitTrigger()
        {
            // While isMainPanelOn() returns true the click is dropped and nothing is posted.
            // OpenStyleInterface, both arrow triggers and OpenAboutPanel follow the same rule.
            if(statusData.isMainPanelOn()==false)
            {
                PostMessage(new TZUIEvent("EXIT_BUTTON_TRIGGER", this,""));
            }            
        }


        // Input: None.
        // Fucntion: Switch the audio icon.
        // Output: None.
        public void SwtichBGMIcon()
        {
            // Toggles between the two sprites and keeps audioValue in step: mute→play sets 1,
            // anything else→mute sets 0. The sprite and the number only change together here.
            if (AudioIcon.sprite == AudioMuteIcon)
            {
                AudioIcon.sprite = AudioPlayIcon;
                audioValue = 1;
            }
            else
            {
                AudioIcon.sprite = AudioMuteIcon;
                audioValue = 0;
            }
        }


        // Input: None.
        // Fucntion: Post message to switch the style interface.
        // Output: None.
        public void OpenStyleInterface()
        {
            if (statusData.isMainPanelOn() == false)
            {
                PostMessage(new TZUIEvent("STYLE_BUTTON_TRIGGER",this,""));
            }
        }


        // Input: None.
        // Fucntion: Post message for the up arrow.
        // Output: None.
        public void UpArrowTrigger()
        {
            if (statusData.isMainPanelOn() == false)
            {
                // Both arrows post the same ARROW_BTN_TRIGGER name. Only the payload, "up" or
                // "down", tells them apart.
                PostMessage(new TZUIEvent("ARROW_BTN_TRIGGER", this, "up"));
            }
        }


        // Input: None.
        // Fucntion: Post message for the down arrow.
        // Output: None.
        public void DownArrowTrigger()
        {
            if (statusData.isMainPanelOn() == false)
            {
                PostMessage(new TZUIEvent("ARROW_BTN_TRIGGER", this, "down"));
            }                
        }


        // Input: None.
        // Fucntion: Post message to open about panel.
        // Output: None.
        public void OpenAboutPanel()
        {
            if (statusData.isMainPanelOn() == false)
            {
                PostMessage(new TZUIEvent("ABOUT_BUTTON_TRIGGER", this, ""));
            }                                 
        }


        public void OpenFileButtonEnter(OpenFileButton ofp)
        {
            // Hover messages use a shared name. The payload is a fixed string naming the button,
            // so listeners can tell the buttons apart by that string.
            PostMessage(new TZUIEvent("MOUSE_ON_PANEL", this, "OpenFileButton"));
        }


        public void OpenFileButtonExit(OpenFileButton ofp)
        {
            PostMessage(new TZUIEvent("MOUSE_EXIT_PANEL", this, "OpenFileButton"));
        }


        public void SaveFileButtonEnter(SaveFileButton sfp)
        {
            PostMessage(new TZUIEvent("MOUSE_ON_PANEL", this, "SaveFileButton"));
        }


        public void SaveFileButtonExit(SaveFileButton sfp)
        {
            PostMessage(new TZUIEvent("MOUSE_EXIT_PANEL", this, "SaveFileButton"));
        }


        public void BackgroundMusicButtonEnter(BackgroundMusicButton bgmb)
        {
            PostMessage(new TZUIEvent("MOUSE_ON_PANEL", this, "BackgroundMusicButton"));
        }


        public void BackgroundMusicButtonExit(BackgroundMusicButton bgmb)
        {
            PostMessage(new TZUIEvent("MOUSE_EXIT_PANEL", this, "BackgroundMusicButton"));
        }


        public void StyleButtonEnter(StyleButton sb)
        {
            PostMessage(new TZUIEvent("MOUSE_ON_PANEL", this, "StyleButton"));
        }


        public void StyleButtonExit(StyleButton sb)
        {
            PostMessage(new TZUIEvent("MOUSE_EXIT_PANEL", this, "StyleButton"));
        }


        public void UpArrowButtonEnter(UpArrowButton upb)
        {
            
            PostMessage(new TZUIEvent("MOUSE_ON_PANEL", this, "UpArrowButton"));
        }


        public void UpArrowButtonExit(UpArrowButton uab)
        {
            
            PostMessage(new TZUIEvent("MOUSE_EXIT_PANEL", this, "UpArrowButton"));
        }


        /// <summary>
        /// Sends the press through UpArrowTrigger, so it posts exactly what a click on
        /// upArrowButton would.
        /// </summary>
        public void UpArrowButtonPressed(UpArrowButton uab)
        {
            UpArrowTrigger();
        }


        public void DownArrowButtonEnter(DownArrowButton dab)
        {            
            PostMessage(new TZUIEvent("MOUSE_ON_PANEL", this, "DownArrowButton"));
        }


        public void DownArrowButtonExit(DownArrowButton dab)
        {
            PostMessage(new TZUIEvent("MOUSE_EXIT_PANEL", this, "DownArrowButton"));
        }


        public void DownArrowButtonPressed(DownArrowButton dab)
        {
            DownArrowTrigger();
        }


        public void ResetButtonEnter(ResetButton rb)
        {
            PostMessage(new TZUIEvent("MOUSE_ON_PANEL", this, "ResetButton"));
        }


        public void ResetButtonExit(ResetButton rb)
        {
            PostMessage(new TZUIEvent("MOUSE_EXIT_PANEL", this, "ResetButton"));
        }


        // Input: None.
        // Fucntion: Tigger the language button.
        // Output: None.
        public void LanguageButtonTrigger()
        {
            // The message is posted before the icon changes, so anything that handles it
            // synchronously still sees the old icon.
            PostMessage(new TZUIEvent("LANGUAGE_BUTTON_TRIGGER",this,""));
            // Finds the current sprite and steps to the next one, wrapping to the start. For
            // example, with 3 icons: index 0→1, 1→2, 2→0. If the current sprite is not in the
            // array, the loop ends without a change.
            for(int a=0;a< languageIcon.Length;a++)
            {
                if(languageButtonIcon.sprite == languageIcon[a])
                {
                    if(a >= languageIcon.Length-1)
                    {
                        languageButtonIcon.sprite = languageIcon[0];
                    }
                    else
                    {
                        languageButtonIcon.sprite = languageIcon[a+1];
                    }
                    break;
                }
            }
        }
    }
}
