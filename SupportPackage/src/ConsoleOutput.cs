/*
 * Writes progress, warning and error text to the console. A positive indent becomes that many
 * asterisks plus a space, so indent 1 prints "* Adding ..." under a top-level step.
 */
using System;

namespace SupportPackage
{
    public static class ConsoleOutput
    {
        #region Methods: Public

        public static void Message(
            string message,
            int indent)
        {
            if (indent > 0)
            {
                Console.Write(new string('*', indent) + " ");
            }

            Console.WriteLine(message);
        }

        public static void Warning(
            string message,
            int indent)
        {
            // The colour is set before the prefix is written, so the asterisks show magenta as
            // well; ResetColor restores the console colours afterwards.
            Console.ForegroundColor = ConsoleColor.Magenta;
            if (indent > 0)
            {
                Console.Write(new string('*', indent) + " ");
            }

            Console.WriteLine("Warning: " + message);
            Console.ResetColor();
        }

        public static void Error(
            string message)
        {
            Console.ForegroundColor = ConsoleColor.Red;
            // Errors go to standard error, not standard output, so they stay separate when
            // progress output is redirected.
            Console.Error.WriteLine("ERROR: " + message);
            Console.ResetColor();
        }

        #endregion
    }
}
