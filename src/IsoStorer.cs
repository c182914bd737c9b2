using System;
using System.IO;
using System.IO.IsolatedStorage;

/// <summary>
/// Keeps the trial's installation date in a file in the user's isolated store for this assembly.
/// </summary>
internal class IsoStorer : PersistedInstallDetailsProvider
{
    private static readonly string FILE_NAME = EVSATO.Controls.LicensingConfig.IsolatedStorageTrialTrackerFileName;

    private static IsolatedStorageFile getStore()
    {
        return IsolatedStorageFile.GetUserStoreForAssembly();
    }

    internal override void ExpireIfExpiryDateExceeded()
    {
        if (HasExpired)
        {
            throw new ProductTrialExpiredException(typeof(CactusLicense), null, "The trial expired on " + GetExpiryDate().ToShortDateString());
        }
    }

    internal override DateTime GetInstallationDate()
    {
        if (!IsPersistedInfoPresent())
        {
            return DateTime.MinValue;
        }
        using (IsolatedStorageFile store = getStore())
        using (BinaryReader reader = new BinaryReader(new IsolatedStorageFileStream(FILE_NAME, FileMode.Open, FileAccess.Read, store)))
        {
            return DateTime.FromBinary(reader.ReadInt64());
        }
    }

    /// <summary>
    /// Stores today as the installation date, unless one is stored already.
    /// </summary>
    internal override void InstallRegCode()
    {
        if (IsPersistedInfoPresent())
        {
            return;
        }
        using (IsolatedStorageFile store = getStore())
        using (BinaryWriter writer = new BinaryWriter(new IsolatedStorageFileStream(FILE_NAME, FileMode.Create, FileAccess.Write, store)))
        {
            writer.Write(DateTime.Now.Date.ToBinary());
        }
    }

    /// <summary>
    /// Expired past the expiry date, or when the clock reads more days before the installation
    /// date than LicensingConfig allows. With nothing stored the installation date is MinValue,
    /// so the trial counts as expired.
    /// </summary>
    internal override bool HasExpired
    {
        get
        {
            DateTime installed = GetInstallationDate();
            return DateTime.Now > installed.AddDays(EVSATO.Controls.LicensingConfig.TRIAL_PERIOD)
                || DateTime.Now < installed.AddDays(-EVSATO.Controls.LicensingConfig.CHANGE_IN_DAYS_COMPARED_TO_INSTALL_DATE_WHICH_TO_LOCK_PRODUCT);
        }
    }

    internal override DateTime GetExpiryDate()
    {
        DateTime installed = GetInstallationDate();
        if (installed == DateTime.MinValue)
        {
            return DateTime.MinValue;
        }
        return installed.AddDays(EVSATO.Controls.LicensingConfig.TRIAL_PERIOD);
    }

    internal override bool IsPersistedInfoPresent()
    {
        using (IsolatedStorageFile store = getStore())
        {
            return store.GetFileNames(FILE_NAME).Length > 0;
        }
    }
}
