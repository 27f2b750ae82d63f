/*
 * Immutable result of ActivationManager.GetInfo: the state, the time left before the activation
 * limit runs out, and the record it was judged from, which is null in the NoData state.
 */
using System;

namespace Cydevex.Activation {
    /// <summary>
    /// アクティベーションの状態の情報
    /// </summary>
    public class ActivationInfo {
        internal ActivationInfo(ActivationState state, TimeSpan remain, ActivationData data) {
            State = state;
            Remain = remain;
            Data = data;
        }

        /// <summary>
        /// 利用できるまでの残り時間
        /// </summary>
        public TimeSpan Remain { get; }

        /// <summary>
        /// 現在のアクティベーションの状態
        /// </summary>
        public ActivationState State { get; }

        public ActivationData Data { get; }
    }
}
