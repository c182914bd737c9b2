using System;

/// <summary>
/// Provides methods to set/get the persisted installation details
/// </summary>
internal abstract class PersistedInstallDetailsProvider
{

    internal static PersistedInstallDetailsProvider Create()
    {
        // The only implementation returned is IsoStorer.
        return new IsoStorer();
    }

    /// <summary>
    /// Check that the expiry date is not exceeded, and if it is then expire the license
    /// </summary>
    internal abstract void ExpireIfExpiryDateExceeded();

    /// <summary>
    /// Retrieves the date from the persisted store
    /// </summary>
    /// <returns>Returns DateTime.MinValue if there is nothing in the store</returns>
    internal abstract DateTime GetInstallationDate();

    /// <summary>
    /// Installs the product
    /// </summary>
    internal abstract void InstallRegCode();

    /// <summary>
    /// Whether the license has expired
    /// </summary>
    internal abstract bool HasExpired { get; }

    /// <summary>
    /// When does the license expire?
    /// </summary>
    /// <returns>A date (time part insignificant)).  Returns DateTime.MinValue if there is nothing in the store</returns>
    internal abstract DateTime GetExpiryDate();

    /// <summary>
    /// Are there any persisted values?
    /// </summary>
    internal abstract bool IsPersistedInfoPresent();
}
