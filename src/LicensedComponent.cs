using System.Windows.Forms;
using System.ComponentModel;

using EVSATO;


/// <summary>
/// Base class of the licensed component, its basically a dummy class that just triggers the operation of the license provider
/// </summary>
[LicenseProvider(typeof(CactusLicenseProvider))]
class LicensedComponent
{
    internal CactusLicense Lic;

    internal LicensedComponent()
    {
        try
        {
            // Validate throws when no valid licence is found, so Lic is only assigned here on
            // success.
            Lic = (CactusLicense)LicenseManager.Validate(typeof(LicensedComponent), this);

        }
        catch (CactusLicenseException ex)
        {
            // A bad licence file never stops the program; the user is told and the trial licence
            // is used instead.
            MessageBox.Show("There was a problem with the licence file, " + Application.ProductName + " will run in evaluation mode.\n\nMessage was: " + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            Lic = CactusLicense.CreateTrialLic();
        }

    }
}
