/*
 * Tests for Cydevex.Activation: FtActivationCode's ten-digit date code and its check digit, the
 * offline activator's result for each kind of malformed code, and ActivationManager's states,
 * stored cipher and copying between its two stores. TestActivationConfig gives each
 * ActivationManager its own file and registry key unless one is passed in, so records from one
 * test are not seen by another. The tests that save a record delete every record they wrote at
 * their end.
 */
using System;
using System.IO;
using System.Linq;
using Cydevex.Activation;
using Xunit;

namespace Cydevex.Tests.Activation
{
    /// <summary>A licence configuration whose file and registry key belong to one test only.</summary>
    class TestActivationConfig : IActivationConfig
    {
        /// <summary>
        /// By default the file sits in a new GUID-named temp folder and the key ends in a new GUID,
        /// so two configs share a store only when given the same path or key.
        /// </summary>
        public TestActivationConfig(string filePath = null, string registryKey = null)
        {
            ActivationFilePath = filePath ?? Path.Combine(Path.GetTempPath(), "jdx-test-" + Guid.NewGuid().ToString("N"), "act.dat");
            ActivationRegistryKey = registryKey ?? @"Software\JukeDoXTests\" + Guid.NewGuid().ToString("N");
        }

        public string ActivationFilePath { get; }
        /// <summary>
        /// The trial that InitializationRecordGivesRemainingTrial counts down: 30 days less a
        /// record three days old leaves about 27.
        /// </summary>
        public TimeSpan ActivationLimit => TimeSpan.FromDays(30);
        public string ActivationRegistryKey { get; }
        public string ActivationRegistryName => "Activation";
        public string EncodeKey => "test-key";
        public string OnlineActivationSubject => "test";
        public Uri OnlineActivationURL => new Uri("http://127.0.0.1:9/");
        public string Productinfo => "JukeDoX test";
        public TimeSpan CodeLimit => TimeSpan.FromDays(7);
    }

    public class FtActivationCodeTests
    {
        [Fact]
        public void DateEncodesToTenDigitsAndDecodesBack()
        {
            var date = new DateTime(2026, 3, 9);
            var code = FtActivationCode.Encode(date).ToString();

            Assert.Equal(10, code.Length);
            Assert.True(code.All(char.IsDigit));
            var decoded = FtActivationCode.Decode(code);
            Assert.Equal(date, decoded.GetDate());
            Assert.True(decoded.ConfirmCheckDigit());
        }

        [Fact]
        public void CheckDigitCatchesAChangedDigit()
        {
            var code = FtActivationCode.Encode(new DateTime(2025, 11, 30)).ToString().ToCharArray();
            // Each position from the second to the ninth character is changed in turn, one at a
            // time; the first and tenth characters are left as they are.
            for (int i = 1; i < 9; i++)
            {
                var changed = (char[])code.Clone();
                // Adds one modulo ten, so '4' becomes '5' and '9' becomes '0'; the code stays ten
                // digits long.
                changed[i] = (char)('0' + (changed[i] - '0' + 1) % 10);
                Assert.False(FtActivationCode.Decode(new string(changed)).ConfirmCheckDigit());
            }
        }
    }

    public class OfflineActivatorTests
    {
        [Fact]
        public void EachMalformedCodeGetsItsOwnResult()
        {
            var activator = new ActivationManager(new TestActivationConfig()).GetOfflineActivator();
            var good = FtActivationCode.Encode(DateTime.Today.AddDays(-1)).ToString();
            // Only the tenth character changes, by one modulo ten, so the code keeps its length
            // and stays numeric and only the check should fail.
            var badCheck = good.Substring(0, 9) + (char)('0' + (good[9] - '0' + 1) % 10);

            // Five characters fail on length; ten with letters pass the length check and fail as
            // not numeric, so each result code is reached on its own.
            Assert.Equal(ActivationResultCode.OFF_LengthError, activator.Activation("12345").Code);
            Assert.Equal(ActivationResultCode.OFF_IdIsNotNumeric, activator.Activation("12345abcde").Code);
            Assert.Equal(ActivationResultCode.OFF_CheckDigit, activator.Activation(badCheck).Code);
        }
    }

    public class ActivationManagerTests
    {
        /// <summary>
        /// An empty code makes an initialization record, as the trial test uses it; a generated
        /// code makes a full activation record.
        /// </summary>
        static ActivationData Record(DateTime date, string code) =>
            new ActivationData { Date = date, Code = code, UserName = "user", MachineName = "machine", SystemID = "system" };

        [Fact]
        public void NoDataGivesNoData()
        {
            var conf = new TestActivationConfig();
            var info = new ActivationManager(conf).GetInfo();
            Assert.Equal(ActivationState.NoData, info.State);
            Assert.Null(info.Data);
        }

        [Fact]
        public void InitializationRecordGivesRemainingTrial()
        {
            var conf = new TestActivationConfig();
            var manager = new ActivationManager(conf);
            manager.SaveActivationData(Record(DateTime.Now.AddDays(-3), string.Empty));

            var info = manager.GetInfo();

            Assert.Equal(ActivationState.Initialized, info.State);
            // The record keeps the day only, so up to one day more may be left.
            Assert.InRange(info.Remain, TimeSpan.FromDays(26), TimeSpan.FromDays(28));
            manager.DeleteActivationData();
        }

        [Fact]
        public void FullRecordGivesActivatedAndIsStoredEncrypted()
        {
            var conf = new TestActivationConfig();
            var manager = new ActivationManager(conf);
            var code = FtActivationCode.Encode(DateTime.Today.AddDays(-2)).ToString();
            manager.SaveActivationData(Record(DateTime.Now, code));

            var info = manager.GetInfo();

            Assert.Equal(ActivationState.Activated, info.State);
            Assert.Equal(code, info.Data.Code);
            // Cipher: the file holds no plain text, yet reads back whole.
            var stored = File.ReadAllText(conf.ActivationFilePath);
            Assert.DoesNotContain(code, stored);
            Assert.DoesNotContain("machine", stored);
            manager.DeleteActivationData();
        }

        [Fact]
        public void RecordInOnlyOnePlaceIsWrittenBackToTheOther()
        {
            var first = new TestActivationConfig();
            // This record ends up in both the file and the registry key of first, which the steps
            // below each read from alone.
            new ActivationManager(first).SaveActivationData(Record(DateTime.Now.AddDays(-1), string.Empty));

            // Same file, empty registry key: GetInfo copies the file's record into the registry.
            var fileOnly = new TestActivationConfig(first.ActivationFilePath);
            Assert.Equal(ActivationState.Initialized, new ActivationManager(fileOnly).GetInfo().State);
            // A new file with fileOnly's key: Initialized here shows that the record was written
            // into that registry key.
            var registryCheck = new TestActivationConfig(null, fileOnly.ActivationRegistryKey);
            Assert.Equal(ActivationState.Initialized, new ActivationManager(registryCheck).GetInfo().State);

            // Same registry key, no file: GetInfo writes the file.
            var registryOnly = new TestActivationConfig(null, first.ActivationRegistryKey);
            // A fresh file path with first's key, so any file here was written by the GetInfo call
            // below.
            Assert.False(File.Exists(registryOnly.ActivationFilePath));
            Assert.Equal(ActivationState.Initialized, new ActivationManager(registryOnly).GetInfo().State);
            Assert.True(File.Exists(registryOnly.ActivationFilePath));

            // Deletes the records of all four configs, since the copies above left records in
            // stores beyond first's.
            foreach (var c in new[] { first, fileOnly, registryCheck, registryOnly })
                new ActivationManager(c).DeleteActivationData();
        }
    }
}
