/*
 * Settings that activation storage, online and offline code validation read: file and registry
 * locations, encryption key, request target, and time limits.
 */
using System;

namespace Cydevex.Activation
{
    public interface IActivationConfig
    {
        string ActivationFilePath { get; }
        TimeSpan ActivationLimit { get; }
        string ActivationRegistryKey { get; }
        string ActivationRegistryName { get; }
        string EncodeKey { get; }
        string OnlineActivationSubject { get; }
        Uri OnlineActivationURL { get; }
        string Productinfo { get; }
        TimeSpan CodeLimit { get; }
    }
}
