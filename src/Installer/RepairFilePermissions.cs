/*
 * Applies the full-control rule to the program's data and state directory trees, its own temp
 * subdirectory and a fixed set of files from FmInstPath, returning true only if every step
 * succeeded.
 */
using System.IO;
using CsBase;

namespace Installer
{
    public class RepairFilePermissions
    {
        /// <summary>
        /// Startet die Prüfung / Korrektur der Verzeichnis- und Dateiberechtigungen
        /// </summary>
        public static bool Start()
        {
            bool success = true;

            // Checked again here, so any caller without admin rights gets false.
            if(CsAdminCheck.HasAdminRights())
            {
                // Each call sits before && success so it always runs; a failed step makes success
                // false while later steps still run. E.g. if the state path fails, the files are
                // still processed and Start returns false.
                success = SetAcl.AddPermissionToDirectoryRecursively(FmInstPath.SystemAndUserDataPath) && success;
                success = SetAcl.AddPermissionToDirectoryRecursively(FmInstPath.StateFilePath) && success;
                // Nur der eigene Ordner im Temp-Verzeichnis, nicht das Temp-Verzeichnis des Administrators selbst
                success = SetAcl.AddPermissionsToDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "FreshMinder")).FullName) && success;

                
                success = SetAcl.AddPermissionsToFile(FmInstPath.LicenseFile) && success;
                success = SetAcl.AddPermissionsToFile(FmInstPath.ImageFile1) && success;
                success = SetAcl.AddPermissionsToFile(FmInstPath.ImageFile2) && success;
                
                success = SetAcl.AddPermissionsToFile(FmInstPath.UserApplicationConfigFile) && success;
            }
            else
            {
                success = false;
            }
            return success;
        }
    }
}
