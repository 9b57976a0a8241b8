using System;

namespace FreshMinder.Helper
{
    public class FmLogging
    {
        /// <summary>
        /// Schreibt eine formatierte Zeile auf die Konsole
        /// </summary>
        public static void WriteLine(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }
    }
}
