/*
 * Result codes for the activation attempts: offline failures are -1 to -6, online failures -11 to
 * -14, and zero means success. Also holds the activation state values and the line-ending choices.
 */
using Cydevex.Activation.Online;
using Cydevex.Activation.Offline;

namespace Cydevex.Activation
{
    public enum ActivationResultCode
    {
        OK = 0,
        OFF_LengthError = -1,
        OFF_IdIsNotNumeric = -2,
        OFF_SerialInvalid = -3,
        OFF_IdInvalid = -4,
        OFF_CheckDigit = -5,
        OFF_Date = -6,
        ON_EmptyEntry = -11,
        ON_MailInvalid = -12,
        ON_MailNotSame = -13,
        ON_ConnectionError = -14,
        UnknownError = -99,
        Canceled = -100
    }

    public enum ActivationState
    {
        Activated = 0,
        Initialized = -1,
        NoData = -2
    }
}

namespace Cydevex.Shared
{
    internal enum NewLine
    {
        System = 0,
        Cr = 1,
        Lf = 2,
        Crlf = 3
    }
}
