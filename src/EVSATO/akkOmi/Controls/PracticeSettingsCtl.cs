/*
 * Loads GeneralSettings from akkOmiApp.Instance in the constructor and fills five text boxes;
 * SaveChanges copies the boxes into a newly fetched settings object and serialises it through
 * ConfigFileManager. Only the address is reshaped: split on the token into lines when loading and
 * joined with it when saving, so an unedited address is stored exactly as it was read. Font size
 * stays text and is not checked.
 */
using System;
using System.Windows.Forms;

namespace EVSATO.akkOmi.Controls
{
    /// <summary>
    /// Edits the practice's details in GeneralSettings.xml. The address is shown one line per line
    /// and stored with [newline] tokens between the lines.
    /// </summary>
    public class PracticeSettingsCtl : System.Windows.Forms.UserControl, ISupportSaving
    {
        /// <summary>
        /// Used for both the split and the join; changing it on one side only would break the round
        /// trip.
        /// </summary>
        private const string NEWLINE_TOKEN = "[newline]";

        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.Label lblFont;
        private System.Windows.Forms.TextBox txtFont;
        private System.Windows.Forms.Label lblFontSize;
        private System.Windows.Forms.TextBox txtFontSize;
        private System.Windows.Forms.Label lblPathToLogo;
        private System.Windows.Forms.TextBox txtPathToLogo;
        private System.Windows.Forms.Label lblPathToClientFolders;
        private System.Windows.Forms.TextBox txtPathToClientFolders;

        public PracticeSettingsCtl()
        {
            InitializeComponent();

            GeneralSettings settings = akkOmiApp.Instance.GetSettings();
            // For example "A[newline]B" gives the two lines "A" and "B"; an address with no token
            // gives a single line.
            txtAddress.Lines = settings.Address.Split(new string[] { NEWLINE_TOKEN }, StringSplitOptions.None);
            txtFont.Text = settings.Font;
            txtFontSize.Text = settings.FontSize;
            txtPathToLogo.Text = settings.PathToLogo;
            txtPathToClientFolders.Text = settings.PathToClientFolders;
        }

        /// <summary>
        /// Writes the panel's values into GeneralSettings.xml; the period definitions stay as they
        /// are in the file.
        /// </summary>
        public void SaveChanges()
        {
            // Only the five fields below are overwritten; every other member is saved as
            // GetSettings returned it.
            GeneralSettings settings = akkOmiApp.Instance.GetSettings();
            settings.Address = string.Join(NEWLINE_TOKEN, txtAddress.Lines);
            settings.Font = txtFont.Text;
            settings.FontSize = txtFontSize.Text;
            settings.PathToLogo = txtPathToLogo.Text;
            settings.PathToClientFolders = txtPathToClientFolders.Text;

            new ConfigFileManager().SaveObjectToFile(akkOmiApp.XmlFileNames.SettingsFile, settings);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.lblAddress = new System.Windows.Forms.Label();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.lblFont = new System.Windows.Forms.Label();
            this.txtFont = new System.Windows.Forms.TextBox();
            this.lblFontSize = new System.Windows.Forms.Label();
            this.txtFontSize = new System.Windows.Forms.TextBox();
            this.lblPathToLogo = new System.Windows.Forms.Label();
            this.txtPathToLogo = new System.Windows.Forms.TextBox();
            this.lblPathToClientFolders = new System.Windows.Forms.Label();
            this.txtPathToClientFolders = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblAddress
            // 
            this.lblAddress.AutoSize = true;
            this.lblAddress.Location = new System.Drawing.Point(10, 11);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.TabIndex = 0;
            this.lblAddress.Text = "Practice address:";
            // 
            // txtAddress
            // 
            this.txtAddress.AcceptsReturn = true;
            this.txtAddress.Location = new System.Drawing.Point(13, 27);
            this.txtAddress.Multiline = true;
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtAddress.Size = new System.Drawing.Size(510, 90);
            this.txtAddress.TabIndex = 1;
            // 
            // lblFont
            // 
            this.lblFont.AutoSize = true;
            this.lblFont.Location = new System.Drawing.Point(10, 127);
            this.lblFont.Name = "lblFont";
            this.lblFont.TabIndex = 2;
            this.lblFont.Text = "Font:";
            // 
            // txtFont
            // 
            this.txtFont.Location = new System.Drawing.Point(13, 143);
            this.txtFont.Name = "txtFont";
            this.txtFont.Size = new System.Drawing.Size(250, 20);
            this.txtFont.TabIndex = 3;
            // 
            // lblFontSize
            // 
            this.lblFontSize.AutoSize = true;
            this.lblFontSize.Location = new System.Drawing.Point(280, 127);
            this.lblFontSize.Name = "lblFontSize";
            this.lblFontSize.TabIndex = 4;
            this.lblFontSize.Text = "Font size:";
            // 
            // txtFontSize
            // 
            this.txtFontSize.Location = new System.Drawing.Point(283, 143);
            this.txtFontSize.Name = "txtFontSize";
            this.txtFontSize.Size = new System.Drawing.Size(80, 20);
            this.txtFontSize.TabIndex = 5;
            // 
            // lblPathToLogo
            // 
            this.lblPathToLogo.AutoSize = true;
            this.lblPathToLogo.Location = new System.Drawing.Point(10, 173);
            this.lblPathToLogo.Name = "lblPathToLogo";
            this.lblPathToLogo.TabIndex = 6;
            this.lblPathToLogo.Text = "Logo folder:";
            // 
            // txtPathToLogo
            // 
            this.txtPathToLogo.Location = new System.Drawing.Point(13, 189);
            this.txtPathToLogo.Name = "txtPathToLogo";
            this.txtPathToLogo.Size = new System.Drawing.Size(510, 20);
            this.txtPathToLogo.TabIndex = 7;
            // 
            // lblPathToClientFolders
            // 
            this.lblPathToClientFolders.AutoSize = true;
            this.lblPathToClientFolders.Location = new System.Drawing.Point(10, 219);
            this.lblPathToClientFolders.Name = "lblPathToClientFolders";
            this.lblPathToClientFolders.TabIndex = 8;
            this.lblPathToClientFolders.Text = "Client folders:";
            // 
            // txtPathToClientFolders
            // 
            this.txtPathToClientFolders.Location = new System.Drawing.Point(13, 235);
            this.txtPathToClientFolders.Name = "txtPathToClientFolders";
            this.txtPathToClientFolders.Size = new System.Drawing.Size(510, 20);
            this.txtPathToClientFolders.TabIndex = 9;
            // 
            // PracticeSettingsCtl
            // 
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.lblFont);
            this.Controls.Add(this.txtFont);
            this.Controls.Add(this.lblFontSize);
            this.Controls.Add(this.txtFontSize);
            this.Controls.Add(this.lblPathToLogo);
            this.Controls.Add(this.txtPathToLogo);
            this.Controls.Add(this.lblPathToClientFolders);
            this.Controls.Add(this.txtPathToClientFolders);
            this.Name = "PracticeSettingsCtl";
            this.Size = new System.Drawing.Size(533, 312);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
