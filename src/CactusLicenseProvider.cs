/*
 * Supplies component licenses through the .NET LicenseProvider mechanism and shows a timed
 * evaluation message box at design time. GetLicense first returns a license cached for the
 * component type and the current usage mode. On a miss it enforces the configured hard-coded
 * expiry dates, optionally runs the persisted install details' expiry check, builds a new
 * CactusLicense and caches it for that mode. The time of the last nag is kept per thread through
 * DATE_LAST_NAG_SHOWN. SaveLicenseFile separately validates a license file and copies it to the
 * configured path or to machine-level isolated storage.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Windows.Forms;
using EVSATO.Forms;

public class CactusLicenseProvider : LicenseProvider
{
    /// <summary>
    /// Licenses cached per component type, kept apart by usage mode so a design-time request never
    /// gets a runtime license or the reverse; both caches live as long as this provider instance.
    /// </summary>
    private Dictionary<Type, CactusLicense> runtimeCollectedLics = new Dictionary<Type, CactusLicense>();
    private Dictionary<Type, CactusLicense> designtimeCollectedLics = new Dictionary<Type, CactusLicense>();
    /// <summary>
    /// Name of the license file written into machine isolated storage when no license file path is
    /// configured.
    /// </summary>
    private static readonly string DEFAULT_ISO_LIC_FILE_NAME = "license.lic";
    static object STATIC;

    /// <summary>
    /// Time the nag was last shown, held in a named thread data slot, so each thread tracks its own
    /// value. The first read on a thread finds the slot empty, stores now, shows the nag at once
    /// and returns now, so the first nag check on any thread always displays the message.
    /// </summary>
    private DateTime DATE_LAST_NAG_SHOWN
    {
        get
        {
            if (System.Threading.Thread.GetData(
                    System.Threading.Thread.GetNamedDataSlot("CactusLicenseProvider.DATE_LAST_NAG_SHOWN"))
                    == null)
            {
                DATE_LAST_NAG_SHOWN = System.DateTime.Now;
                forceShowOfWindowsFormsDesignTimeNag();
                return DateTime.Now;
            }
            else
            {
                return (DateTime)System.Threading.Thread.GetData(
                    System.Threading.Thread.GetNamedDataSlot("CactusLicenseProvider.DATE_LAST_NAG_SHOWN"));
            }
        }
        set
        {
            System.Threading.Thread.SetData(System.Threading.Thread.GetNamedDataSlot("CactusLicenseProvider.DATE_LAST_NAG_SHOWN"), value);
        }
    }


    /// <summary>
    /// Cached licenses are returned first, so only a cache miss reaches the expiry checks; a type
    /// already cached keeps its license even after a hard-coded expiry date passes.
    /// </summary>
    public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
    {
        //check if in Design Mode of Visual Studio. 
        //If so, make another license so we don't conflict with the compiled code copy of license
        if (context.UsageMode == LicenseUsageMode.Designtime
            && designtimeCollectedLics.ContainsKey(type)
            )
        {
            CactusLicense lic;
            lic = designtimeCollectedLics[type];
            // Cached design-time licenses go through the timed nag on every request; that method
            // tests only elapsed time, not whether the license is a trial.
            showWindowsFormsDesignTimeNagIfTrialAndTimeWindowExpired(lic);
            return lic;
        }

        //cache licenses, because I think LicenseProvide's are singleton, and Licens eobjects are subject to be DISPOSED
        //there for cache Lic object. 
        if (context.UsageMode == LicenseUsageMode.Runtime
            && runtimeCollectedLics.ContainsKey(type)
            )
        {
            return runtimeCollectedLics[type];
        }
        else
        {
            #region HARD-CODED DESIGN/RUN-TIME ISSUES
            //HARD-CODING OF DESIGN TIME/ RUN TIME 
            if (context.UsageMode == LicenseUsageMode.Designtime
                && DateTime.Now > LicensingConfig.HardCodedDesignTimeExpiry)
            {
                // A design-time request after the hard-coded design-time expiry fails here with an
                // exception rather than returning a license, whatever allowExceptions says; the
                // runtime check below works the same way.
                throw new HCDesignTimeLicenseExpiredException(type, instance,
                    "License coded to expire on " + LicensingConfig.HardCodedDesignTimeExpiry);
            }

            if (context.UsageMode == LicenseUsageMode.Runtime
                && DateTime.Now > LicensingConfig.HardCodedRunTimeExpiry)
            {
                throw new HCRunTimeLicenseExpiredException(type, instance,
                    "License coded to expire on " + LicensingConfig.HardCodedRunTimeExpiry);
            }
            #endregion HARD-CODED DESIGN/RUN-TIME ISSUES


            #region ISO STORAGE
            if (LicensingConfig.ShouldUserIsoStorageFunctionality)
            {
                // Runs the persisted install details' expiry check before the new license is
                // built.
                PersistedInstallDetailsProvider.Create().ExpireIfExpiryDateExceeded();
            }
            #endregion ISO STORAGE

            // The product to check depends on the usage mode, so design-time and runtime licenses
            // can be tied to different products.
            string productToCheckFor = EVSATO.Support.LicensingConfig.GetProductToCheckFor(context.UsageMode);
            CactusLicense license = new CactusLicense(type, instance, productToCheckFor, context.UsageMode);

            if (STATIC == null)
            {
                STATIC = "SOMETHING";
            }

            // A newly built design-time license nags only when it is a trial version; runtime
            // requests never show the nag.
            if (license.IsTrialVersion && context.UsageMode == LicenseUsageMode.Designtime)
            {
                showWindowsFormsDesignTimeNagIfTrialAndTimeWindowExpired(license);
            }
            // Caching by mode lets later requests for the same type skip construction and the
            // expiry checks.
            if (context.UsageMode == LicenseUsageMode.Runtime)
            {
                runtimeCollectedLics[type] = license;
            }
            if (context.UsageMode == LicenseUsageMode.Designtime)
            {
                designtimeCollectedLics[type] = license;
            }
            return license;
        }
    }

    protected void showWindowsFormsDesignTimeNagIfTrialAndTimeWindowExpired(CactusLicense lic)
    {

        // Example: with a 30-minute interval and the last nag at 10:00, a check at 10:29 shows
        // nothing and one at 10:30 shows the message again. The first check on a thread reads
        // DATE_LAST_NAG_SHOWN, which shows the nag itself and yields now, so that difference is
        // about zero.
        if ((DateTime.Now - DATE_LAST_NAG_SHOWN) >= new System.TimeSpan(0, LicensingConfig.DesignTimeLicensingNagIntervalInMinutes, 0))
        {
            forceShowOfWindowsFormsDesignTimeNag();
        }
    }


    /// <summary>
    /// Builds the message from the configured product name and purchasing address, blocks on a
    /// modal message box, then restarts the interval from the moment the box is closed.
    /// </summary>
    private void forceShowOfWindowsFormsDesignTimeNag()
    {
        string message = string.Format("You are currently using an evaluation version of {0}.",
            LicensingConfig.DesignTimeLicensingNagProductName);
        message = message + "\n\nPlease visit " + LicensingConfig.DesignTimeLicensingNagVisitUrl + " for purchasing information.";

        MessageBox.Show(
            message,
            LicensingConfig.DesignTimeLicensingNagProductName,
            MessageBoxButtons.OK,
            MessageBoxIcon.Asterisk
            );
        DATE_LAST_NAG_SHOWN = System.DateTime.Now; ;
    }


    /// <summary>
    /// Validates the license file at filePath with the configured public key locator and, if it is
    /// valid, installs it for the given usage mode. A missing file or an invalid license raises
    /// ApplicationException, and validation failures propagate unchanged.
    /// </summary>
    internal static void SaveLicenseFile(string filePath, LicenseUsageMode licusageMode)
    {
        if (File.Exists(filePath))
        {
            FileInfo fi = new FileInfo(filePath);
            string filename = EVSATO.Support.LicensingConfig.GetLicenseFilePath(licusageMode);


            LicenseData l = new LicenseData();
            try
            {
                l.DecryptAndValidate(filePath, EVSATO.Support.LicensingConfig.PublicKeyLocator);

                if (l.IsLicenseValid == true)
                {
                    // A null configured path sends the license to machine-level isolated storage
                    // for this assembly, under DEFAULT_ISO_LIC_FILE_NAME.
                    if (filename == null)
                    {
                        using (IsolatedStorageFile isoStore = IsolatedStorageFile.GetMachineStoreForAssembly())
                        {
                            // Get the set of files stored in the current IsolatedStorageFile.
                            string[] fileNames = isoStore.GetFileNames("*");

                            // Iterate over the array of file names.
                            foreach (string entry in fileNames)
                            {
                                // Any existing license file in the store is deleted before the new
                                // one is written.
                                if (entry == DEFAULT_ISO_LIC_FILE_NAME)
                                {
                                    isoStore.DeleteFile(DEFAULT_ISO_LIC_FILE_NAME);
                                }
                            }

                            using (IsolatedStorageFileStream f = new IsolatedStorageFileStream(DEFAULT_ISO_LIC_FILE_NAME,
                                FileMode.Create, isoStore))
                            {
                                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                                {
                                    // The whole source file is read into one buffer sized to its
                                    // length, then written to the isolated storage stream in a
                                    // single call.
                                    byte[] b = new byte[fs.Length];
                                    fs.Read(b, 0, b.Length);
                                    f.Write(b, 0, b.Length);
                                }
                            }
                        }
                    }
                    else
                    {

                        FileInfo tofi = new FileInfo(filename);
                        // File.Copy without overwrite fails if the target exists, so the old file
                        // is made writable and deleted first; a read-only flag would block the
                        // delete.
                        if (File.Exists(tofi.FullName))
                        {
                            FileInfo tofiattr = new FileInfo(tofi.FullName);
                            tofiattr.IsReadOnly = false;
                            File.Delete(tofi.FullName);
                        }

                        File.Copy(filePath, tofi.FullName);
                    }
                }
                else
                {
                    throw new ApplicationException(filePath + " is not a valid license.");
                }
            }
            catch (Exception)
            {
                // Rethrowing with a bare throw keeps the original stack trace.
                throw;
            }
        }
        else
        {
            throw new ApplicationException("Error changing to license file " + filePath + ". File does not exist");
        }

    }

}
