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
            bool sucess = true;

            if(CsAdminCheck.HasAdminRights())
            {
                sucess = SetAcl.AddPermissionToDirectoryRecursively(FmInstPath.SystemAndUserDataPath) && sucess;
                sucess = SetAcl.AddPermissionToDirectoryRecursively(FmInstPath.StateFilePath) && sucess;
                // Nur der eigene Ordner im Temp-Verzeichnis, nicht das Temp-Verzeichnis des Administrators selbst
                sucess = SetAcl.AddPermissionsToDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "FreshMinder")).FullName) && sucess;

                
                sucess = SetAcl.AddPermissionsToFile(FmInstPath.LicenseFile) && sucess;
                sucess = SetAcl.AddPermissionsToFile(FmInstPath.ImageFile1) && sucess;
                sucess = SetAcl.AddPermissionsToFile(FmInstPath.ImageFile2) && sucess;
                
                sucess = SetAcl.AddPermissionsToFile(FmInstPath.UserApplicationConfigFile) && sucess;
            }
            else
            {
                sucess = false;
            }
            return sucess;
        }
    }
}
