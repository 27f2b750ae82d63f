/*
 * Serilog helpers that attach either the caller's member, file and line or the current call stack
 * as properties, returning a new contextual logger instead of changing the one passed in.
 */
using Serilog;
using System.Runtime.CompilerServices;

namespace Cydevex.JukeDoX {
    internal static class LoggerExtensions {

        public static ILogger Here(this ILogger logger, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {
            return logger
                .ForContext("MemberName", memberName)
                .ForContext("FilePath", sourceFilePath)
                .ForContext("LineNumber", sourceLineNumber);
        }

        public static ILogger WithStack(this ILogger logger) {
            // Skipping one frame drops WithStack itself, so the first frame logged is its caller.
            var stackTrace = new System.Diagnostics.StackTrace(1, true);
            return logger.ForContext("StackTrace", stackTrace.GetFrames());
        }

    }
}
