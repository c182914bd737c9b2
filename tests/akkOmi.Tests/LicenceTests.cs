/*
 * Checks licensing. With no licence file at the runtime path the program runs as a trial. A file
 * that fails signature validation is neither saved nor accepted. The isolated-storage trial
 * tracker starts a 15-day period when installed. Each test removes what it creates, so the licence
 * path and the tracker start empty for the other tests.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using EVSATO.akkOmi;
using Xunit;

namespace akkOmi.Tests
{
    public class LicenceTests
    {
        private static readonly string LicenceFile = EVSATO.Support.LicensingConfig.GetLicenseFilePath(LicenseUsageMode.Runtime);

        /// <summary>
        /// A file past the 128-byte signature that no key signed.
        /// </summary>
        private static string writeUnsignedFile(TempConfig config)
        {
            // Seed 1 produces the same 300 bytes on every run.
            byte[] bytes = new byte[300];
            new Random(1).NextBytes(bytes);
            string path = Path.Combine(config.Folder, "unsigned.lic");
            File.WriteAllBytes(path, bytes);
            return path;
        }

        [Fact]
        public void WithNoLicenceFile_TheProgramRunsAsATrial()
        {
            // This is a precondition for the class: the machine running the tests holds no licence
            // file.
            Assert.False(File.Exists(LicenceFile));

            Assert.True(App.Instance.Lic.IsTrialVersion);
        }

        [Fact]
        public void ALicenceFileThatFailsValidation_IsRefused()
        {
            using (TempConfig config = new TempConfig())
            {
                string unsigned = writeUnsignedFile(config);

                // Saving the bad file throws and leaves nothing at the licence path.
                Assert.Throws<ApplicationException>(() => CactusLicenseProvider.SaveLicenseFile(unsigned, LicenseUsageMode.Runtime));
                Assert.False(File.Exists(LicenceFile));

                // The file is copied straight into place so that the validation in the
                // CactusLicense constructor is reached.
                File.Copy(unsigned, LicenceFile);
                try
                {
                    Assert.Throws<InvalidLicenseException>(() => new CactusLicense(typeof(LicensedComponent), null, "akkOmi", LicenseUsageMode.Runtime));
                }
                finally
                {
                    // The file is removed even when the assertion fails, so the trial test still
                    // finds no file.
                    File.Delete(LicenceFile);
                }
            }
        }

        [Fact]
        public void TrialTracker_ExpiresTheTrialPeriodAfterInstallation()
        {
            IsoStorer tracker = new IsoStorer();
            using (IsolatedStorageFile store = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null, typeof(IsoStorer).Assembly.Evidence, null))
            {
                // The tracker is cleared first, so one left by an earlier run cannot decide the
                // dates.
                deleteTracker(store);
                try
                {
                    Assert.Equal(DateTime.MinValue, tracker.GetInstallationDate());
                    Assert.Equal(DateTime.MinValue, tracker.GetExpiryDate());
                    // With no tracker, both dates are MinValue and the trial counts as expired.
                    Assert.True(tracker.HasExpired);

                    tracker.InstallRegCode();

                    Assert.Equal(DateTime.Today, tracker.GetInstallationDate());
                    // The expiry is 15 days after installation, so installing on 1 March gives 16
                    // March.
                    Assert.Equal(DateTime.Today.AddDays(15), tracker.GetExpiryDate());
                    Assert.False(tracker.HasExpired);
                }
                finally
                {
                    deleteTracker(store);
                }
            }
        }

        private static void deleteTracker(IsolatedStorageFile store)
        {
            string name = EVSATO.Controls.LicensingConfig.IsolatedStorageTrialTrackerFileName;
            // The name is checked first, so a missing file is never deleted.
            if (store.GetFileNames(name).Length > 0)
            {
                store.DeleteFile(name);
            }
        }
    }
}
