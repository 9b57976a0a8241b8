/*
 * Console entry point that refuses to work without administrator rights, then runs the permission
 * repair and prints the outcome. Exit code 0 means success; every other path returns ExitCode.
 */
using System;
using CsBase;
using Installer;

namespace FreshMinder
{
    class Program
    {
        #region Fehlerrückgabe

        /// <summary>
        /// Shared by the missing-rights case and the failed-repair case, so both give the same
        /// nonzero code.
        /// </summary>
        private const int ExitCode = 1;

        #endregion

        private static int Main(string[] args)
        {
            try
            {
                Console.WriteLine("\n");
                Console.WriteLine("Verzeichnisberechtigungen");
                Console.WriteLine("-------------------------\n");

                if (!CsAdminCheck.HasAdminRights())
                {
                    Console.WriteLine(
                        "Das Programm benötigt Administratorrechte um die Verzeichnissberechtigungen zu korrigieren.\n\n");
                    Console.WriteLine("Bitte führen Sie das Programm als Administrator erneut aus.");
                    return ExitCode;
                }

                Console.WriteLine("Berechtigungen werden korrigiert...\n\n\n");

                if (RepairFilePermissions.Start())
                {
                    Console.WriteLine("FERTIG:\nDie Berechtigungen wurden gesetzt.");
                    return 0;
                }
                else
                {
                    Console.WriteLine("FEHLER!\n\nDie Verzeichnisberechtigungen konnten nicht gesetzt werden.");
                }
            }
            finally
            {
                // Runs on every path, including both returns, so the closing prompt and key wait
                // always come before the process exits.
                ShowEndMessage();
            }
            return ExitCode;
        }

        private static void ShowEndMessage()
        {
            Console.WriteLine("\n\n\nDrücken Sie zum Beenden eine Taste.....");
            Console.ReadKey();
        }
    }
}
