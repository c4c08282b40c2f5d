/*
 * Builds the support archive. Run loads the setup through PackageInfo and settles the archive
 * path. AddData then fills a single in-memory ZipFile in a fixed order: a system info text, a
 * 32-bit registry dump, a 64-bit dump on 64-bit Windows, then the listed files and directories.
 * Nothing is written to disk until Save at the end. Any exception along the way is printed and
 * turned into a false result instead of propagating.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Ionic.Zip;
using Microsoft.VisualBasic.Devices;
using Microsoft.Win32;

namespace SupportPackage
{
    /// <summary>
    /// Make a package to send to support.
    /// </summary>
    static class MakePackage
    {
        #region Fields

        /// <summary>
        /// Entry names inside the archive root. Each registry view gets its own file, chosen by the
        /// view being dumped.
        /// </summary>
        private const string RegistryFile32 = @"Registry32.ini";
        private const string RegistryFile64 = @"Registry64.ini";
        private const string SystemInfoFile = @"SystemInfo.txt";

        #endregion

        #region Methods: Public

        public static bool Run(
            string setupFile,
            string outputFile)
        {
            try
            {
                PackageInfo info = PackageInfo.Create(setupFile);
                // A non-empty command-line path replaces the setup's ZipFile. Expansion happens
                // afterwards, so both sources may use %VAR% tokens.
                if (!string.IsNullOrEmpty(outputFile))
                {
                    info.ZipFile = outputFile;
                }

                // If neither source gives a path, ExpandEnvironmentVariables throws on null, and
                // the catch below reports it as a failed run.
                info.ZipFile = Environment.ExpandEnvironmentVariables(info.ZipFile);
                if (File.Exists(info.ZipFile))
                {
                    // An existing archive is removed first, so the result holds only this run's
                    // entries.
                    File.Delete(info.ZipFile);
                }

                using (var zip = new ZipFile())
                {
                    AddData(zip, info);

                    ConsoleOutput.Message("Zipping...", 0);
                    zip.Save(info.ZipFile);
                    ConsoleOutput.Message("DONE", 0);
                }

                return true;
            }
            catch (Exception e)
            {
                ConsoleOutput.Error(e.ToString());
                return false;
            }
        }

        #endregion

        #region Methods: Private

        private static void AddData(
            ZipFile zip,
            PackageInfo info)
        {
            ConsoleOutput.Message("Adding System Info...", 0);
            AddSystemInfo(zip);

            ConsoleOutput.Message("Adding 32bit Registry Info...", 0);
            AddRegistryInfo(zip, info, RegistryView.Registry32);

            // The 32-bit view is always dumped. A 64-bit view is only added when the OS has one,
            // so a 32-bit system yields just Registry32.ini.
            if (Environment.Is64BitOperatingSystem)
            {
                ConsoleOutput.Message("Adding 64bit Registry Info...", 0);
                AddRegistryInfo(zip, info, RegistryView.Registry64);
            }

            ConsoleOutput.Message("Adding Files...", 0);
            AddFiles(zip, info);

            ConsoleOutput.Message("Adding Directories...", 0);
            AddDirectory(zip, info);
        }

        private static void AddSystemInfo(
            ZipFile zip)
        {
            // Collects four sections into one text entry, each started by AppendHeader. Values are
            // written through their ToString, so memory figures are raw byte counts.
            var sb = new StringBuilder();

            AppendHeader(sb, "System.Environment");
            sb.AppendLine("Is64BitOperatingSystem: " + Environment.Is64BitOperatingSystem);
            sb.AppendLine("Is64BitProcess: " + Environment.Is64BitProcess);
            sb.AppendLine("OSVersion.Platform: " + Environment.OSVersion.Platform);
            sb.AppendLine("OSVersion.ServicePack: " + Environment.OSVersion.ServicePack);
            sb.AppendLine("OSVersion.Version: " + Environment.OSVersion.Version);
            sb.AppendLine("ProcessorCount: " + Environment.ProcessorCount);
            sb.AppendLine("Version: " + Environment.Version);

            AppendHeader(sb, "Microsoft.VisualBasic.Devices.ComputerInfo");
            var ci = new ComputerInfo();
            sb.AppendLine("AvailablePhysicalMemory: " + ci.AvailablePhysicalMemory);
            sb.AppendLine("AvailableVirtualMemory: " + ci.AvailableVirtualMemory);
            sb.AppendLine("InstalledUICulture: " + ci.InstalledUICulture);
            sb.AppendLine("OSFullName: " + ci.OSFullName);
            sb.AppendLine("OSPlatform: " + ci.OSPlatform);
            sb.AppendLine("OSVersion: " + ci.OSVersion);
            sb.AppendLine("TotalPhysicalMemory: " + ci.TotalPhysicalMemory);
            sb.AppendLine("TotalVirtualMemory: " + ci.TotalVirtualMemory);

            AppendHeader(sb, "System.Globalization.CultureInfo");
            sb.AppendLine("CurrentCulture: " + CultureInfo.CurrentCulture);
            sb.AppendLine("CurrentUICulture: " + CultureInfo.CurrentUICulture);
            sb.AppendLine("InstalledUICulture: " + CultureInfo.InstalledUICulture);

            AppendHeader(sb, "System.Windows.Forms.InputLanguage");
            sb.AppendLine("CurrentInputLanguage: " + InputLanguage.CurrentInputLanguage.Culture);
            sb.AppendLine("DefaultInputLanguage: " + InputLanguage.DefaultInputLanguage.Culture);
            // Each installed keyboard layout contributes its culture, joined with "; " into a
            // single line.
            sb.AppendLine("InstalledInputLanguages: " +
                          string.Join("; ",
                                      InputLanguage.InstalledInputLanguages.Cast<InputLanguage>
                                          ()
                                                    .Select(p => p.Culture)));


            zip.AddEntry(SystemInfoFile, sb.ToString());
        }

        private static void AppendHeader(
            StringBuilder sb,
            string header)
        {
            const int lineWidth = 80;
            // The dashes left over after the header and its two surrounding spaces are split
            // between the sides. For a 17-character header, 80 - 17 - 2 = 61 gives 30 on the left
            // and 31 on the right, so the middle line stays 80 wide. A header longer than 78 gives
            // a negative count; then no side dashes are written and that line runs longer.
            var remainingSpace = lineWidth - header.Length - 2;

            var s = new StringBuilder();
            for (var i = 0; i < lineWidth; i++)
            {
                s.Append('-');
            }
            s.AppendLine();

            for (var i = 0; i < Math.Floor((double) remainingSpace / 2); i++)
            {
                s.Append('-');
            }

            s.Append(" " + header + " ");

            for (var i = 0; i < Math.Ceiling((double) remainingSpace / 2); i++)
            {
                s.Append('-');
            }
            s.AppendLine();

            for (var i = 0; i < lineWidth; i++)
            {
                s.Append('-');
            }
            s.AppendLine();

            sb.Append(s);
        }

        private static void AddRegistryInfo(
            ZipFile zip,
            PackageInfo info,
            RegistryView view)
        {
            var sb = new StringBuilder();
            foreach (var entry in info.RegistryKeyEntries)
            {
                // Each entry is opened in the requested view, so the same hive and subkey can read
                // different data for Registry32 and Registry64.
                using (var bkey = RegistryKey.OpenBaseKey(entry.Hive, view))
                using (var key = bkey.OpenSubKey(entry.SubKey))
                {
                    if (key != null)
                    {
                        ConsoleOutput.Message("Adding " + key.Name + "...", 1);
                        AddRegistryInfo(key, sb);
                    }
                    else
                    {
                        // A missing key only prints a warning and is skipped; the remaining
                        // entries are still dumped.
                        ConsoleOutput.Warning(
                            entry.Hive + "\\" + entry.SubKey + " doesn't exist...",
                            1);
                    }
                }
            }

            // The entry is added even when nothing was found, so the archive then holds an empty
            // ini for this view.
            zip.AddEntry(
                view == RegistryView.Registry32 ? RegistryFile32 : RegistryFile64,
                sb.ToString());
        }

        private static void AddRegistryInfo(
            RegistryKey key,
            StringBuilder sb)
        {
            // Prints the key as an [full path] section followed by name = value lines, then
            // recurses depth first. Each child section therefore comes right after its parent's
            // values, and the whole subtree below a configured key is included.
            sb.AppendLine("[" + key.Name + "]");
            foreach (var name in key.GetValueNames())
            {
                // Values are formatted by ToString, so a multi-string or binary value shows its
                // type name, not its contents.
                var value = key.GetValue(name);
                sb.AppendLine(name + " = " + value);
            }

            foreach (var name in key.GetSubKeyNames())
            {
                using (var subKey = key.OpenSubKey(name))
                {
                    // Each child key is disposed as soon as its subtree has been written.
                    AddRegistryInfo(subKey, sb);
                }
            }
        }

        private static void AddFiles(
            ZipFile zip,
            PackageInfo info)
        {
            foreach (var entry in info.FileEntries)
            {
                // A blank or missing path only prints a warning. A null path prints the warning
                // with an empty name.
                if (string.IsNullOrEmpty(entry.SanitizedInputFile) ||
                    !File.Exists(entry.SanitizedInputFile))
                {
                    ConsoleOutput.Warning(entry.SanitizedInputFile + " doesn't exist...", 1);
                }
                else
                {
                    ConsoleOutput.Message("Adding " + entry.SanitizedInputFile + "...", 1);
                    // OutputDirectory is the folder path inside the archive under which the file
                    // is placed.
                    zip.AddFile(entry.SanitizedInputFile, entry.OutputDirectory);
                }
            }
        }

        private static void AddDirectory(
            ZipFile zip,
            PackageInfo info)
        {
            foreach (var entry in info.DirectoryEntries)
            {
                if (string.IsNullOrEmpty(entry.SanitizedInputDirectory) ||
                    !Directory.Exists(entry.SanitizedInputDirectory))
                {
                    ConsoleOutput.Warning(entry.SanitizedInputDirectory + " doesn't exist...", 1);
                }
                else
                {
                    ConsoleOutput.Message("Adding " + entry.SanitizedInputDirectory + "...", 1);
                    // The directory's contents are added under OutputDirectory in the archive. A
                    // missing directory is handled like a missing file above.
                    zip.AddDirectory(entry.SanitizedInputDirectory, entry.OutputDirectory);
                }
            }
        }

        #endregion
    }
}
