/*
 * Wraps one shared System.Speech synthesizer that reads text aloud, pauses, resumes, stops, and
 * exports speech to a WAV file. Init must run first to create the synthesizer.
 * GetIsInstanlledVoices must then find voice tokens in the registry to set the enabled flag that
 * SpeechByText requires. While speech plays, progress callbacks keep the unread rest of the text
 * in ClipContent and publish the spoken range through the event aggregator. The completion
 * callback clears that remainder unless Stop cancelled the prompt, which lets SpeechCliContent
 * carry on from where reading stopped. Most members return quietly when Init has not run.
 */
using SoltaRix.EventHandlers.BookEdit;
using SoltaRix.Models.BookEditWindow;
using LanleVel.MVVM.Framework;
using Microsoft.Win32;
using LanleVel.Log;
using System;
using System.Collections.Generic;
using System.IO;
using System.Speech.Synthesis;

namespace SoltaRix.Models
{
    public class SpeechText : IDisposable
    {
        /// <summary>
        /// Created eagerly, but its synthesizer stays null until Init is called; the setter lets
        /// the shared instance be replaced.
        /// </summary>
        private static SpeechText instance = new SpeechText();
        private SpeechSynthesizer synth;
        /// <summary>
        /// Kept so that Stop can cancel just this prompt rather than everything queued.
        /// </summary>
        private Prompt CurPromt;
        /// <summary>
        /// Full text of the latest SpeechByText call; progress positions index into it.
        /// </summary>
        private string CurContent;
        /// <summary>
        /// Unread tail of CurContent, updated during speech; it is null before any progress and
        /// empty after a normal completion.
        /// </summary>
        private string ClipContent;
        /// <summary>
        /// Set by Stop and read once by the completion callback, which then resets it.
        /// </summary>
        private bool isStopCurPromt = false;
        private bool isComplated = true;
        public static SpeechText Instance
        {
            get
            {
                return instance;
            }
            set
            {
                instance = value;
            }
        }
        /// <summary>
        /// Other members check for a null synthesizer, so they do real work only after this has
        /// run.
        /// </summary>
        public void Init()
        {
            this.synth = new SpeechSynthesizer();
        }
        /// <summary>
        /// Stays false until GetIsInstanlledVoices finds voice tokens; SpeechByText refuses to
        /// speak while it is false.
        /// </summary>
        private bool isEnabled { set; get; } = false;
        /// <summary>
        /// 本次朗读是否结束
        /// </summary>
        public bool IsComplated
        {
            get
            {
                return isComplated;
            }

            set
            {
                isComplated = value;
            }
        }
        /// <summary>
        /// Walks HKLM SOFTWARE\Microsoft\Speech, then Voices, then Voices\Tokens, each opened
        /// read-only from the LocalMachine root. Any missing key, or any key without subkeys, ends
        /// the check with false, and the result is both returned and stored in isEnabled.
        /// </summary>
        public bool GetIsInstanlledVoices()
        {
            LogHelper.LogInfo("check regedit exexits tts speaker");
            var speechSubKeyText = "SOFTWARE\\Microsoft\\Speech";
            RegistryKey speechSubKey = Registry.LocalMachine;
            RegistryKey SpeechKey = speechSubKey.OpenSubKey(speechSubKeyText, false);
            if (SpeechKey == null)
            {
                isEnabled = false;
                return false;
            }
            //路径存在，判断内部是否存在音色库。
            if (SpeechKey.SubKeyCount <= 0)
            {
                this.isEnabled = false;
                return false;
            }
            LogHelper.LogInfo("exits tts speechSubKey");
            var speechVoicesSubKeyText = speechSubKeyText + @"\Voices";
            RegistryKey speechVoicesSubKey = speechSubKey.OpenSubKey(speechVoicesSubKeyText, false);
            if (speechVoicesSubKey == null)
            {
                isEnabled = false;
                return false;
            }
            if (speechVoicesSubKey.SubKeyCount <= 0)
            {
                isEnabled = false;
                return false;
            }
            var speechVoicesTokenSubKeyText = speechVoicesSubKeyText + @"\Tokens";
            RegistryKey speechVoicesTokenSubKey = speechSubKey.OpenSubKey(speechVoicesTokenSubKeyText, false);
            if (speechVoicesTokenSubKey == null)
            {
                isEnabled = false;
                return false;
            }
            if (speechVoicesTokenSubKey.SubKeyCount > 0)
            {
                isEnabled = true;
                return true;
            }

            isEnabled = false;
            return false;
        }
        /// <summary>
        /// 获取声音列表
        /// </summary>
        /// <returns></returns>
        public List<TTSLanguageModel> GetVoices()
        {
            List<TTSLanguageModel> ret = new List<TTSLanguageModel>();
            try
            {
                // Returns the empty list only when the enabled flag is false and no synthesizer
                // exists. Otherwise the voices are read, and any exception is logged and the list
                // built so far is returned.
                if (this.isEnabled == false && this.synth == null)
                {
                    return ret;
                }
                var inVoices = synth.GetInstalledVoices();
                if (inVoices != null && inVoices.Count > 0)
                {
                    foreach (var voice in inVoices)
                    {
                        // Copies each installed voice's Id, Name and Description; SetVoice passes
                        // its string to SelectVoice, which matches by name.
                        TTSLanguageModel ttsLanguage = new TTSLanguageModel
                        {
                            Id = voice.VoiceInfo.Id,
                            Name = voice.VoiceInfo.Name,
                            Descrpation = voice.VoiceInfo.Description
                        };
                        ret.Add(ttsLanguage);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.LogError("GetInstalledVoices error:" + e.StackTrace);
                return ret;
            }
            return ret;
        }
        /// <summary>
        /// 根据文本播放
        /// </summary>
        /// <param name="content">文本</param>
        /// <param name="isReset">true:表示重新开始朗读,false:表示断点朗读</param>
        public void SpeechByText(string content, bool isReset)
        {
            // Returns without speaking if the voice check has not passed or Init has not run.
            if (this.isEnabled == false || this.synth == null)
            {
                return;
            }
            //将需要转为语音的文本填充到prompt
            //朗读时只对未完成部分编辑高亮
            synth.SpeakCompleted -= Synth_SpeakCompleted;
            // Removing each handler before adding it keeps exactly one subscription across
            // repeated calls, so each progress or completion event is handled once.
            synth.SpeakProgress -= Synth_SpeakProgress;
            synth.SpeakCompleted += Synth_SpeakCompleted;
            synth.SpeakProgress += Synth_SpeakProgress;
            CurContent = content;
            // Each call replaces CurPromt, so a later Stop cancels only this prompt; earlier
            // prompts queued by SpeakAsync are cancelled only by StopAll.
            CurPromt = new Prompt(content);
            //异步读取
            synth.SpeakAsync(CurPromt);
            // Set after SpeakAsync returns; progress callbacks later set it to false, and
            // completion sets it to true unless Stop cancelled the prompt.
            IsComplated = isReset;
        }

        /// <summary>
        /// True once speech has left any remainder, including the empty string left after a normal
        /// completion; SpeechCliContent then does nothing.
        /// </summary>
        public bool GetIsCanSpeek()
        {
            //先判断是否待朗读的内容
            if (synth != null && ClipContent != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 朗读剪切板内容
        /// </summary>
        public void SpeechCliContent()
        {
            if (string.IsNullOrEmpty(ClipContent))
            {
                return;
            }
            // Passes false as isReset, marking this as carrying on from where reading stopped.
            SpeechByText(ClipContent, false);
        }
        /// <summary>
        /// 朗读进度更新，回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Synth_SpeakProgress(object sender, SpeakProgressEventArgs e)
        {
            //正在进行播报时，表示继续播报
            IsComplated = false;
            // Keeps the text after the current word as the resume point. For "Hello world" (length
            // 11), word 0+5 gives " world", while the last word 6+5=11 exceeds 10 and leaves the
            // previous remainder in place.
            if (CurContent != null)
            {
                if (e.CharacterPosition + e.CharacterCount <= CurContent.Length - 1)
                {
                    ClipContent = CurContent.Substring(e.CharacterPosition + e.CharacterCount);
                }
            }
            // Publishes the spoken word's start and length with a null sender, so subscribers can
            // highlight it.
            EventAggregator<TTSSelectedTextChangedArg>.Instance.Publish(null, new TTSSelectedTextChangedArg
            {
                Start = e.CharacterPosition,
                Len = e.CharacterCount
            });
        }
        /// <summary>
        /// 一次朗读完成回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Synth_SpeakCompleted(object sender, SpeakCompletedEventArgs e)
        {
            //如果是重新读的，isComplated状态不变
            if (isStopCurPromt == false)
            {
                // A normal finish marks reading done and empties the remainder; after Stop both
                // are left as they are, so reading can resume.
                IsComplated = true;
                ClipContent = "";
            }
            // Reset here so that only the one completion after Stop is treated as a cancel.
            isStopCurPromt = false;
            // Publishes completion with a null sender and argument, whether the prompt finished or
            // was cancelled.
            EventAggregator<TTSSpeakerComplatedEventArg>.Instance.Publish(null, null);
        }
        /// <summary>
        /// 获取当前是否暂停状态
        /// </summary>
        /// <returns></returns>
        public bool GetIsPause()
        {
            if (synth == null)
            {
                return false;
            }
            // Ready, meaning idle, is reported the same as Paused, so this is true whenever the
            // synthesizer is not speaking.
            if (synth.State == SynthesizerState.Paused || synth.State == SynthesizerState.Ready)
            {
                return true;
            }

            return false;
        }

        public void SetVoice(string item)
        {
            if (synth == null)
            {
                return;
            }
            // The string must be the name of an installed voice for SelectVoice to match it.
            synth.SelectVoice(item);
        }

        public string GetLanguageName()
        {
            // Returns an empty string when Init has not run.
            return synth != null ? synth.Voice.Name : "";
        }

        public void SetRate(int rate)
        {
            if (synth == null)
            {
                return;
            }
            // The synthesizer accepts rates from -10 to 10.
            this.synth.Rate = rate;
        }

        public void SetVolume(int volume)
        {
            if (synth == null)
            {
                return;
            }
            // The synthesizer accepts volumes from 0 to 100.
            this.synth.Volume = volume;
        }
        /// <summary>
        /// 暂停
        /// </summary>
        public void Pause()
        {
            if (this.synth == null)
            {
                return;
            }

            // Pause and Resume act on the synthesizer as a whole, not on a single prompt.
            this.synth.Pause();
        }
        /// <summary>
        /// 继续
        /// </summary>
        public void Resume()
        {
            if (this.synth == null)
            {
                return;
            }

            this.synth.Resume();
        }
        /// <summary>
        /// 取消当前朗读段落
        /// </summary>
        public void Stop()
        {
            // Does nothing before any SpeechByText call; otherwise it sets the flag before
            // cancelling, so the completion callback keeps ClipContent for a later
            // SpeechCliContent.
            if (CurPromt != null && synth != null)
            {
                isStopCurPromt = true;
                synth.SpeakAsyncCancel(CurPromt);
            }
        }
        /// <summary>
        /// 取消所有朗读段落
        /// </summary>
        public void StopAll()
        {
            if (this.synth == null)
            {
                return;
            }
            // Cancels every queued prompt. isStopCurPromt stays unset, so any completion that
            // follows clears the remainder as a normal finish.
            synth.SpeakAsyncCancelAll();
        }
        /// <summary>
        /// 导出成wav格式
        /// </summary>
        /// <param name="content"></param>
        /// <param name="path"></param>
        /// <param name="nSpeek"></param>
        /// <param name="nVolume"></param>
        /// <param name="item"></param>
        public void SaveToWav(string content, string path, int nSpeek, int nVolume, string item)
        {
            try
            {
                if (synth == null)
                {
                    return;
                }

                // A paused synthesizer is replaced by a fresh one. The new instance has no event
                // handlers until the next SpeechByText attaches them, and its voice, rate and
                // volume are set just below.
                if (synth.State == SynthesizerState.Paused)
                {
                    this.synth.SpeakAsyncCancelAll();
                    this.synth.Dispose();
                    this.synth = new SpeechSynthesizer();
                }

                // Volume, rate and voice are applied to the synthesizer itself, so they remain in effect
                // for later reading aloud.
                this.synth.Volume = nVolume;
                this.synth.Rate = nSpeek;
                this.synth.SelectVoice(item);
                // FileMode.Create overwrites any file already at path.
                using (FileStream stream = File.Open(path, FileMode.Create))
                {
                    this.synth.SetOutputToWaveStream(stream);
                    try
                    {
                        // Speak is synchronous, so the whole content is written before the stream
                        // closes.
                        this.synth.Speak(content);
                    }
                    finally
                    {
                        // Restores speaker output while the stream is still open, also when
                        // speaking failed, so later SpeakAsync calls are audible instead of
                        // targeting a closed stream.
                        this.synth.SetOutputToDefaultAudioDevice();
                    }
                }
            }
            catch (Exception ex)
            {
                // The caller is told the file was not written, and a partly written file is
                // removed, so it is not reused later as a finished one.
                LogHelper.LogError("SetOutputToWaveStream error:" + ex.StackTrace);
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                // Rethrows after the cleanup so that the caller still sees the failure.
                throw;
            }
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Cancels pending speech before disposing; the field still refers to the disposed
            // object afterwards.
            if (this.synth != null)
            {
                this.synth.SpeakAsyncCancelAll();
                this.synth.Dispose();
            }
        }
    }
}
