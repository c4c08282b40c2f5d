/*
 * Entry point. It echoes the arguments, requires one or two of them, expands %VAR% in the setup
 * path and checks that the file exists, then passes the optional archive path to the packer.
 */
using System;
using System.IO;

namespace SupportPackage
{
    class Program
    {
        #region Methods: Private

        private static void Main(
            string[] args)
        {
            ConsoleOutput.Message("Arguments:", 0);
            for (var i = 0; i < args.Length; i++)
            {
                ConsoleOutput.Message("[" + i + "] " + args[i], 0);
            }
            ConsoleOutput.Message("", 0);

            // A wrong argument count or a missing setup file prints an error and returns with the
            // exit code left at 0. Only a failed Run sets -1.
            if (args.Length < 1 || args.Length > 2)
            {
                ConsoleOutput.Error("Invalid number of arguments.");
                return;
            }

            var setupFile = Environment.ExpandEnvironmentVariables(args[0]);
            if (!File.Exists(setupFile))
            {
                ConsoleOutput.Error("Setup file doesn't exist.");
                return;
            }

            // The archive path is passed unexpanded, because Run expands it after choosing it over
            // the setup's ZipFile.
            var outputFile = args.Length > 1 ? args[1] : null;

            if (!MakePackage.Run(setupFile, outputFile))
            {
                Environment.ExitCode = -1;
            }
        }

        #endregion
    }
}
