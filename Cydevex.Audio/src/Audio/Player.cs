/*
 * Plays one WaveStream at a time and reports when playback ends. Play stops and releases anything
 * current, then resamples the stream from its start to the library's default WaveFormat at 0.9
 * volume. It gives the result to the first output that initialises, trying WASAPI, then
 * DirectSound, then waveOut. If all three fail, it logs, shows a message through IAudioMessageBox
 * and plays nothing. The stream given to Play is disposed on Stop and Dispose. thislock serialises
 * Play, Pause, Unpause and Stop, and AudioEnded comes from each output's PlaybackStopped event.
 */
using System;
using System.IO;
using NAudio.CoreAudioApi;
using NAudio.Wave;
using Serilog;
using Cydevex.JukeDoX;

namespace Cydevex.Audio
{
    public class VoicePlayer : IDisposable
    {
        public VoicePlayer(IAudioMessageBox messageBox)
        {
            _messageBox = messageBox;
        }

        public event EventHandler? AudioEnded;

        readonly IAudioMessageBox _messageBox;
        Boolean disposedValue;
        IWavePlayer? player;
        WaveStream? wave;
        MediaFoundationResampler? resampler;
        readonly Object thislock = new Object();

        /// <summary>
        /// No player exists before the first Play, after Stop, or when every output failed, and all
        /// three cases read as Stopped.
        /// </summary>
        public PlaybackState State
        {
            get
            {
                if (player is null)
                    return PlaybackState.Stopped;

                return player.PlaybackState;
            }
        }

        public void Play(WaveStream ws)
        {
            Stop();

            lock (thislock)
            {
                // The stream is stored before any output is tried, so even after a total failure
                // it is released on the next Stop or Dispose.
                this.wave = ws;
                var source = CreateSource(ws);
                this.player = InitPlayer(source);

                if (this.player is null)
                    return;

                this.player.Play();
            }
        }
        public void Pause()
        {
            lock (thislock)
            {
                // Pause acts only while playing and Unpause only while paused, so in other states
                // both calls do nothing.
                if (this.player is not null && this.player.PlaybackState == PlaybackState.Playing)
                {
                    this.player.Pause();
                }
            }
        }
        public void Unpause()
        {
            lock (thislock)
            {
                if (this.player is not null && this.player.PlaybackState == PlaybackState.Paused)
                {
                    this.player.Play();
                }
            }
        }
        public void Stop()
        {
            lock (thislock)
            {
                if (this.player is not null)
                {
                    // Unsubscribing before stopping keeps an explicit Stop, including the one at
                    // the start of Play, from raising AudioEnded.
                    this.player.PlaybackStopped -= player_PlaybackStopped;
                    this.player.Stop();
                    this.player.Dispose();
                    this.player = null;
                }
                if (this.wave is not null)
                {
                    this.wave.Dispose();
                    this.wave = null;
                }
                this.resampler?.Dispose();
                this.resampler = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); //ファイナライザー起動の省略
        }

        protected virtual void Dispose(Boolean disposing)
        {
            // Releases the same objects as Stop, but without taking thislock or unsubscribing from
            // PlaybackStopped. The finalizer path only sets the flag.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (this.player is not null)
                    {
                        this.player.Stop();
                        this.player.Dispose();
                        this.player = null;
                    }
                    if (this.wave is not null)
                    {
                        this.wave.Dispose();
                        this.wave = null;
                    }
                    this.resampler?.Dispose();
                    this.resampler = null;
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Each output is created, subscribed and initialised in turn. An exception is logged and
        /// the next output is tried. A null return means none worked, and Play then leaves playback
        /// stopped.
        /// </summary>
        IWavePlayer InitPlayer(IWaveProvider source)
        {
            try
            {
                var player = CreateWasapi();
                player.Init(source);
                return player;
            }
            catch (Exception ex)
            {
                Log.Logger.Here().Error(ex, "Wasapi オーディオデバイス初期化エラー");
            }
            try
            {
                var player = CreateDSound();
                player.Init(source);
                return player;
            }
            catch (Exception ex)
            {
                Log.Logger.Here().Error(ex, "DSound オーディオデバイス初期化エラー");
            }
            try
            {
                var player = CreateWave();
                player.Init(source);
                return player;
            }
            catch (Exception ex)
            {
                Log.Logger.Here().Error(ex, "Wave Out オーディオデバイス初期化エラー");
            }
            //最終的に失敗したとき
            Log.Logger.Here().Error("音声デバイス初期化失敗");
            _messageBox.Show(
                "音声デバイス初期化エラー",
                "対応するすべての方式で音声再生を開始することができませんでした。\r\n音声が出力できる状態か確認してください。");
            return default;
        }
        IWavePlayer CreatePlayer()
        {
            return CreateWasapi();
        }

        IWavePlayer CreateDSound()
        {
            var player = new DirectSoundOut();
            player.PlaybackStopped += player_PlaybackStopped;
            return player;
        }
        IWavePlayer CreateWasapi()
        {
            // Shared mode, without event-driven buffering, at 200 ms latency.
            var player = new WasapiOut(AudioClientShareMode.Shared, false, 200);
            player.PlaybackStopped += player_PlaybackStopped;
            return player;
        }
        IWavePlayer CreateWave()
        {
            var player = new WaveOut();
            player.PlaybackStopped += player_PlaybackStopped;
            return player;
        }

        void player_PlaybackStopped(Object? sender, StoppedEventArgs e)
        {
            // The device's StoppedEventArgs, including any exception it carries, is not passed on,
            // and subscribers receive EventArgs.Empty.
            AudioEnded?.Invoke(this, EventArgs.Empty);
        }

        IWaveProvider CreateSource(WaveStream ws)
        {
            // Rewinding lets the same stream be played again from the start.
            ws.Seek(0, SeekOrigin.Begin);
            var fmt = new WaveFormat();
            // The resampler is kept in a field so that Stop and Dispose can release it.
            var buffer = this.resampler = new MediaFoundationResampler(ws, fmt);
            var volume = new VolumeWaveProvider16(buffer)
            {
                Volume = 0.9f
            };
            return volume; //ボリューム調整
        }

        #region デストラクタ

        ~VoicePlayer()
        {
            Dispose(false);
        }

        #endregion
    }
    #region Message Service

    /// <summary>
    /// Used only to tell the user that no audio output could be initialised.
    /// </summary>
    public interface IAudioMessageBox
    {
        void Show(String caption, String message);
    }
    #endregion
}
