/*
 * Tests the SupportPackage command-line tool by running its exe under mono against a setup XML in
 * a fresh temp folder, then opening the zip it writes with Ionic.Zip. Each test instance gets its
 * own folder and HKCU key, both removed in Dispose; setup paths use %SP_DIR%, which the tool
 * expands from the environment variable Run sets. The last test calls PackageInfo in process to
 * check that saving and reading a setup keep every entry.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Ionic.Zip;
using Microsoft.Win32;
using SupportPackage;
using Xunit;

namespace Tests
{
    public class SupportPackageTests : IDisposable
    {
        /// <summary>
        /// A GUID suffix keeps repeated or parallel runs from sharing a folder or registry key.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "SupportPackageTests" + Guid.NewGuid().ToString("N"));
        private readonly string regKey = @"software\supportpackagetests" + Guid.NewGuid().ToString("N");

        public SupportPackageTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
            // The false argument stops a throw when a test never created the key.
            Registry.CurrentUser.DeleteSubKeyTree(regKey, false);
        }

        /// <summary>
        /// Runs the built exe as its users do, under mono, with SP_DIR set to the test folder.
        /// </summary>
        private int Run(out string output, params string[] args)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SupportPackage.exe");
            // Each argument is wrapped in quotes so paths with spaces stay one argument.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["SP_DIR"] = dir;
            using (var process = Process.Start(start))
            {
                // Standard error is read in the background while standard output is drained, so
                // neither full pipe can block the child; both texts are returned together.
                var error = process.StandardError.ReadToEndAsync();
                output = process.StandardOutput.ReadToEnd() + error.Result;
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        private string WriteSetup(string zipFile, string body)
        {
            var setup = Path.Combine(dir, "setup.xml");
            // Writes setup.xml with the given ZipFile and the raw entry XML placed after it inside
            // PackageInfo.
            File.WriteAllText(setup, "<PackageInfo><ZipFile>" + zipFile + "</ZipFile>" + body + "</PackageInfo>");
            return setup;
        }

        [Fact]
        public void MakesPackageWithSystemInfoRegistryFilesAndFolders()
        {
            File.WriteAllText(Path.Combine(dir, "a.txt"), "file a");
            Directory.CreateDirectory(Path.Combine(dir, "logs", "sub"));
            File.WriteAllText(Path.Combine(dir, "logs", "sub", "b.txt"), "file b");
            using (var key = Registry.CurrentUser.CreateSubKey(regKey))
            using (var sub = key.CreateSubKey("sub"))
            {
                key.SetValue("Name", "value 1");
                sub.SetValue("Count", 3);
            }
            // Each entry list has one real and one missing item, so both the copy and the warning
            // are checked for every kind.
            var setup = WriteSetup("%SP_DIR%/package.zip",
                "<DirectoryEntries>" +
                "<DirectoryEntry><InputDirectory>%SP_DIR%/logs</InputDirectory><OutputDirectory>Logs</OutputDirectory></DirectoryEntry>" +
                "<DirectoryEntry><InputDirectory>%SP_DIR%/nofolder</InputDirectory><OutputDirectory>X</OutputDirectory></DirectoryEntry>" +
                "</DirectoryEntries><FileEntries>" +
                "<FileEntry><InputFile>%SP_DIR%/a.txt</InputFile><OutputDirectory>Files</OutputDirectory></FileEntry>" +
                "<FileEntry><InputFile>%SP_DIR%/nofile.txt</InputFile><OutputDirectory>Files</OutputDirectory></FileEntry>" +
                "</FileEntries><RegistryKeyEntries>" +
                "<RegistryKeyEntry><Hive>CurrentUser</Hive><SubKey>" + regKey + "</SubKey></RegistryKeyEntry>" +
                "<RegistryKeyEntry><Hive>CurrentUser</Hive><SubKey>" + regKey + "Missing</SubKey></RegistryKeyEntry>" +
                "</RegistryKeyEntries>");

            string output;
            // Missing inputs only warn: the exit code stays 0.
            Assert.Equal(0, Run(out output, setup));

            Assert.Contains("Warning: " + dir + "/nofolder doesn't exist...", output);
            Assert.Contains("Warning: " + dir + "/nofile.txt doesn't exist...", output);
            Assert.Contains("Warning: CurrentUser\\" + regKey + "Missing doesn't exist...", output);
            using (var zip = ZipFile.Read(Path.Combine(dir, "package.zip")))
            {
                var systemInfo = Read(zip, "SystemInfo.txt").Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                Assert.Contains(new string('-', 30) + " System.Environment " + new string('-', 30), systemInfo);
                // Each separator line is 80 characters: 30 dashes, the 20-character '
                // System.Environment ' and 30 more.
                Assert.All(systemInfo.Where(l => l.StartsWith("-")), l => Assert.Equal(80, l.Length));
                Assert.Contains("ProcessorCount: " + Environment.ProcessorCount, systemInfo);

                var registry = Read(zip, "Registry32.ini");
                // Keys are written as ini sections with full hive names and values as 'name =
                // value', with the subkey following as its own section.
                Assert.Contains("[HKEY_CURRENT_USER\\" + regKey + "]" + Environment.NewLine + "Name = value 1" + Environment.NewLine +
                                "[HKEY_CURRENT_USER\\" + regKey + "\\sub]" + Environment.NewLine + "Count = 3", registry);
                // In this run the 32-bit and 64-bit registry dumps come out identical.
                Assert.Equal(registry, Read(zip, "Registry64.ini"));
                Assert.Equal("file a", Read(zip, "Files/a.txt"));
                Assert.Equal("file b", Read(zip, "Logs/sub/b.txt"));
                // No folder entry is made for the missing input directory.
                Assert.False(zip.ContainsEntry("X/"));
            }
        }

        [Fact]
        public void SecondArgumentReplacesZipFileAndExistingArchive()
        {
            var setup = WriteSetup("%SP_DIR%/fromsetup.zip", "");
            using (var old = new ZipFile())
            {
                old.AddEntry("old.txt", "old");
                old.Save(Path.Combine(dir, "out.zip"));
            }

            string output;
            // The second argument's path replaces the setup's ZipFile, and the archive already
            // there is replaced rather than added to.
            Assert.Equal(0, Run(out output, setup, "%SP_DIR%/out.zip"));

            Assert.False(File.Exists(Path.Combine(dir, "fromsetup.zip")));
            using (var zip = ZipFile.Read(Path.Combine(dir, "out.zip")))
            {
                Assert.False(zip.ContainsEntry("old.txt"));
                Assert.True(zip.ContainsEntry("SystemInfo.txt"));
            }
        }

        [Fact]
        public void MistakesPrintTheirErrorAndWriteNothing()
        {
            string output;
            // A wrong argument count and a missing setup file print an error yet still exit 0.
            Assert.Equal(0, Run(out output));
            Assert.Contains("ERROR: Invalid number of arguments.", output);

            Assert.Equal(0, Run(out output, Path.Combine(dir, "missing.xml")));
            Assert.Contains("ERROR: Setup file doesn't exist.", output);

            var setup = Path.Combine(dir, "broken.xml");
            File.WriteAllText(setup, "<PackageInfo><ZipFile>%SP_DIR%/broken.zip</ZipFile>");
            // Setup XML cut off before its closing tag fails while reading, exits 255 and prints
            // the exception type.
            Assert.Equal(255, Run(out output, setup));
            Assert.Contains("ERROR: System.InvalidOperationException", output);

            // Only the setup file remains in the folder, so none of the three runs wrote a zip.
            Assert.Equal(new[] { setup }, Directory.GetFiles(dir));
        }

        [Fact]
        public void SaveWritesWhatCreateReadsBack()
        {
            var info = new PackageInfo { ZipFile = "%TEMP%\\support.zip" };
            info.FileEntries.Add(new FileEntry { InputFile = "%WINDIR%\\win.ini", OutputDirectory = "Windows" });
            info.DirectoryEntries.Add(new DirectoryEntry { InputDirectory = "C:\\Logs", OutputDirectory = "Logs" });
            info.RegistryKeyEntries.Add(new RegistryKeyEntry { Hive = RegistryHive.LocalMachine, SubKey = "Software\\Galretia" });
            var file = Path.Combine(dir, "saved.xml");

            // Save and Create must round-trip the ZipFile and every entry; the hive is compared by
            // its enum name.
            info.Save(file);
            var read = PackageInfo.Create(file);

            Assert.Equal(info.ZipFile, read.ZipFile);
            Assert.Equal("%WINDIR%\\win.ini|Windows", string.Join("|", read.FileEntries.Select(f => f.InputFile + "|" + f.OutputDirectory)));
            Assert.Equal("C:\\Logs|Logs", string.Join("|", read.DirectoryEntries.Select(d => d.InputDirectory + "|" + d.OutputDirectory)));
            Assert.Equal("LocalMachine|Software\\Galretia", string.Join("|", read.RegistryKeyEntries.Select(r => r.Hive + "|" + r.SubKey)));
        }

        private static string Read(ZipFile zip, string name)
        {
            // Reads an entry as text; the indexer takes the entry's path inside the zip, e.g.
            // Logs/sub/b.txt.
            using (var reader = new StreamReader(zip[name].OpenReader()))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
