/*
 * Wraps a looping AudioSource for background music and keeps the user's on/off choice in BGMStatus
 * as "OPEN" or "CLOSE". IsBGMMute flips both playback and the status. IsBGMPlay pauses or resumes
 * only while the status is "OPEN", so music the user turned off stays silent when other code
 * toggles playback.
 */
using CalreRexFramework;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Networking;
namespace AlriZo
{
    public class AudioHub : BaseHub
    {
        //背景音乐音源
        //背景音乐播放状态

        public AudioSource BGM;
        public string BGMStatus;

        /// <summary>
        /// Sets looping and marks the music "OPEN" but does not call Play itself.
        /// </summary>
        void Start()
        {
            //播放背景音乐
            this.BGM.loop = true;
            this.BGMStatus = "OPEN";
        }
        //设置音频音量大小
        public void SetAudioVolume(float value)
        {
            this.BGM.volume = value;
        }

        //判断是否开背景音乐
        public void IsBGMMute()
        {
            // The toggle is decided by isPlaying, not BGMStatus, so a track paused through
            // IsBGMPlay counts as stopped here, and this call resumes it.
            if (this.BGM.isPlaying)
            {
                this.BGMPause();
                this.BGMStatus = "CLOSE";
            }
            else
            {
                this.BGMPlay();
                this.BGMStatus = "OPEN";
            }
        }

        //判断是否播放背景音乐
        public void IsBGMPlay()
        {
            if (this.BGMStatus == "OPEN") {
                if (this.BGM.isPlaying)
                {
                    this.BGMPause();
                }
                else
                {
                    this.BGMPlay();
                }
            }
        }

        //暂停音乐
        public void BGMPause()
        {
            this.BGM.Pause();
        }

        //播放音乐
        public void BGMPlay()
        {
            this.BGM.Play();
        }
    }
}
