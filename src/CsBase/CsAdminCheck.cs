/*
 * Reports whether the process runs under an identity holding the built-in Administrators role; any
 * exception while reading the identity is logged and answered with false, so callers treat an
 * unreadable identity as lacking rights.
 */
using System;
using System.Security.Principal;
using FreshMinder.Helper;

namespace CsBase
{
    public class CsAdminCheck
    {
        /// <summary>
        /// Prüft ob der aktuelle Benutzer FULL-ADMIN Rechte hat
        /// </summary>
        public static bool HasAdminRights()
        {
            bool isAdmin = false;
            try
            {
                var wid = WindowsIdentity.GetCurrent();
                var wp = new WindowsPrincipal(wid);
                isAdmin = wp.IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch (Exception ex)
            {
                FmExceptionHandling.LogException(ex,"Kann Adminrechte nicht prüfen");
            }
            return isAdmin;
        }
    }
}
