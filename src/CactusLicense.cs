/*
 * Defines a family of LicenseException subclasses and a License implementation that decides
 * whether the product runs under a full license or as a trial. The CactusLicense constructor finds
 * a license file and validates it against a public key locator. The file is either at a configured
 * path or, when no path is configured, the first .lic file in machine-wide isolated storage for
 * the assembly. It then checks trial expiry and whether the product is covered, and throws one of
 * these exception types when a check fails. When no file is found it falls back to trial mode, and
 * a persisted install-details provider supplies the trial expiry date.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Security.Cryptography;

/// <summary>
/// Common base for the licensing failures thrown here, so callers can catch every one of them with
/// a single type. Each constructor only forwards its arguments to the matching LicenseException
/// constructor.
/// </summary>
public class CactusLicenseException : LicenseException
{
    public CactusLicenseException(Type t)
        : base(t)
    {

    }

    public CactusLicenseException(Type t, Object instance)
        : base(t, instance)
    {

    }

    public CactusLicenseException(Type t, Object instance, String message)
        : base(t, instance, message)
    {

    }

    public CactusLicenseException(Type t, Object instance, String message, Exception innerException)
        : base(t, instance, message, innerException)
    {

    }
}

/// <summary>
/// Failure type for an ended trial, kept apart from the other CactusLicenseException subclasses so
/// it can be caught on its own.
/// </summary>
public class ProductTrialExpiredException : CactusLicenseException
{
    public ProductTrialExpiredException(Type t)
        : base(t)
    {

    }

    public ProductTrialExpiredException(Type t, Object instance)
        : base(t, instance)
    {

    }

    public ProductTrialExpiredException(Type t, Object instance, String message)
        : base(t, instance, message)
    {

    }

    public ProductTrialExpiredException(Type t, Object instance, String message, Exception innerException)
        : base(t, instance, message, innerException)
    {

    }
}

/// <summary>
/// Failure type for a license that cannot be located; like its siblings it only forwards its
/// arguments to the base constructors.
/// </summary>
public class LicenseNotFoundException : CactusLicenseException
{
    public LicenseNotFoundException(Type t)
        : base(t)
    {

    }

    public LicenseNotFoundException(Type t, Object instance)
        : base(t, instance)
    {

    }

    public LicenseNotFoundException(Type t, Object instance, String message)
        : base(t, instance, message)
    {

    }

    public LicenseNotFoundException(Type t, Object instance, String message, Exception innerException)
        : base(t, instance, message, innerException)
    {

    }
}

/// <summary>
/// Thrown by CactusLicense when a license file is read but fails validation; unlike its siblings it
/// carries a numeric reason.
/// </summary>
public class InvalidLicenseException : CactusLicenseException
{
    /// <summary>
    /// Set from LicenseData.ReasonForBeingInvalid at the throw site; every constructor assigns it
    /// after the base call, and the codes are not interpreted here.
    /// </summary>
    public int Reason;

    public InvalidLicenseException(Type t, int reason)
        : base(t)
    {
        Reason = reason;
    }

    public InvalidLicenseException(Type t, int reason, Object instance)
        : base(t, instance)
    {
        Reason = reason;
    }

    public InvalidLicenseException(Type t, int reason, Object instance, String message)
        : base(t, instance, message)
    {
        Reason = reason;
    }

    public InvalidLicenseException(Type t, int reason, Object instance, String message, Exception innerException)
        : base(t, instance, message, innerException)
    {
        Reason = reason;
    }
}

/// <summary>
/// Thrown when a valid license does not cover the product name passed to the CactusLicense
/// constructor.
/// </summary>
public class NotValidLicenseForProductExceptiop : CactusLicenseException
{
    public NotValidLicenseForProductExceptiop(Type t)
        : base(t)
    {

    }

    public NotValidLicenseForProductExceptiop(Type t, Object instance)
        : base(t, instance)
    {

    }

    public NotValidLicenseForProductExceptiop(Type t, Object instance, String message)
        : base(t, instance, message)
    {

    }

    public NotValidLicenseForProductExceptiop(Type t, Object instance, String message, Exception innerException)
        : base(t, instance, message, innerException)
    {

    }
}

/// <summary>
/// Thrown by the CactusLicense constructor when a trial license file's expiry date has passed;
/// because the two HC-prefixed types below derive from it, a handler for this type also catches
/// them.
/// </summary>
public class LicenseExpiredException : CactusLicenseException
{
    public LicenseExpiredException(Type t)
        : base(t)
    {

    }

    public LicenseExpiredException(Type t, Object instance)
        : base(t, instance)
    {

    }

    public LicenseExpiredException(Type t, Object instance, String message)
        : base(t, instance, message)
    {

    }

    public LicenseExpiredException(Type t, Object instance, String message, Exception innerException)
        : base(t, instance, message, innerException)
    {

    }
}

/// <summary>
/// Design-time variant of LicenseExpiredException.
/// </summary>
public class HCDesignTimeLicenseExpiredException : LicenseExpiredException
{
    public HCDesignTimeLicenseExpiredException(Type t)
        : base(t)
    {

    }

    public HCDesignTimeLicenseExpiredException(Type t, Object instance)
        : base(t, instance)
    {

    }

    public HCDesignTimeLicenseExpiredException(Type t, Object instance, String message)
        : base(t, instance, message)
    {

    }

    public HCDesignTimeLicenseExpiredException(Type t, Object instance, String message, Exception innerException)
        : base(t, instance, message, innerException)
    {

    }
}

/// <summary>
/// Run-time variant of LicenseExpiredException.
/// </summary>
public class HCRunTimeLicenseExpiredException : LicenseExpiredException
{
    public HCRunTimeLicenseExpiredException(Type t)
        : base(t)
    {

    }

    public HCRunTimeLicenseExpiredException(Type t, Object instance)
        : base(t, instance)
    {

    }

    public HCRunTimeLicenseExpiredException(Type t, Object instance, String message)
        : base(t, instance, message)
    {

    }

    public HCRunTimeLicenseExpiredException(Type t, Object instance, String message, Exception innerException)
        : base(t, instance, message, innerException)
    {

    }
}


/// <summary>
/// Holds the loaded license data and whether the product runs as a trial; file-related failures
/// surface as exceptions from the constructor, so an instance that was built has passed those
/// checks.
/// </summary>
public sealed class CactusLicense : License
{
    private Type _type;
    /// <summary>
    /// Starts true and stays true unless a valid license file marks itself as non-trial.
    /// </summary>
    private bool _trialVersion = true;
    /// <summary>
    /// Created up front so the name, company and key getters have an object to read even when no
    /// file was loaded.
    /// </summary>
    private LicenseData _ld = new LicenseData();
    /// <summary>
    /// Tracks the trial installation; its expiry date drives NumberOfDaysOfTrialLeft.
    /// </summary>
    private PersistedInstallDetailsProvider _persistentDataProvider = PersistedInstallDetailsProvider.Create();

    // constructor for trial version
    private CactusLicense()
    {
        _trialVersion = true;
    }

    /// <summary>
    /// Builds a trial license without looking for any file.
    /// </summary>
    internal static CactusLicense CreateTrialLic() 
    {
        return new CactusLicense();
    }

    internal CactusLicense(Type type, Object instance, String productToCheckLicenseExistsFor, LicenseUsageMode mode)
    {
        _type = type;

        // A null path means no explicit location is configured for this usage mode, which switches
        // the search to isolated storage.
        String licFile = EVSATO.Support.LicensingConfig.GetLicenseFilePath(mode);

        bool licenseFileFound = false;
        if (licFile == null)
        {
            using (IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetMachineStoreForAssembly())
            {
                // Only the first .lic file decides the result: an invalid one throws at once and a
                // valid one ends the loop, so later files are never read.
                foreach (String fileName in isolatedStorage.GetFileNames("*.lic"))
                {
                    using (IsolatedStorageFileStream streamIsolated = new IsolatedStorageFileStream(fileName, FileMode.Open, isolatedStorage))
                    {
                        _ld.DecryptAndValidate(streamIsolated, EVSATO.Support.LicensingConfig.PublicKeyLocator);
                        if(!_ld.IsLicenseValid)
                        {
                            throw new InvalidLicenseException(type, _ld.ReasonForBeingInvalid, instance, "Invalid license file found");
                        }
                        else
                        {
                            licenseFileFound = true;
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            // A configured path that does not exist is not an error; control falls through to the
            // trial branch below.
            if (File.Exists(licFile))
            {
                _ld.DecryptAndValidate(licFile, EVSATO.Support.LicensingConfig.PublicKeyLocator);

                if (!_ld.IsLicenseValid)
                {
                    throw new InvalidLicenseException(type, _ld.ReasonForBeingInvalid, instance, "Invalid license file found");
                }
                else
                {
                    licenseFileFound = true;

                }
            }
        }

        if (licenseFileFound)
        {
            _trialVersion = _ld.Trial;

            // Expiry is checked only for trial licenses; a full license is accepted whatever its
            // ExpiryDate.
            if (_trialVersion)
            {
                if (DateTime.Now > _ld.ExpiryDate)
                {
                    throw new LicenseExpiredException(type, instance, "License expired on " + _ld.ExpiryDate);
                }
            }

            // Runs for trial and full licenses alike, so a valid file still fails when it does not
            // cover the requested product.
            if (!_ld.IsSubProductLicensed(productToCheckLicenseExistsFor))
            {
                throw new NotValidLicenseForProductExceptiop(type, instance, "This is not a valid license for this product.");
            }
        }
        else
        {
            // now check to see if a trial version has been installed...
            _trialVersion = true;

            // With no license file the instance is treated as a trial, and no exception is thrown
            // here even after the persisted trial has expired.
            if (!_persistentDataProvider.HasExpired)
            {
                _persistentDataProvider.GetExpiryDate();
            }
        }
    }

    /// <summary>
    /// Fixed length read from configuration, not from the license data.
    /// </summary>
    public int TrialPeriod
    {
        get
        {
            return EVSATO.Controls.LicensingConfig.TRIAL_PERIOD;
        }
    }

    public String UserName
    {
        get
        {
            if (_ld != null)
            {
                return _ld.Name;
            }
            else
            {
                return "";
            }
        }
    }

    public String OrganisationName
    {
        get
        {
            if (_ld != null)
            {
                return _ld.Company;
            }
            else
            {
                return "";
            }
        }
    }

    public String LicensedToText
    {
        get
        {
            if (_ld != null)
            {
                return _ld.LicensedToText;
            }
            else
            {
                return "";
            }
        }
    }

    public int NumberOfDaysOfTrialLeft
    {
        get
        {
            // Returns -1 for a full license. Otherwise TimeSpan.Days truncates toward zero, so an
            // expiry 2 days 20 hours away gives 2. The date comes from the persisted provider, not
            // from the license file's ExpiryDate.
            if (!_trialVersion)
            {
                return -1;
            }

            return (_persistentDataProvider.GetExpiryDate() - DateTime.Now).Days;
        }
    }

    public bool IsTrialVersion
    {
        get
        {
            return _trialVersion;
        }
    }

    internal bool IsSubProductLicensed(String product)
    {
        return _ld.IsSubProductLicensed(product);
    }

    /// <summary>
    /// Exposes the license ID from the loaded data, or an empty string when there is no data.
    /// </summary>
    public override string LicenseKey
    {
        get 
        {
            if (_ld != null)
            {
                return _ld.ID;
            }

            return "";
        }
    }

    public override void Dispose()
    {
    }
}
