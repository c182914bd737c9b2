/*
 * Shared helpers for the tests. TempConfig points Settings.Default.ServerPath at a fresh folder
 * holding a copy of the configuration, and TrialBalance is the sample import file. The static
 * helpers set the culture and dismiss modal boxes. Parallel runs are turned off for the assembly
 * because the tests change process-wide state: the server path, ColourManager's mode, the licence
 * file and Application.Idle handlers.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EVSATO.akkOmi;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace akkOmi.Tests
{
    /// <summary>
    /// A temporary folder that the server location points at while a test runs, filled with a copy
    /// of the shipped configuration.
    /// </summary>
    sealed class TempConfig : IDisposable
    {
        /// <summary>
        /// A new GUID in "N" form (32 hex digits, no hyphens) keeps each instance's folder unique.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "akkOmiTests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The field initialiser runs before the constructor changes the path, so Dispose can
        /// restore the original value.
        /// </summary>
        private readonly string _serverPath = Settings.Default.ServerPath;

        public TempConfig()
        {
            Directory.CreateDirectory(Folder);
            // Only files at the top of the config folder are copied, not subfolders.
            foreach (string file in Directory.GetFiles(ConfigFileManager.ConfigFolder))
            {
                File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
            }
            Settings.Default.ServerPath = Folder;
        }

        /// <summary>
        /// Write overwrites a file of the same name, which lets a test replace a copied
        /// configuration file.
        /// </summary>
        public string Write(string fileName, string text)
        {
            string path = Path.Combine(Folder, fileName);
            File.WriteAllText(path, text);
            return path;
        }

        public void Dispose()
        {
            Settings.Default.ServerPath = _serverPath;
            // The folder is deleted recursively, after the path has been restored.
            Directory.Delete(Folder, true);
        }
    }

    static class TestSupport
    {
        /// <summary>
        /// The trailing comma on each line leaves an empty last column. The 4000 description holds
        /// a quoted comma, and the line with no account number belongs to the 4000 line above it.
        /// </summary>
        public const string TrialBalance =
            "Account,Description,Year End 31/03/2020,Year End 31/03/2019,Year End 31/03/2018,\n" +
            "0010,Freehold property,50000,50000,50000,\n" +
            "1200,Bank current account,15000,9000,4000,\n" +
            "1230,Petty cash,500,300,200,\n" +
            "2100,Trade creditors,-9000,-8000,-7000,\n" +
            "4000,\"Sales - UK, retail\",-80000,-70000,-60000,\n" +
            ",Sales adjustments,-20000,-10000,-5000,\n" +
            "5000,Purchases,40000,35000,30000,\n" +
            "7000,Wages,20000,18000,15000,\n" +
            "7100,Rent,6000,6000,6000,\n" +
            "8000,Sundry expenses,4000,3000,2000,\n" +
            "9000,Corporation tax,3000,2500,1500,\n";

        public static void UseBritishDates()
        {
            // Only the current thread's culture changes, so "31/03/2020" is read day first.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
        }

        /// <summary>
        /// Runs the action while closing every modal box it opens, so that a test never waits on
        /// one.
        /// </summary>
        public static void CloseBoxesDuring(Action action)
        {
            EventHandler closeBoxes = (sender, e) =>
            {
                // The modal forms are copied to a list first, because closing one changes
                // Application.OpenForms.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    form.Close();
                }
            };
            // Idle is raised while a modal box runs its own message loop, so each box is closed
            // soon after it is shown.
            Application.Idle += closeBoxes;
            try
            {
                action();
            }
            finally
            {
                // The handler is detached even if the action throws, so boxes shown by later code
                // stay open.
                Application.Idle -= closeBoxes;
            }
        }
    }
}
