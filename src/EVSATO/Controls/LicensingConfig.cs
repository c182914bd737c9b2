/*
 * Static read-only licensing values: two day counts, a byte array, and the file name for a tracker
 * kept in isolated storage.
 */
namespace EVSATO.Controls
{
    class LicensingConfig
    {
        internal static readonly int CHANGE_IN_DAYS_COMPARED_TO_INSTALL_DATE_WHICH_TO_LOCK_PRODUCT = 2;
        internal static readonly int TRIAL_PERIOD = 15; //days
        internal static readonly byte[] SaltByteArray = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        internal static readonly string IsolatedStorageTrialTrackerFileName = "UserPrefs.bin";
    }
}
