/*
 * Entry point that checks the command line and opens MainForm. Run as ScanTrustServiceGui it needs
 * WIDEsystem as the first argument; an optional second argument is the scanner id and a third a
 * -PSW: password.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace ScanTrustServiceGui
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            var currentProcess = Process.GetCurrentProcess();
            var processName = currentProcess.ProcessName;

            // Only this process name is gated; under any other name the first argument is not
            // checked.
            if (processName.Equals("ScanTrustServiceGui", StringComparison.OrdinalIgnoreCase))
            {
                if (args.Length < 1 || args[0].Equals("WIDEsystem") == false)
                {
                    return;
                }
            }

            int scannerId = -1;
            string psw = "";

            // Example: arguments WIDEsystem 3 -PSW:x give scannerId 3 and psw x; a single argument
            // leaves -1 and an empty password.
            if (args.Length > 1)
            {
                scannerId = Int32.Parse(args[1]);
                if ((args.Length > 2) && (args[2].StartsWith("-PSW:", StringComparison.OrdinalIgnoreCase)))
                {
                    psw = args[2].Substring(5);
                }
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(scannerId, processName, psw));
        }
    }
}
