using System;

namespace FreshMinder.Helper
{
    public class FmExceptionHandling
    {
        /// <summary>
        /// Protokolliert die Meldung zusammen mit der Fehlermeldung der Exception
        /// </summary>
        public static void LogException(Exception ex, string message)
        {
            FmLogging.WriteLine("{0}: {1}", message, ex.Message);
        }
    }
}
