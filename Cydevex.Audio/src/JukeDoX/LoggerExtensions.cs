/*
 * Attaches caller details to Serilog log events. Here adds the compiler-supplied member name, file
 * path and line number as properties.
 */
using Serilog;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Cydevex.JukeDoX
{
    internal static class LoggerExtensions
        {
        public static ILogger Here(this ILogger logger,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
            => logger
                .ForContext("MemberName", memberName)
                .ForContext("FilePath", sourceFilePath)
                .ForContext("LineNumber", sourceLineNumber)
                ;
        /// <summary>
        /// Skips its own frame and captures file information, so the frames start at the caller.
        /// </summary>
        public static ILogger WithStack(this ILogger logger)
        {
            var trace = new StackTrace(1, true);
            return logger.ForContext("StackTrace", trace.GetFrames());
        }
    }
}
