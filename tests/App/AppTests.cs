using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Cydevex.Activation;
using Cydevex.Audio;
using Cydevex.JukeDoX;
using Cydevex.JukeDoX.Activation;
using Cydevex.Voices;
using Xunit;

namespace Cydevex.Tests.App
{
    /// <summary>
    /// The program as a user starts it: `mono JukeDoX.exe` from JukeDoX's build output, each start
    /// with a home of its own (settings, log, trial record, Mono registry, session lock).
    /// </summary>
    [Collection("JukeDoX program")]
    public class StartTests : IDisposable
    {
#if DEBUG
        const string Config = "Debug";
#else
        const string Config = "Release";
#endif
        static readonly ResourceManager Res = new ResourceManager("Cydevex.JukeDoX.Properties.Resources", typeof(SettingManager).Assembly);

        [Fact]
        public void FirstStartShowsSplashThenMainWindowAndWritesTrialRecordAndLog()
        {
            var home = NewHome();
            using (var p = new Run(ExeDir(), home))
            {
                p.WaitFor("Main window shown: JukeDoX 3.0.0");
                Assert.True(X.Close("JukeDoX 3.0.0"));
                Assert.Equal(0, p.WaitExit());
                var outText = p.Output;
                var splash = outText.IndexOf("Splash shown.");
                Assert.True(splash >= 0 && splash < outText.IndexOf("Main window shown"));
                Assert.Contains(Res.GetString("EvaluationPostfix").Replace("{0}", "30"), outText);
            }
            var user = Path.Combine(home, ".local", "share", "Cydevex", "JukeDoX");
            Assert.True(File.Exists(Path.Combine(user, "activation.dat")));
            Assert.Contains("Main window shown", string.Concat(Directory.GetFiles(Path.Combine(user, "JDX3BizLog")).Select(ReadShared)));
            // Closing saved the settings.
            Assert.True(File.Exists(Path.Combine(user, "Settings.xml")));
        }

        [Fact]
        public void SecondStartWakesTheFirstAndEnds()
        {
            var home = NewHome();
            using (var first = new Run(ExeDir(), home))
            {
                first.WaitFor("Main window shown");
                using (var second = new Run(ExeDir(), home))
                {
                    Assert.Equal(0, second.WaitExit());
                    Assert.Contains("Already running.", second.Output);
                    Assert.Contains("Woke up the running window JukeDoX 3.0.0", second.Output);
                    Assert.DoesNotContain("Splash shown.", second.Output);
                }
                Assert.False(first.HasExited);
                Assert.True(X.Close("JukeDoX 3.0.0"));
                Assert.Equal(0, first.WaitExit());
            }
        }

        [Fact]
        public void MissingEngineFileShowsVoiceEngineNotAvailableAndEnds()
        {
            var dir = Path.Combine(NewHome(), "program");
            Process.Start("cp", $"-r \"{ExeDir()}\" \"{dir}\"").WaitForExit();
            File.Delete(Path.Combine(dir, "HitVoice", "V4", "hitvoice.so"));
            using (var p = new Run(dir, Path.GetDirectoryName(dir)))
            {
                var caption = Res.GetString("VoiceEngineNotAvailableCaption");
                for (int i = 0; i < 300 && !X.Close(caption); i++)
                    Thread.Sleep(100);
                Assert.Equal(0, p.WaitExit());
                Assert.DoesNotContain("Splash shown.", p.Output);
            }
        }

