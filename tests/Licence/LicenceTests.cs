/*
 * Checks the activation library from three sides: the system fields stored in an activation
 * record, the date window the offline activator accepts for a code, and the online activator's
 * form checks and its handling of a server that refuses the request. For the online case,
 * StartServer launches the Python script under stubs/licence-server on a free loopback port and
 * waits until it accepts connections. ServerConfig then points the activator at that port. After
 * the process is killed, the test reads its redirected stderr to confirm that the request arrived
 * and was answered 403.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Cydevex.Activation;
using Cydevex.Activation.Online;
using Cydevex.Tests.Activation;
using Xunit;

namespace Cydevex.Tests.Licence
{
    public class SystemDataTests
    {
        [Fact]
        public void InitializeDataAndCreateGiveTheSameSystemFieldsAgain()
        {
            // The system fields are read once before Create and again after it, so the asserts
            // below compare three separate reads, not one record with itself.
            var init = ActivationData.GetInitializeData();
            // A code dated ahead: the record it makes would not pass CheckInvalidCode.
            var code = FtActivationCode.Encode(DateTime.Today.AddDays(30));
            var created = ActivationData.Create(code);
            var again = ActivationData.GetInitializeData();

            // The first read is the initialize kind of record, and the record built from a code
            // keeps that code's text.
            Assert.True(init.IsInitializeData());
            Assert.Equal(code.ToString(), created.Code);
            // Both the code's record and the later fresh read must match the first read on user,
            // machine and system ID.
            foreach (var d in new[] { created, again })
            {
                Assert.Equal(init.UserName, d.UserName);
                Assert.Equal(init.MachineName, d.MachineName);
                Assert.Equal(init.SystemID, d.SystemID);
            }
        }

        [Fact]
        public void OnlyARecordWhoseUserMachineAndSystemAllDifferIsFlagged()
        {
            var manager = new ActivationManager(new TestActivationConfig());
            var here = ActivationData.GetInitializeData();
            // Builds a record that differs from this machine only in the three fields given; Date
            // and Code are fixed and are not varied by the asserts.
            ActivationData With(string user, string machine, string system) =>
                new ActivationData { Date = DateTime.Now, Code = string.Empty, UserName = user, MachineName = machine, SystemID = system };

            // By these five asserts, a record is flagged only when all three fields differ;
            // matching any single one of user, machine or system ID is enough to pass.
            Assert.False(manager.CheckInvalidSystemData(here));
            Assert.True(manager.CheckInvalidSystemData(With("other", "other", "other")));
            Assert.False(manager.CheckInvalidSystemData(With(here.UserName, "other", "other")));
            Assert.False(manager.CheckInvalidSystemData(With("other", here.MachineName, "other")));
            Assert.False(manager.CheckInvalidSystemData(With("other", "other", here.SystemID)));
        }
    }

    public class OfflineDateTests
    {
        [Fact]
        public void CodeDatedAheadOrOlderThanCodeLimitIsRefused()
        {
            var conf = new TestActivationConfig();
            var activator = new ActivationManager(conf).GetOfflineActivator();

            // Two dates just outside the accepted window: tomorrow, and one day past CodeLimit in
            // the past. With a 30-day limit, for instance, the second is today minus 31 days.
            foreach (var date in new[] { DateTime.Today.AddDays(1), DateTime.Today - conf.CodeLimit - TimeSpan.FromDays(1) })
            {
                var result = activator.Activation(FtActivationCode.Encode(date).ToString());
                // Each is refused with OFF_Date, and no activation record comes back.
                Assert.Equal(ActivationResultCode.OFF_Date, result.Code);
                Assert.Null(result.Data);
            }
        }
    }

    public class OnlineActivatorTests
    {
        /// <summary>The test's own config, its URL pointing at the licence-server stand-in.</summary>
        class ServerConfig : IActivationConfig
        {
            /// <summary>
            /// Every member except the URL is forwarded to this inner TestActivationConfig, so the
            /// online test differs from the others only in where the form is sent.
            /// </summary>
            readonly TestActivationConfig c = new TestActivationConfig();
            public ServerConfig(Uri url) { OnlineActivationURL = url; }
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

        // 会社・部署 are optional: left empty in the filled form.
        static OnlineData Form(string tel = "03-0000-0000", string mail = "taro@example.com", string mailCheck = "taro@example.com") =>
            new OnlineData { Name = "山田 太郎", Address = "東京都千代田区", Tel = tel, Mail = mail, MailCheck = mailCheck, Shop = "販売店", OrgName = "", DivisionName = "" };

        [Fact]
        public void EmptyFieldAndBadOrMismatchedMailAreRefusedBeforeSending()
        {
            // Nothing listens at the test config's URL: a form that got through would be a connection error.
            var activator = new ActivationManager(new TestActivationConfig()).GetOnlineActivator();

            // A telephone field holding one space is refused as ON_EmptyEntry, so whitespace alone
            // counts as empty.
            Assert.Equal(ActivationResultCode.ON_EmptyEntry, activator.Activate(Form(tel: " ")).Code);
            // Mail and its check agree here but have no @, so the format check fires, not the
            // comparison.
            Assert.Equal(ActivationResultCode.ON_MailInvalid, activator.Activate(Form(mail: "taro.example.com", mailCheck: "taro.example.com")).Code);
            // The mail is well formed but the check differs, which gives ON_MailNotSame.
            Assert.Equal(ActivationResultCode.ON_MailNotSame, activator.Activate(Form(mailCheck: "jiro@example.com")).Code);
        }

        [Fact]
        public void FilledFormRefusedByTheServerIsAConnectionError()
        {
            // StartServer fills url; the finally block ends the process even when an assert
            // throws, so the script does not outlive the test.
            var server = StartServer(out var url);
            try
            {
                var result = new ActivationManager(new ServerConfig(url)).GetOnlineActivator().Activate(Form());

                Assert.Equal(ActivationResultCode.ON_ConnectionError, result.Code);
                Assert.Null(result.Data);
            }
            finally
            {
                // Waiting for exit closes the process's stderr, so ReadToEnd below reaches the end
                // of the stream instead of blocking.
                server.Kill();
                server.WaitForExit();
            }
            // The form did reach the stand-in, which refused it.
            Assert.Matches("\"POST / HTTP/1.1\" 403", server.StandardError.ReadToEnd());
        }

        /// <summary>Starts stubs/licence-server on a free port of 127.0.0.1 and waits until it listens.</summary>
        static Process StartServer(out Uri url, [CallerFilePath] string here = "")
        {
            // Binding to port 0 lets the OS pick a free port; the listener is stopped at once so
            // the script can bind the same number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // CallerFilePath is this source file's path at compile time, so the script is found
            // from the source tree (two folders up, then stubs/licence-server), not from the build
            // output.
            var script = Path.Combine(Path.GetDirectoryName(here), "..", "..", "stubs", "licence-server", "licence_server.py");
            // The script path is quoted so spaces survive; the port is the only other argument.
            // Stderr is redirected so the test can read the server's request log.
            var server = Process.Start(new ProcessStartInfo("python3", $"\"{Path.GetFullPath(script)}\" {port}") {
                UseShellExecute = false, RedirectStandardError = true
            });
            url = new Uri($"http://127.0.0.1:{port}/");
            // Up to 100 connection attempts, 100 ms apart (about ten seconds); the first that
            // connects is closed at once by using, and the running process is returned.
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) return server; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            // If it never accepts a connection, the process is killed before the exception is
            // thrown.
            server.Kill();
            throw new InvalidOperationException("licence-server stand-in did not start");
        }
    }
}
