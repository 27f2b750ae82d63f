/*
 * Pairs an ActivationResultCode with the activation record it concerns; both are set once in the
 * constructor and cannot change afterwards.
 */
namespace Cydevex.Activation
{
    public class ActivationResult
    {
        public ActivationResult(ActivationResultCode _code, ActivationData _data)
        {
            Code = _code;
            Data = _data;
        }

        public ActivationResultCode Code { get; }
        public ActivationData Data { get; }
    }
}
