/*
 * Carries the format and encoding choices that VoiceEncoder reads. Only Codec and Bitrate raise
 * PropertyChanged, and only when the value changes. The other properties are plain auto-properties
 * with no notification.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Cydevex.Audio
{
    public class EncodeSetting : INotifyPropertyChanged
    {
        public EncodeSetting()
        {
            AACEncodingEnabled = false;
            MP3EncodingEnabled = true;
            WaveEncodingEnabled = true;
            WMAEncodingEnabled = true;

            // The backing fields are set directly so construction raises no event, and the
            // defaults are WAV at 128 kbps.
            _Codec = Codec.WAV;
            _Bitrate = BitRate.BR128;
        }

        /// <summary>
        /// Sample rate, channel count and bit depth take effect only when a VoiceEncoder is
        /// constructed from this setting.
        /// </summary>
        public Int32 SamplingRate { get; set; } = 44100;
        public Int32 ChannelCount { get; set; } = 2;
        public Int32 BitDepth { get; set; } = 16;

        public Boolean AACEncodingEnabled { get; set; }

        BitRate _Bitrate;
        public BitRate Bitrate
        {
            get
            {
                return _Bitrate;
            }
            set
            {
                if (value == _Bitrate)
                    return;

                _Bitrate = value;
                RaisePropertyChanged();
            }
        }

        Codec _Codec;
        public Codec Codec
        {
            get
            {
                return _Codec;
            }
            set
            {
                if (value == _Codec)
                    return;

                _Codec = value;
                RaisePropertyChanged();
            }
        }

        public Boolean MP3EncodingEnabled { get; set; }

        public Boolean WaveEncodingEnabled { get; set; }

        public Boolean WMAEncodingEnabled { get; set; }


        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in Codec or Bitrate from the calling setter.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] String name = "")
        {
            if (PropertyChanged is null)
                return;

            var e = new PropertyChangedEventArgs(name);
            PropertyChanged(this, e);
        }
    }
}
