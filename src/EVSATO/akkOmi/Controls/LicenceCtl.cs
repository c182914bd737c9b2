/*
 * Reads App.Instance.Lic once, in the constructor, to choose the status text: an evaluation notice
 * for a trial licence, otherwise the licensee's text. The install button lets the user pick a
 * licence file and passes it to CactusLicenseProvider.SaveLicenseFile. The status label is not
 * updated after an install; the message asks for a restart instead.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace EVSATO.akkOmi.Controls
{
    /// <summary>
    /// Shows whether the program runs as an evaluation or who it is licensed to, and installs a
    /// licence file.
    /// </summary>
    public class LicenceCtl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnInstall;

        public LicenceCtl()
        {
            InitializeComponent();

            // The status is fixed here, so a licence installed later only shows once the control
            // is built again.
            CactusLicense lic = App.Instance.Lic;
            if (lic.IsTrialVersion)
            {
                lblStatus.Text = "This is an evaluation version of " + Application.ProductName + ".";
            }
            else
            {
                lblStatus.Text = "Licensed to " + lic.LicensedToText;
            }
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Choose the licence file";
                dialog.Filter = "Licence Files|*.lic|All Files|*.*";

                // Cancelling the dialog returns without touching the licence.
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                try
                {
                    CactusLicenseProvider.SaveLicenseFile(dialog.FileName, LicenseUsageMode.Runtime);
                    MessageBox.Show("The licence was installed. Please restart " + Application.ProductName + ".", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("The licence could not be installed.\n\nMessage was: " + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnInstall = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(10, 11);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(510, 40);
            this.lblStatus.TabIndex = 0;
            // 
            // btnInstall
            // 
            this.btnInstall.Location = new System.Drawing.Point(13, 60);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(110, 23);
            this.btnInstall.TabIndex = 1;
            this.btnInstall.Text = "Install licence...";
            this.btnInstall.UseVisualStyleBackColor = true;
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // LicenceCtl
            // 
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnInstall);
            this.Name = "LicenceCtl";
            this.Size = new System.Drawing.Size(533, 295);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
