/*
 * Runs the built program under mono and checks its console text and exit code 1, then calls the
 * installer routines directly. Those calls go through LogOfRefusal, which captures what they write
 * to the console and asserts that each one returns false.
 */
using System;
using System.Diagnostics;
using System.IO;
using CsBase;
using Installer;
using Xunit;

namespace FreshMinder.Tests
{
    public class FreshMinderTests
    {
        [Fact]
        public void ProgramRunAsRootReportsMissingInstallationAndFailure()
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FreshMinder.exe");
            // The path is quoted so that a base directory containing spaces stays one argument.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (var process = Process.Start(start))
            {
                // Closing input means a read at the closing key prompt gets end of input instead
                // of waiting forever.
                process.StandardInput.Close();
                // Reading all output before WaitForExit keeps the child from blocking on a full
                // output pipe.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();

                Assert.Contains("Verzeichnisberechtigungen", output);
                Assert.Contains("Berechtigungen werden korrigiert...", output);
                Assert.Contains("existiert nicht!", output);
                Assert.Contains("FEHLER!", output);
                Assert.Contains("Drücken Sie zum Beenden eine Taste", output);
                Assert.Equal(1, process.ExitCode);
            }
        }

        [Fact]
        public void StartWithoutInstallationFailsAndNamesEachPath()
        {
            var log = LogOfRefusal(RepairFilePermissions.Start);

            Assert.Contains(FmInstPath.SystemAndUserDataPath, log);
            Assert.Contains(FmInstPath.StateFilePath, log);
            Assert.Contains(FmInstPath.LicenseFile, log);
            Assert.Contains(FmInstPath.ImageFile1, log);
            Assert.Contains(FmInstPath.ImageFile2, log);
            Assert.Contains(FmInstPath.UserApplicationConfigFile, log);
            // The temp path must not appear as a standalone space-delimited path.
            Assert.DoesNotContain(" " + Path.GetTempPath() + " ", log);
        }

        [Fact]
        public void SetAclRefusesMissingPaths()
        {
            // A fresh GUID name under the temp directory gives a path that does not exist.
            var missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var dirLine = "AddPermissionToDirectory()- Verzeichnis " + missing + " existiert nicht!";

            Assert.Contains(dirLine, LogOfRefusal(() => SetAcl.AddPermissionsToDirectory(missing)));
            Assert.Contains(dirLine, LogOfRefusal(() => SetAcl.AddPermissionToDirectoryRecursively(missing)));
            Assert.Contains("AddPermissionToFile()- Datei " + missing + " existiert nicht!",
                LogOfRefusal(() => SetAcl.AddPermissionsToFile(missing)));
            Assert.Contains("InheritPermissionsToSubDirs()- ParentVerzeichnis " + missing + " existiert nicht!",
                LogOfRefusal(() => SetAcl.InheritPermissionsToSubDirs(missing)));
        }

        /// <summary>
        /// Swaps Console.Out for a StringWriter so that FmLogging.WriteLine output lands in the
        /// returned string. The finally block restores the console even when Assert.False throws,
        /// so later tests still print normally.
        /// </summary>
        private static string LogOfRefusal(Func<bool> job)
        {
            var console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                Assert.False(job());
            }
            finally
            {
                Console.SetOut(console);
            }
            return log.ToString();
        }
    }
}
