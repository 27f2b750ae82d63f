/*
 * Shared shape of the per-codec encoders that VoiceEncoder picks by codec.
 */
using System;
using NAudio.Wave;

namespace Cydevex.Audio
{
    internal interface IEncoder
    {
        BitRate[] SupportedBitRates { get; }

        void Save(IWaveProvider wave, String path, EncodeSetting setting);
    }
}
