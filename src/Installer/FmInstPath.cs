using System;
using System.IO;

namespace Installer
{
    public class FmInstPath
    {
        /// <summary>
        /// Verzeichnis der System- und Benutzerdaten (CommonApplicationData\FreshMinder)
        /// </summary>
        public static string SystemAndUserDataPath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FreshMinder");

        /// <summary>
        /// Verzeichnis der Statusdateien im Programmverzeichnis
        /// </summary>
        public static string StateFilePath => InProgramPath("State");

        /// <summary>
        /// Lizenzdatei im Programmverzeichnis
        /// </summary>
        public static string LicenseFile => InProgramPath("FreshMinder.lic");

        /// <summary>
        /// Erste Bilddatei im Programmverzeichnis
        /// </summary>
        public static string ImageFile1 => InProgramPath("Image1.png");

        /// <summary>
        /// Zweite Bilddatei im Programmverzeichnis
        /// </summary>
        public static string ImageFile2 => InProgramPath("Image2.png");

        /// <summary>
        /// Benutzerkonfiguration im Programmverzeichnis
        /// </summary>
        public static string UserApplicationConfigFile => InProgramPath("user.config");

        private static string InProgramPath(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
        }
    }
}
