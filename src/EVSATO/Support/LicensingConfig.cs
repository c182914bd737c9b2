using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;

namespace EVSATO.Support
{
    class LicensingConfig
    {

        internal static string PublicKeyLocator
        {
            // The "resource:" prefix makes the key be read from an embedded resource of the
            // executing assembly.
            get { return "resource:akkOmi.public.xml"; }
        }


        internal static string GetProductToCheckFor(LicenseUsageMode mode)
        {
            // Only runtime use is supported; any other mode throws rather than returning a product
            // name.
            if (mode == LicenseUsageMode.Runtime)
            {
                //Runtime - If licensed and running in App folder this is the license file that we will or will not use.
                return "akkOmi";

            }
            else
            {
                //Should never support Design time license, invalidates revenue streams
                throw new ApplicationException("Does not support design time");

            }

        }

        internal static string GetLicenseFilePath(LicenseUsageMode mode)
        {
            // The mode is ignored; the licence file is always looked for next to the executable.
            return Path.Combine(Application.StartupPath, "Cactus.lic");
        }
    }
}