        static string ExeDir([CallerFilePath] string here = "") =>
            Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "JukeDoX", "bin", Config, "net48"));

        readonly List<string> homes = new List<string>();

        string NewHome()
        {
            var h = Path.Combine(Path.GetTempPath(), "jdx-app-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(h);
            homes.Add(h);
            return h;
        }

        public void Dispose()
        {
            foreach (var h in homes)
                Directory.Delete(h, true);
        }

        static string ReadShared(string path)
        {
            using (var r = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return r.ReadToEnd();
        }

        /// <summary>One start of the program, its output gathered.</summary>
        sealed class Run : IDisposable
        {
            readonly Process p;
            readonly StringBuilder output = new StringBuilder();

            public Run(string dir, string home)
            {
                var psi = new ProcessStartInfo("mono", "JukeDoX.exe") { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
                psi.EnvironmentVariables["LANG"] = "C.UTF-8";
                psi.EnvironmentVariables["HOME"] = home;
                psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(home, ".mono", "registry");
                psi.EnvironmentVariables["XDG_RUNTIME_DIR"] = home;
                psi.EnvironmentVariables.Remove("XDG_DATA_HOME");
                psi.EnvironmentVariables.Remove("XDG_CONFIG_HOME");
                p = Process.Start(psi);
                p.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                p.BeginOutputReadLine();
            }

            public string Output { get { lock (output) return output.ToString(); } }

            public bool HasExited => p.HasExited;

            public void WaitFor(string text)
            {
                for (int i = 0; i < 600 && !Output.Contains(text); i++)
                {
                    Assert.False(p.HasExited, "the program ended early:\n" + Output);
                    Thread.Sleep(100);
                }
                Assert.Contains(text, Output);
            }

            public int WaitExit()
            {
                Assert.True(p.WaitForExit(60000), "the program did not end:\n" + Output);
                p.WaitForExit();
                return p.ExitCode;
            }

            public void Dispose()
            {
                if (!p.HasExited)
                    p.Kill();
                p.Dispose();
            }
        }

        /// <summary>Closes a top-level window by title, as a user's click on its close box does (WM_DELETE_WINDOW).</summary>
        static class X
        {
            const string Lib = "libX11.so.6";
            [DllImport(Lib)] static extern IntPtr XOpenDisplay(IntPtr name);
            [DllImport(Lib)] static extern int XCloseDisplay(IntPtr d);
            [DllImport(Lib)] static extern IntPtr XDefaultRootWindow(IntPtr d);
            [DllImport(Lib)] static extern int XQueryTree(IntPtr d, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr children, out int n);
            [DllImport(Lib)] static extern int XFetchName(IntPtr d, IntPtr w, out IntPtr name);
            [DllImport(Lib)] static extern int XFree(IntPtr p);
            [DllImport(Lib)] static extern IntPtr XInternAtom(IntPtr d, string name, bool onlyIfExists);
            [DllImport(Lib)] static extern int XSendEvent(IntPtr d, IntPtr w, bool propagate, IntPtr mask, IntPtr[] ev);

            public static bool Close(string titleStart)
            {
                var d = XOpenDisplay(IntPtr.Zero);
                Assert.NotEqual(IntPtr.Zero, d);
                try
                {
                    XQueryTree(d, XDefaultRootWindow(d), out _, out _, out var list, out var n);
                    var windows = Enumerable.Range(0, n).Select(i => Marshal.ReadIntPtr(list, i * IntPtr.Size)).ToList();
                    XFree(list);
                    foreach (var w in windows)
                    {
                        if (XFetchName(d, w, out var name) == 0 || name == IntPtr.Zero)
                            continue;
                        var bytes = new List<byte>();
                        for (int i = 0; Marshal.ReadByte(name, i) != 0; i++)
                            bytes.Add(Marshal.ReadByte(name, i));
                        XFree(name);
                        if (!Encoding.UTF8.GetString(bytes.ToArray()).StartsWith(titleStart))
                            continue;
                        // XClientMessageEvent in an XEvent: type, serial, send_event, display, window, message_type, format, data.
                        var ev = new IntPtr[24];
                        ev[0] = (IntPtr)33;
                        ev[4] = w;
                        ev[5] = XInternAtom(d, "WM_PROTOCOLS", false);
                        ev[6] = (IntPtr)32;
                        ev[7] = XInternAtom(d, "WM_DELETE_WINDOW", false);
                        XSendEvent(d, w, false, IntPtr.Zero, ev);
                        return true;
                    }
                    return false;
                }
                finally
                {
                    XCloseDisplay(d);
                }
            }
        }
    }

    /// <summary>
    /// The licence check and the settings as the program's start builds them, in this process
    /// (home: test.runsettings).
    /// </summary>
    [Collection("JukeDoX program")]
    public class StartCheckTests
    {
        static readonly ResourceManager Msg = new ResourceManager("Cydevex.JukeDoX.MessageResource", typeof(SettingManager).Assembly);

        /// <summary>The program's config, its online URL at the test's licence-server stand-in.</summary>
        class UrlConfig : IActivationConfig
        {
            readonly IActivationConfig c;
            public UrlConfig(IActivationConfig c, Uri url) { this.c = c; OnlineActivationURL = url; }
            public Uri OnlineActivationURL { get; }
            public string ActivationFilePath => c.ActivationFilePath;
            public TimeSpan ActivationLimit => c.ActivationLimit;
            public string ActivationRegistryKey => c.ActivationRegistryKey;
            public string ActivationRegistryName => c.ActivationRegistryName;
            public string EncodeKey => c.EncodeKey;
            public string OnlineActivationSubject => c.OnlineActivationSubject;
            public string Productinfo => c.Productinfo;
            public TimeSpan CodeLimit => c.CodeLimit;
        }

        static IActivationConfig WriteTrialRecord(TimeSpan age)
        {
            var conf = new SettingManager().ActivateConfig;
            var manager = new ActivationManager(conf);
            manager.DeleteActivationData();
            var record = ActivationData.GetInitializeData();
            record.Date = DateTime.Now - age;
            manager.SaveActivationData(record);
            return conf;
        }

        /// <summary>
        /// Runs the check, answering the registration dialog once with act; a dialog still open
        /// after that, or a failing act, is closed and fails the test.
        /// </summary>
        static bool Check(JukeDoXActivator activator, Action<Func<string, Control>> act)
        {
            ExceptionDispatchInfo failure = null;
            var acted = false;
            var timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Controls.Find("textBoxCode", true).Length > 0);
                if (form == null)
                    return;
                try
                {
                    if (acted)
                        throw new InvalidOperationException("the registration dialog stayed open");
                    acted = true;
                    act(n => form.Controls.Find(n, true)[0]);
                }
                catch (Exception x)
                {
                    failure = failure ?? ExceptionDispatchInfo.Capture(x);
                    form.Close();
                }
            };
            timer.Start();
            try
            {
                var ok = activator.StarttimeCheck();
                failure?.Throw();
                return ok;
            }
            finally
            {
                timer.Dispose();
            }
        }

        [Fact]
        public void AfterTheTrialRegistrationShowsEachRefusalAndCancelEnds()
        {
            var conf = WriteTrialRecord(TimeSpan.FromDays(31));
            var server = StartServer(out var url);
            var seen = new List<string>();
            try
            {
                var ok = Check(new JukeDoXActivator(new UrlConfig(conf, url)), c =>
                {
                    seen.Add(c("labelReason").Text);
                    c("textBoxCode").Text = "12345";
                    ((Button)c("buttonOffline")).PerformClick();
                    seen.Add(c("labelResult").Text);
                    foreach (var f in new[] { "Name", "Address", "Tel", "Shop" })
                        c("textBox" + f).Text = "山田";
                    c("textBoxMail").Text = c("textBoxMailCheck").Text = "taro@example.com";
                    ((Button)c("buttonOnline")).PerformClick();
                    seen.Add(c("labelResult").Text);
                    ((Button)c("buttonCancel")).PerformClick();
                });
                Assert.False(ok);
            }
            finally
            {
                server.Kill();
                server.WaitForExit();
            }
            Assert.Equal(3, seen.Count);
            Assert.EndsWith(Msg.GetString("UserRegNeedReg"), seen[0]);
            Assert.Equal(Msg.GetString("UserRegOfflineLengthError"), seen[1]);
            Assert.Equal(Msg.GetString("UserRegOfflineError"), seen[2]);
            Assert.Matches("\"POST / HTTP/1.1\" 403", server.StandardError.ReadToEnd());
            // Nothing was saved: the next start asks again.
            Assert.Equal(ActivationState.Initialized, new ActivationManager(conf).GetInfo().State);
            Assert.True(new ActivationManager(conf).GetInfo().Remain < TimeSpan.Zero);
        }

        [Fact]
        public void TrialRunsOnItsDaysAndARecordDatedAheadCountsAsOver()
        {
            var dialogs = 0;
            Action<Func<string, Control>> cancel = c => { dialogs++; ((Button)c("buttonCancel")).PerformClick(); };

            var running = new JukeDoXActivator(WriteTrialRecord(TimeSpan.FromDays(10)));
            Assert.True(Check(running, cancel));
            Assert.Equal(0, dialogs);
            Assert.True(running.IsTrial);
            Assert.Equal(20, running.RemainDays);

            var ahead = new JukeDoXActivator(WriteTrialRecord(TimeSpan.FromDays(-3)));
            Assert.False(Check(ahead, cancel));
            Assert.Equal(1, dialogs);
        }

        [Fact]
        public void SettingsSavedAreThereAtTheNextStart()
        {
            File.Delete(SettingManager.SettingPath);
            var first = new SettingManager();
            Assert.Equal(1f, first.ViewSetting.ZoomRatio);

            first.ViewSetting.ZoomRatio = 2f;
            first.ViewSetting.TextFont = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold);
            first.VoiceSetting.DefaultEngine = VoiceEngine.MS;
            first.VoiceSetting.HitachiSpeed = 7;
            first.VoiceSetting.HitachiFast = 1.5;
            first.EncoderSetting.Codec = Codec.MP3;
            first.RecordSetting.RecordPerChapter = true;
            first.RecordSetting.ChapterSilence = 2.5;
            first.ReaderSetting.DocxHeaddingDepth = 2;
            first.SaveAll();

            var next = new SettingManager();
            Assert.Equal(2f, next.ViewSetting.ZoomRatio);
            Assert.Equal(14f, next.ViewSetting.TextFont.Size);
            Assert.True(next.ViewSetting.TextFont.Bold);
            Assert.Equal(VoiceEngine.MS, next.VoiceSetting.DefaultEngine);
            Assert.Equal(7, next.VoiceSetting.HitachiSpeed);
            Assert.Equal(1.5, next.VoiceSetting.HitachiFast);
            Assert.Equal(Codec.MP3, next.EncoderSetting.Codec);
            Assert.True(next.RecordSetting.RecordPerChapter);
            Assert.Equal(2.5, next.RecordSetting.ChapterSilence);
            Assert.Equal(2, next.ReaderSetting.DocxHeaddingDepth);
        }

        [Fact]
        public void ABadValueKeepsItsDefaultAndAnUnreadableFileAllDefaults()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingManager.SettingPath));
            File.WriteAllText(SettingManager.SettingPath,
                "<Settings><VoiceSetting><HitachiSpeed>fast</HitachiSpeed><HitachiPitch>8</HitachiPitch>" +
                "<HitachiV4DllPath>/nowhere/hitvoice.so</HitachiV4DllPath></VoiceSetting></Settings>");
            var s = new SettingManager();
            Assert.Equal(new VoiceSetting().HitachiSpeed, s.VoiceSetting.HitachiSpeed);
            Assert.Equal(8, s.VoiceSetting.HitachiPitch);
            // The engine lies in the program's folder, whatever the file says.
            Assert.Equal(new VoiceSetting().HitachiV4DllPath, s.VoiceSetting.HitachiV4DllPath);

            File.WriteAllText(SettingManager.SettingPath, "<Settings><VoiceSetting>");
            Assert.Equal(new VoiceSetting().HitachiPitch, new SettingManager().VoiceSetting.HitachiPitch);
            File.Delete(SettingManager.SettingPath);
        }

        /// <summary>Starts stubs/licence-server on a free port of 127.0.0.1 and waits until it listens.</summary>
        static Process StartServer(out Uri url, [CallerFilePath] string here = "")
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var script = Path.Combine(Path.GetDirectoryName(here), "..", "..", "stubs", "licence-server", "licence_server.py");
            var server = Process.Start(new ProcessStartInfo("python3", $"\"{Path.GetFullPath(script)}\" {port}") { UseShellExecute = false, RedirectStandardError = true });
            url = new Uri($"http://127.0.0.1:{port}/");
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) return server; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            server.Kill();
            throw new InvalidOperationException("licence-server stand-in did not start");
        }
    }
}
