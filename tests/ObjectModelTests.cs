/*
 * Checks that constructing ObjectModel writes setSecDLL.bat into the current directory, fills in
 * its paths and runs it. The static constructor redirects the registry and PATH once. Each test
 * then works in a fresh directory, seeds or deletes the key, and reads the batch and log by
 * relative name.
 */
using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace HotelWizard.Tests
{
    public class ObjectModelTests
    {
        const string Key = @"SOFTWARE\3CX\PhoneSystem";
        static readonly string Temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        static readonly string Interface = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "3CX", "Data", "Http", "Interface");

        static ObjectModelTests()
        {
            // Mono keeps its emulated registry under this path, so key writes land in the temp
            // folder.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Temp, "registry"));
            // Prepended with a Unix colon separator, so programs in the stubs folder are found
            // first.
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "/../../../../stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        public ObjectModelTests()
        {
            // xUnit makes a new instance per test, giving each an empty working directory.
            Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(Temp, Path.GetRandomFileName())).FullName);
        }

        [Fact]
        public void WritesAndStartsTheFilledBatch()
        {
            Registry.LocalMachine.CreateSubKey(Key).SetValue("AppPath", @"C:\PhoneSystem\");
            new ObjectModel(new string[0]);
            // Polls up to 50 times at 100 ms, about 5 seconds, until the log mentions ivr.
            for (int i = 0; i < 50 && !(File.Exists("setSecDLL.log") && File.ReadAllText("setSecDLL.log").Contains("ivr")); i++)
                Thread.Sleep(100);
            var bat = File.ReadAllText("setSecDLL.bat");
            Assert.DoesNotContain("%", bat);
            foreach (var text in new[] { bat, File.ReadAllText("setSecDLL.log") })
                foreach (var filled in new[] { @"C:\PhoneSystem\bin\Cassini\UltiDevCassinWebServer2.exe", Interface, Path.Combine(Interface, "myPhone"), Path.Combine(Interface, "ivr") })
                    Assert.Contains("\"" + filled + "\"", text);
        }

        [Fact]
        public void WithoutTheKeyTheServerLiesInTheExecutablesFolder()
        {
            Registry.LocalMachine.DeleteSubKeyTree(Key, false);
            new ObjectModel(new string[0]);
            var folder = Path.GetDirectoryName(typeof(ObjectModel).Assembly.Location);
            Assert.Contains("\"" + folder + Path.DirectorySeparatorChar + "bin\\Cassini\\", File.ReadAllText("setSecDLL.bat"));
        }

        [Fact]
        public void FailsWhenTheBatchCannotBeWritten()
        {
            // A directory named like the batch makes writing it fail.
            Directory.CreateDirectory("setSecDLL.bat");
            Assert.ThrowsAny<UnauthorizedAccessException>(() => new ObjectModel(new string[0]));
        }
    }
}
