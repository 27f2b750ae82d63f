/*
 * Adds Serilog helpers that attach either the calling location or the current call stack to a
 * logger as properties, so each log event records where it came from. Here relies on caller
 * attributes that the compiler fills in, so callers must leave its optional arguments unset.
 */
using Serilog;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Cydevex.JukeDoX {
    static class LoggerExtensions {
        /// <summary>
        /// どこを実行したのかログに記録します
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="memberName"></param>
        /// <param name="sourceFilePath"></param>
        /// <param name="sourceLineNumber"></param>
        /// <returns></returns>
        public static ILogger Here(
                this ILogger logger,
                [CallerMemberName] string memberName = "",
                [CallerFilePath] string sourceFilePath = "",
                [CallerLineNumber] int sourceLineNumber = 0) {
            // ForContext returns a new logger each time, so the logger passed in stays unchanged.
            return logger.ForContext("MemberName", memberName)
                .ForContext("FilePath", sourceFilePath)
                .ForContext("LineNumber", sourceLineNumber);
        }

        /// <summary>
        /// コールスタック全体をログに記録します
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        public static ILogger WithStack(this ILogger logger) {
            // Skipping one frame leaves WithStack itself out, and true asks for file and line
            // information where symbols are available.
            var trace = new StackTrace(1, true);
            return logger.ForContext("StackTrace", trace.GetFrames());
        }
    }
}
