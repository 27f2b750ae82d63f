/*
 * Serilog helpers that each return a child logger with extra properties: Here adds the calling
 * member name, source file path and line number, which the caller-info attributes fill in, and
 * WithStack adds the current stack frames.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Serilog;

namespace Cydevex.JukeDoX
{
    internal static class LoggerExtensions
    {
        public static ILogger Here(this ILogger logger,
                                   [CallerMemberName] string memberName = "",
                                   [CallerFilePath] string sourceFilePath = "",
                                   [CallerLineNumber] int sourceLineNumber = 0)
        {
            return logger.ForContext("MemberName", memberName)
                         .ForContext("FilePath", sourceFilePath)
                         .ForContext("LineNumber", sourceLineNumber);
        }


        public static ILogger WithStack(this ILogger logger)
        {
            // Skipping one frame leaves WithStack itself out, so the first frame is its caller;
            // true asks for file and line details where they are available.
            var st = new StackTrace(1, true);
            return logger.ForContext("StackTrace", st.GetFrames());
        }
    }
}
