/*
 * Extension methods that return Serilog loggers enriched with the caller's member, file and line
 * number, or with the caller's stack frames.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Serilog;

namespace Cydevex.JukeDoX
{
  static class LoggerExtensions
  {
    public static ILogger Here(
      this ILogger logger,
      [CallerMemberName] string memberName = "",
      [CallerFilePath]   string sourceFilePath = "",
      [CallerLineNumber] int sourceLineNumber = 0)
    {
      return logger
        .ForContext("MemberName", memberName)
        .ForContext("FilePath", sourceFilePath)
        .ForContext("LineNumber", sourceLineNumber);
    }

    public static ILogger WithStack(this ILogger logger)
    {
      // Skipping one frame starts the trace at WithStack's caller; true asks for file and line
      // info where it is available.
      StackTrace st = new StackTrace(1, true);
      return logger.ForContext("StackTrace", st.GetFrames());
    }
  }
}
