// Stand-in for Syncfusion.Licensing.SyncfusionLicenseProvider. No key is accepted: the controls stay unlicensed
// and work as unlicensed controls do. The refusal is written to the log once.
using System;

namespace Syncfusion.Licensing
{
    public static partial class SyncfusionLicenseProvider
    {
        private static readonly object sLock = new object();
        private static bool sLogged;

        /// <summary>
        /// Refuses the key; the first call says so in the log.
        /// </summary>
        public static void RegisterLicense(string licenseKey)
        {
            lock (sLock)
            {
                if (sLogged)
                {
                    return;
                }
                sLogged = true;
            }
            Console.WriteLine("Licence: the key was not accepted; the controls run unlicensed.");
        }
    }
}
