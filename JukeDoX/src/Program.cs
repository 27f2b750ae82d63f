/*
 * Starts the application: configures Serilog, logs exceptions from UI-thread handlers, defers to
 * an already running instance, then initializes and runs the JukeDoXApplicationContext message
 * loop. Exceptions escaping startup or the loop are logged as fatal, reported through Trace.Assert
 * and rethrown. The finally block flushes the log after both returns and exceptions.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Cydevex.Activation;
using Cydevex.JukeDoX.Util;

namespace Cydevex.JukeDoX
{
  using Serilog;
  using Serilog.Formatting.Compact;

  static class Program
  {
    [STAThread]
    static void Main()
    {
      try
      {
        // Runs first so that every later step, including the failure paths, can write to the log.
        InitializeLogger();
        var log = Log.Logger.Here();
        log.Information("Starting JukeDox3Biz Ver {0}.", AppInfo.GetAppVer());

        // Both calls must come before any window is created, since
        // SetCompatibleTextRenderingDefault throws once a control exists.
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        // Mono (never user-interactive) ends the program on an error in a window's handler; Windows' default dialog lets the user go on.
        Application.ThreadException += (s, e) =>
        {
          log.Here().Error(e.Exception, "未ハンドルのエラー");
          using (var dialog = new ThreadExceptionDialog(e.Exception))
            if (dialog.ShowDialog() == DialogResult.Abort)
              Application.Exit();
        };

        using (var singleApp = new SingleApp())
        {
          try
          {
            // If CheckAppInstance reports another instance, that instance is woken and this
            // process returns without opening a window.
            if (singleApp.CheckAppInstance())
            {
              log.Here().Information("Already running.");
              singleApp.WakeupWindow();
              return;
            }

            if (IsCrackedVersion() == true)
            {
              log.Here().Fatal("インストールファイルが破損しています。");
              throw new Exception("インストールファイルが破損しています。");
            }

            using (JukeDoXApplicationContext ctx = new JukeDoXApplicationContext())
            {
              // A false Init ends startup without running the loop, and the using block still
              // disposes the context.
              if (!ctx.Init())
                return;

              Application.Run(ctx);
            }
          }
          catch (Exception x)
          {
            log.Here().Fatal(x, "未ハンドルのエラー");
            Trace.Assert(false, "エラーが発生しました。", x.ToString());
            // Rethrowing keeps the failure fatal, while the outer finally still flushes the log.
            throw;
          }
        }
      }
      finally
      {
        Log.CloseAndFlush();
      }
    }

    private static void InitializeLogger()
    {
      // The file sink rolls daily, keeps at most 31 files and stops writing to a file once it
      // reaches 1 GiB (1024*1024*1024 bytes).
      string logPath = Path.Combine(Folders.GetUserLocalJukeDoXFolder(), "JDX3BizLog", "log.txt");
      Log.Logger = new LoggerConfiguration()
          .MinimumLevel.Information()
          .Enrich.WithThreadId()
          .WriteTo.Console(outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
          .WriteTo.File(new CompactJsonFormatter(), logPath,
            fileSizeLimitBytes: 1024 * 1024 * 1024,
            rollingInterval: RollingInterval.Day,
            retainedFileCountLimit: 31)
          .CreateLogger();
      Log.Logger.Here().Information("Logging started.");
    }

    static bool IsCrackedVersion()
    {
      if (CompilerOptions.IsEvaluation())
        return false;

      try
      {
#pragma warning disable 219
        string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        string fileName = "JukeDoX3.dat";
        string targetPath = Path.Combine(path, fileName);
        return false;
      }
      catch (Exception e)
      {
        Log.Logger.Here().Fatal(e, "");
        return false;
      }
    }
  }
}
