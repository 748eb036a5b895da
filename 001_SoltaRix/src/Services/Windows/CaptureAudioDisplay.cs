/*
 * Plays a capture sound from ResourceAudios\Capture.wav, loaded once in the static constructor and
 * only if the file exists.
 */
using SoltaRix.Helpers;
using System;
using System.IO;


using LanleVel.Log;

namespace SoltaRix.Services.Windows
{
    public class CaptureAudioDisplay : ICaptureAudioDisplay
    {
        //拍照声音
        static System.Media.SoundPlayer _capturePlayer;

        static CaptureAudioDisplay()
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ResourceAudios", "Capture.wav");
            if (File.Exists(path))
            {
                _capturePlayer = new System.Media.SoundPlayer(path);
            }
        }

        /// <summary>
        /// 播放音频
        /// </summary>
        public bool AudioDisplay()
        {
            // Without the file the call is silent but still returns true. SoundPlayer.Play returns
            // without waiting for the sound to finish.
            if (_capturePlayer != null)
            {
                _capturePlayer.Play();
            }

            return true;
        }
    }
}
