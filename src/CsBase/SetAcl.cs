/*
 * Grants the World SID full control on directories and single files, and pushes a directory's
 * rules down its tree by switching each file and subdirectory back to inheriting from its parent.
 * Each public method checks existence first, then reads, edits and writes the ACL in separate
 * steps, logging the step that failed and returning false rather than throwing. The recursive
 * entry point adds the rule to the top directory first and only then re-enables inheritance below
 * it, so that rule is what flows down.
 */
using System;
using System.IO;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using FreshMinder.Helper;

namespace CsBase
{
    public class SetAcl
    {
        public static bool AddPermissionToDirectoryRecursively(string dir)
        {
            // The && short-circuits: if the rule cannot be added to dir, the subtree is left
            // untouched and false is returned.
            return AddPermissionsToDirectory(dir) && InheritPermissionsToSubDirs(dir);
        }

        public static bool AddPermissionsToDirectory(string dir)
        {
            // A missing directory is logged and reported as false before GetAccessControl is ever
            // called.
            if (!Directory.Exists(dir))
            {
                FmLogging.WriteLine("AddPermissionToDirectory()- Verzeichnis {0} existiert nicht!", dir);
                return false;
            }

            DirectoryInfo dInfo = null;
            DirectorySecurity dSecurity = null;

            try
            {
                dInfo = new DirectoryInfo(dir);
                dSecurity = dInfo.GetAccessControl();
            }
            catch(Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Kann die SecurityInfo des Verzeichnisses {0} nicht ermitteln", dir));
                return false;
                
            }

            try
            {
                // ContainerInherit plus ObjectInherit lets the rule pass to subdirectories and
                // files, which the inheritance reset in InheritPermissionsToSubDirs depends on;
                // PropagationFlags.None keeps it effective on dir itself as well.
                var sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

                // Using this instead of the "Everyone" string means we work on non-English systems
                dSecurity.AddAccessRule(new FileSystemAccessRule(sid,
                    FileSystemRights.FullControl,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None,
                    AccessControlType.Allow));
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Kann die SecurityAccessRules nicht erzeugen {0} nicht setzen", dir));
                return false;
            }

            try
            {
                // Nothing changes on disk until this write, because the added rule lives only in
                // the in-memory DirectorySecurity; a failure here leaves the directory's ACL as it
                // was.
                dInfo.SetAccessControl(dSecurity);
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Kann die SecurityInfo des Verzeichnisses {0} nicht setzen", dir));
                return false;
            }

            return true;
        }

        public static bool AddPermissionsToFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                FmLogging.WriteLine("AddPermissionToFile()- Datei {0} existiert nicht!", fileName);
                return false;
            }

            FileInfo fInfo = null;
            FileSecurity fSecurity = null;
            
            try
            {
                fInfo = new FileInfo(fileName);
                fSecurity = fInfo.GetAccessControl();
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Kann die SecurityInfo der Datei {0} nicht ermitteln", fileName));
                return false;
            }

            try
            {
                // A file has no children, so this rule uses InheritanceFlags.None and applies to
                // this file only.
                var sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

                // Using this instead of the "Everyone" string means we work on non-English systems
                fSecurity.AddAccessRule(new FileSystemAccessRule(sid,
                    FileSystemRights.FullControl,
                    InheritanceFlags.None,
                    PropagationFlags.None,
                    AccessControlType.Allow));
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Kann die SecurityAccessRules nicht erzeugen {0} nicht setzen", fileName));
                return false;
            }

            try
            {
                // As with directories, the ACL on disk changes only at this write.
                fInfo.SetAccessControl(fSecurity);
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Kann die SecurityInfo der Datei {0} nicht setzen", fileName));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Vererbt die Berechtigungen auf alle Unterverzeichnise und Dateien die zu der Datenstruktur gehören
        /// </summary>
        public static bool InheritPermissionsToSubDirs(string parentDir)
        {
            if (!Directory.Exists(parentDir))
            {
                FmLogging.WriteLine("InheritPermissionsToSubDirs()- ParentVerzeichnis {0} existiert nicht!", parentDir);
                return false;
            }

            DirectoryInfo parentInfo = null;

            try
            {
            // get directory information for the specified path
            parentInfo = new DirectoryInfo(parentDir);
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Kann die Verzeichnisinfo von {0} nicht ermitteln", parentDir));
            }

            // GetFiles and GetDirectories list only direct children; deeper levels are reached
            // through the recursive call below. Files are handled before subdirectories, and the
            // first failure ends the whole walk with false, leaving later entries unchanged.
            foreach (FileInfo fileInfo in parentInfo.GetFiles())
            {
                if (InheritPermissionsFromParent(fileInfo))
                {
                    continue;
                }

                return false;
            }

            foreach (DirectoryInfo dirInfo in parentInfo.GetDirectories())
            {
                // Each subdirectory is reset before its own contents, so the tree is processed
                // top-down.
                if (!InheritPermissionsFromParent(dirInfo))
                {
                    return false;
                }
                
                // Erstmal Rekursiv alle Verzeichnise abarbeiten
                if (!InheritPermissionsToSubDirs(dirInfo.FullName))
                {
                    return false;
                }
            }

            return true;
        }

        private static FileSystemAccessRule CreateFileSystemAccessRule()
        {
            // Using this instead of the "Everyone" string means we work on non-English systems
            return new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                FileSystemRights.FullControl,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.None,
                AccessControlType.Allow);
        }

        /// <summary>
        /// Clears the protection flag on the file's ACL so it again takes inheritable rules from
        /// its parent directory; the file's own explicit rules stay in place.
        /// </summary>
        private static bool InheritPermissionsFromParent(FileInfo fi)
        {
            try
            {
                // You get the current access rules
                var fileSecurity = fi.GetAccessControl();

                // You enable the inheritance of access rules
                fileSecurity.SetAccessRuleProtection(false, false);
                // You set the access rules
                fi.SetAccessControl(fileSecurity);
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Kann die SecurityInfo der Datei {0} nicht vom Parent übernehmen", fi.FullName));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same reset as the file overload, but passes true as the second argument to
        /// SetAccessRuleProtection.
        /// </summary>
        private static bool InheritPermissionsFromParent(DirectoryInfo dir)
        {
            try
            {
                // You get the current access rules
                DirectorySecurity dirSecurity = dir.GetAccessControl();

                // You enable the inheritance of access rules
                dirSecurity.SetAccessRuleProtection(false, true);
                // You set the access rules
                dir.SetAccessControl(dirSecurity);
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex, string.Format("Kann die SecurityInfo des Verzeichnisses {0} nicht vom Parent übernehmen", dir.FullName));
                return false;
            }

            return true;
        }
    }
}
