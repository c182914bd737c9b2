/*
 * Static licensing settings for design-time use. Both hard-coded expiry dates are
 * DateTime.MaxValue, the latest representable date. The nag and isolated-storage values are
 * mutable statics that any code can reassign.
 */
using System;

namespace EVSATO.Forms
{
    class LicensingConfig
    {
        internal static readonly DateTime HardCodedDesignTimeExpiry = DateTime.MaxValue;
        internal static readonly DateTime HardCodedRunTimeExpiry = DateTime.MaxValue;
        internal static int DesignTimeLicensingNagIntervalInMinutes = 10;
        internal static string DesignTimeLicensingNagProductName = "akkOmi";
        internal static string DesignTimeLicensingNagVisitUrl = "http://www.reportsuite.example";

        internal static bool ShouldUserIsoStorageFunctionality = false;
    }
}
