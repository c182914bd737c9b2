/*
 * Runs the app as a single-instance Windows Forms application. At startup it installs exception
 * handlers, shows the splash, and moves stored user settings forward when the assembly version
 * changes, then opens the main form.
 */
using System;
using System.Diagnostics;
using System.Security;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic.ApplicationServices;

using System.Windows.Forms;

using System.Reflection;

namespace EVSATO.akkOmi
{
    internal class App : Microsoft.VisualBasic.ApplicationServices.WindowsFormsApplicationBase
    {
        private static App _Instance;

        private LicensedComponent _lic;

        /// <summary>
        /// Builds the licensed component on first access and returns its license from then on.
        /// </summary>
        internal CactusLicense Lic
        {
            get
            {
                if (this._lic == null)
                {
                    this._lic = new LicensedComponent();
                }
                return this._lic.Lic;
            }
        }

        internal static App Instance
        {
            [System.Diagnostics.DebuggerHidden()]
            get
            {
                if (_Instance == null)
                {
                    _Instance = new App();
                }
                return _Instance;
            }
        }

        [System.Diagnostics.DebuggerStepThrough()]
        internal App()
        {
            // A second launch is routed to the running instance, and the splash stays up for at
            // least 4000 ms.
            this.IsSingleInstance = true;
            this.MinimumSplashScreenDisplayTime = 4000;
        }

        protected override bool OnStartup(Microsoft.VisualBasic.ApplicationServices.StartupEventArgs eventArgs)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // The handlers are installed before the splash and settings upgrade, so failures
                // in those steps are reported as well.
                EVSATO.AppFramework.ExceptionReporting.ExceptionManager.Instance.SetupExceptionHandlers();

                EVSATO.akkOmi.Forms.frmSplash appSplash = new EVSATO.akkOmi.Forms.frmSplash();
                appSplash.FadeInAndOut();
                App.upgradeApplicationSettings();
            }
            finally
            {
                // The finally block puts the cursor back even if startup throws.
                Cursor.Current = Cursors.Default;
            }
            return base.OnStartup(eventArgs);
        }

        private static void upgradeApplicationSettings()
        {
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // if this version of the software has not updated the settings then upgrade them now
            if (Settings.Default.ApplicationVersion != version)
            {
                Settings.Default.Upgrade();
                Settings.Default.ApplicationVersion = version;
            }
        }

        protected override void OnCreateMainForm()
        {
            // The main form has to be assigned before the base call so that the framework opens
            // it.
            this.MainForm = new EVSATO.akkOmi.Forms.frmMain();
            base.OnCreateMainForm();
        }

    }

}
