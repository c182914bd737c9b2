/*
 * Main window that turns a client's trial balance CSV into a report. The file path comes from the
 * Browse dialog or the text box, and analyseDataFile checks it and reads it through
 * akkOmiApp.Instance.CheckInputFile into _res. The number of periods found then decides which
 * period combos are enabled and whether Generate is allowed. btnGenerate_Click first saves every
 * control in _controlsWhichSave, then passes _res together with the chosen labels, client name,
 * output folder and server path to ReportEngine. Tab changes, closing and the server-path box save
 * their settings as the user moves about, and the colour checkbox sets the static
 * ColourManager.ColourMode.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MsgBox = System.Windows.Forms.MessageBox;
using System.Data.OleDb;
using System.Collections.Generic;
using PdfSharp.Charting.Renderers;

using EVSATO.akkOmi.Controls;

namespace EVSATO.akkOmi.Forms
{
	public class frmMain : System.Windows.Forms.Form
	{
		#region fields
 
		/// <summary>
		/// Split from the chosen path by analyseDataFile; the directory part must exist or analysis
		/// stops.
		/// </summary>
		private string		_clientTBFileName;
		private string		_clientTBFilePath;

		/// <summary>
		/// Result of CheckInputFile for the file analysed last; btnGenerate_Click reads its Data
		/// and Periods, and Generate is only enabled after a read that found at least one period.
		/// </summary>
		private akkOmiApp.CheckInputFileResults _res;
	
		/// <summary>
		/// Filled on the first browse from the settings file's PathToClientFolders and kept for the
		/// form's life; if that value is empty the file is read again on the next browse.
		/// </summary>
		private string _initialDirectory;
		/// <summary>
		/// Tab that was selected before the latest tab change; null until the first change.
		/// </summary>
		private System.Windows.Forms.TabPage _PreviousPage;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtClientName;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cmbFinancialYear0;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox cmbFinancialYear1;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox cmbFinancialYear2;
		private System.Windows.Forms.Button btnGenerate;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txtClientTBFileLocation;
		private System.Windows.Forms.Button btnBrowseServerLocation;
		private System.Windows.Forms.TextBox txtServerLocation;
		private System.Windows.Forms.TabControl tbcMain;
		private System.Windows.Forms.TabPage tpReport;
		private System.Windows.Forms.TabPage tpAdvanced;
		private System.Windows.Forms.Label lblTwoReportingPeriodsAgoEndDate;
		private System.Windows.Forms.Label lblPreviousReportingPeriodEnd;
		private System.Windows.Forms.Label lblCurrentReportingPeriodEnd;
		private System.Windows.Forms.TabPage tpMappings;
		private EVSATO.akkOmi.Controls.MappingsViewerCtl mappingsViewerCtl1;
		private System.Windows.Forms.TabPage tpReportGroups;
		private EVSATO.akkOmi.Controls.ChartGroupCtls chartGroupCtls1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox chkGenerateInColour;
		private System.Windows.Forms.TabPage tpLicence;
		private System.Windows.Forms.TabPage tpPractice;
		private EVSATO.akkOmi.Controls.LicenceCtl licenceCtl2;
		private EVSATO.akkOmi.Controls.PracticeSettingsCtl practiceSettingsCtl2;

        /// <summary>
        /// Controls saved before each report and when the form closes; the constructor registers
        /// only practiceSettingsCtl2.
        /// </summary>
        private List<ISupportSaving> _controlsWhichSave = new List<ISupportSaving>();


		#endregion

		#region constructors
		public frmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Client name and period controls stay disabled until a file has been analysed
			// successfully.
			txtClientName.Enabled = false;

			this.Text = Application.ProductName;
			cmbFinancialYear0.Enabled = false;
			cmbFinancialYear1.Enabled = false;
			cmbFinancialYear2.Enabled = false;
			btnGenerate.Enabled = false;

			// Each combo is bound to its own copy of PeriodDefintions, as GetSettings reads the file
			// each time; the designer items on the second and third are replaced by it.
			cmbFinancialYear0.DataSource = akkOmiApp.Instance.GetSettings().PeriodDefintions;
			cmbFinancialYear1.DataSource = akkOmiApp.Instance.GetSettings().PeriodDefintions;
			cmbFinancialYear2.DataSource = akkOmiApp.Instance.GetSettings().PeriodDefintions;
			
            // Replaces the designer's default server path with the one saved in application
            // settings.
            txtServerLocation.Text = Settings.Default.ServerPath;

			chkGenerateInColour.CheckedChanged += new EventHandler(chkGenerateInColour_CheckedChanged);

            _controlsWhichSave.Add(practiceSettingsCtl2);



			// Called once here so ColourManager matches the checkbox's initial unchecked state
			// (black and white) before the user touches it.
			updateColourMode();
		}

		void chkGenerateInColour_CheckedChanged(object sender, EventArgs e)
		{
			updateColourMode();
		}

		/// <summary>
		/// ColourManager.ColourMode is static, so this sets the mode for every report generated
		/// afterwards.
		/// </summary>
		void updateColourMode()
		{
			if ( chkGenerateInColour.Checked )
				ColourManager.ColourMode = ColourManager.eColourMode.Colour;
			else
				ColourManager.ColourMode = ColourManager.eColourMode.BlackAndWhite;

            
		}
		#endregion

		#region event handlers
		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			// wait
			this.Cursor = Cursors.WaitCursor;
			using (OpenFileDialog myDialog = new OpenFileDialog())
			{
				
				// Any failure while reading the settings file is swallowed, so the dialog still
				// opens, just without an initial directory.
				try
				{
					if ( String.IsNullOrEmpty(_initialDirectory) )
					{
						ConfigFileManager mgr = new ConfigFileManager();

                        GeneralSettings settings = (GeneralSettings)mgr.GetObjectFromFile(akkOmiApp.XmlFileNames.SettingsFile, typeof(GeneralSettings));

						_initialDirectory = settings.PathToClientFolders;
					}

					if ( !String.IsNullOrEmpty(_initialDirectory) )
					{
						myDialog.InitialDirectory = _initialDirectory;
					}
				}
				
				catch( Exception )
				{
				}

				myDialog.Title = "Choose the csv file that represents the client's TB";
				myDialog.Filter = "CSV Files|*.csv|All Files|*.*";

				myDialog.AddExtension = true;


				// not wait
				this.Cursor = Cursors.Default;

				if(myDialog.ShowDialog() == DialogResult.OK)
				{
					try
					{
						// wait
						this.Cursor = Cursors.WaitCursor;

						analyseDataFile( myDialog.FileName );
					}
					finally
					{
						// not wait
						this.Cursor = Cursors.Default;
					}
				}
			}
		}

		/// <summary>
		/// Called from Browse and from both the Leave and Validated events of the path box. Leave
		/// fires before Validated, so a path typed by hand is analysed twice when focus moves on.
		/// Each failed check shows its own message and returns early.
		/// </summary>
		private void analyseDataFile(string fileNameAndPath)
		{
			try
			{
				// parse the directory name from the file with path
				_clientTBFilePath = Path.GetDirectoryName(fileNameAndPath);
			}
			catch(Exception)
			{
				MsgBox.Show("The path doesn't exist, please choose another path.", "The path doesn't exist", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			try
			{
				// parse the file name from the file with path
				_clientTBFileName = Path.GetFileName(fileNameAndPath);
			}
			catch(Exception)
			{
				MsgBox.Show("The file doesn't exist, please choose another file.", "The file doesn't exist", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// check to see if the path exists
			if(!Directory.Exists(_clientTBFilePath))
			{
				MsgBox.Show("The path doesn't exist, please choose another path.", "The path doesn't exist", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}  
			// check to see if the file exists

			if ( !File.Exists(fileNameAndPath) )
			{
				MsgBox.Show("The file doesn't exist, please choose another file.", "The file doesn't exist", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
	
			}

			// Setting Text from code does not raise Leave, so this does not re-enter
			// analyseDataFile.
			txtClientTBFileLocation.Text=fileNameAndPath;

            // Cleared first so a failed read leaves null rather than the previous file's result.
            // If CheckInputFile throws, its message is shown and then the null check below shows a
            // second message.
            _res = null;
            
            try
            {
                _res = akkOmiApp.Instance.CheckInputFile(fileNameAndPath);

                
            }
            catch(Exception ex)
            {
                MsgBox.Show(ex.Message, Application.ProductName,MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            if ( _res==null)
            {
                btnGenerate.Enabled = false;
                MsgBox.Show("There was a problem reading the file. Please Browse to it again.", "Problem reading the file", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

			txtClientName.Enabled = true;
			
			// Setting SelectedIndex 0 on an empty list throws, so each bound PeriodDefintions list
			// needs at least one entry.
			cmbFinancialYear0.SelectedIndex = 0;
			cmbFinancialYear1.SelectedIndex = 0;
			cmbFinancialYear2.SelectedIndex = 0;


			btnGenerate.Enabled = true;

			// Default report name, e.g. "C:\tb\smith ltd.csv" gives "SMITH LTD".
			txtClientName.Text = Path.GetFileNameWithoutExtension(fileNameAndPath).ToUpper(); 

            

			// Periods[0] is the current period, [1] the previous and [2] the one before that. With
			// more than three, only the first three are shown.
			if ( _res.Periods.Count == 0 )
			{
				lblCurrentReportingPeriodEnd.Text = "No financial period";
				lblPreviousReportingPeriodEnd.Text = "No financial period";
				lblTwoReportingPeriodsAgoEndDate.Text = "No financial period";

				cmbFinancialYear0.Enabled = false;
				cmbFinancialYear1.Enabled = false;
				cmbFinancialYear2.Enabled = false;

				MsgBox.Show("There appears to be no Financial Periods, please check the file",
					"No Financial Periods",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);

				btnGenerate.Enabled = false;
			}
			else
			{

				if ( _res.Periods.Count >= 3 ) 
				{
					lblCurrentReportingPeriodEnd.Text = _res.Periods[0].ToShortDateString();
					lblPreviousReportingPeriodEnd.Text = _res.Periods[1].ToShortDateString();
				    lblTwoReportingPeriodsAgoEndDate.Text = _res.Periods[2].ToShortDateString();

					cmbFinancialYear0.Enabled = true;
					cmbFinancialYear1.Enabled = true;
					cmbFinancialYear2.Enabled = true;
				}
				else if ( _res.Periods.Count == 2 ) 
				{
					lblCurrentReportingPeriodEnd.Text = _res.Periods[0].ToShortDateString();
					lblPreviousReportingPeriodEnd.Text = _res.Periods[1].ToShortDateString();
					lblTwoReportingPeriodsAgoEndDate.Text = "No financial period";

					cmbFinancialYear0.Enabled = true;
					cmbFinancialYear1.Enabled = true;
					cmbFinancialYear2.Enabled = false;

					
				}
				else
				{
					lblCurrentReportingPeriodEnd.Text = _res.Periods[0].ToShortDateString();
					lblPreviousReportingPeriodEnd.Text = "No financial period";
					lblTwoReportingPeriodsAgoEndDate.Text = "No financial period";

					cmbFinancialYear0.Enabled = true;
					cmbFinancialYear1.Enabled = false;
					cmbFinancialYear2.Enabled = false;

					
				}

			}
		}

		/// <summary>
		/// Controls are saved before the engine runs so their latest values are on disk first. The
		/// output folder is the directory of the path in the text box, and each combo's Text is
		/// passed even when that combo is disabled.
		/// </summary>
		private void btnGenerate_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;

            foreach (ISupportSaving control in _controlsWhichSave)
            {
                control.SaveChanges();
            }

			ReportEngine generator = new ReportEngine();

			FileInfo fi = new FileInfo(txtClientTBFileLocation.Text);
            generator.Generate(_res.Data,
                              _res.Periods,
							  txtClientName.Text,
							  fi.DirectoryName,
							  cmbFinancialYear0.Text,
							  cmbFinancialYear1.Text,
							  cmbFinancialYear2.Text,
							  txtServerLocation.Text,
                              new DefaultReport());

			this.Cursor = Cursors.Default;
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Runs before base.OnClosing, so panels are saved even if a Closing handler later
			// cancels the close.
			saveAllPanels();

			base.OnClosing (e);
		}

		private void saveAllPanels()
		{
            foreach (ISupportSaving control in _controlsWhichSave)
            {
                control.SaveChanges();
            }
		}

		private void tbcMain_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// some tabs should save what the user entered when they leave this tab

			if ( _PreviousPage == tpPractice)
			{
                practiceSettingsCtl2.SaveChanges();
			}

			// have we switched pages?
			// if yes, then load or reload the data of the items on the new page

			_PreviousPage = tbcMain.SelectedTab;
			// mappings
			if(tbcMain.SelectedTab == tpMappings)
			{
				// The inner finally restores the cursor, and the outer catch swallows any reload
				// error so switching tabs never fails.
				try
				{
					this.Cursor = Cursors.WaitCursor;
					try
					{
						mappingsViewerCtl1.ReloadList();						
					}
					finally
					{
						this.Cursor = Cursors.Default;
					}
				}
				catch(System.Exception)
				{
				}
			}
		
			// Report Groups
			if(tbcMain.SelectedTab == tpReportGroups)
			{				
				try
				{
					this.Cursor = Cursors.WaitCursor;
					try
					{
						chartGroupCtls1.ReloadList();						
					}
					finally
					{
						this.Cursor = Cursors.Default;
					}
				}
				catch(System.Exception)
				{
				}
			}

		
		}


		#endregion
		#region event handlers
		/// <summary>
		/// Only updates the text box; the path is saved when the box raises Leave or Validating.
		/// </summary>
		private void btnBrowseServerLocation_Click(object sender, System.EventArgs e)
		{
			using(FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				if(dialog.ShowDialog()==DialogResult.OK)
				{
					txtServerLocation.Text = dialog.SelectedPath;
				}
			}
		}

		private void txtServerLocation_Validating(object sender, CancelEventArgs e)
		{
			// Same save as in the Leave handler; both run whenever focus leaves the box.
			Settings.Default.ServerPath = txtServerLocation.Text;

			Settings.Default.Save();
		}

		private void txtClientTBFileLocation_Validated(object sender, System.EventArgs e)
		{
			// An empty box is skipped, so clearing the path never triggers file errors.
			if(txtClientTBFileLocation.Text.Length>0)
			{
				analyseDataFile(txtClientTBFileLocation.Text);
			}
		}

		private void txtServerLocation_Leave(object sender, System.EventArgs e)
		{
			Settings.Default.ServerPath = txtServerLocation.Text;

			Settings.Default.Save();
		}

		private void txtClientTBFileLocation_Leave(object sender, System.EventArgs e)
		{
			if(txtClientTBFileLocation.Text.Length>0)
			{
				analyseDataFile(txtClientTBFileLocation.Text);
			}
		}
		#endregion

		#region Clean Up
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Standard designer disposal: the components container is disposed only on an explicit
			// Dispose.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.btnBrowse = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtClientName = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.cmbFinancialYear0 = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.cmbFinancialYear1 = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.cmbFinancialYear2 = new System.Windows.Forms.ComboBox();
			this.btnGenerate = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.label7 = new System.Windows.Forms.Label();
			this.txtClientTBFileLocation = new System.Windows.Forms.TextBox();
			this.btnBrowseServerLocation = new System.Windows.Forms.Button();
			this.txtServerLocation = new System.Windows.Forms.TextBox();
			this.tbcMain = new System.Windows.Forms.TabControl();
			this.tpReport = new System.Windows.Forms.TabPage();
			this.chkGenerateInColour = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.lblTwoReportingPeriodsAgoEndDate = new System.Windows.Forms.Label();
			this.lblPreviousReportingPeriodEnd = new System.Windows.Forms.Label();
			this.lblCurrentReportingPeriodEnd = new System.Windows.Forms.Label();
			this.tpPractice = new System.Windows.Forms.TabPage();
			this.tpLicence = new System.Windows.Forms.TabPage();
			this.tpMappings = new System.Windows.Forms.TabPage();
			this.tpReportGroups = new System.Windows.Forms.TabPage();
			this.tpAdvanced = new System.Windows.Forms.TabPage();
			this.licenceCtl2 = new EVSATO.akkOmi.Controls.LicenceCtl();
			this.mappingsViewerCtl1 = new EVSATO.akkOmi.Controls.MappingsViewerCtl();
			this.chartGroupCtls1 = new EVSATO.akkOmi.Controls.ChartGroupCtls();
			this.practiceSettingsCtl2 = new EVSATO.akkOmi.Controls.PracticeSettingsCtl();
			this.tbcMain.SuspendLayout();
			this.tpReport.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tpPractice.SuspendLayout();
			this.tpLicence.SuspendLayout();
			this.tpMappings.SuspendLayout();
			this.tpReportGroups.SuspendLayout();
			this.tpAdvanced.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(448, 25);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(75, 23);
			this.btnBrowse.TabIndex = 1;
			this.btnBrowse.Text = "Browse...";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(10, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(303, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Please browse to the client\'s Trial Balance as exported from Iris";
			// 
			// groupBox1
			// 
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(9, 54);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(514, 2);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(10, 70);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(206, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "Client\'s name as it will appear in the report:";
			// 
			// txtClientName
			// 
			this.txtClientName.Location = new System.Drawing.Point(13, 87);
			this.txtClientName.Name = "txtClientName";
			this.txtClientName.Size = new System.Drawing.Size(510, 20);
			this.txtClientName.TabIndex = 2;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(11, 20);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(120, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Current reporting period:";
			// 
			// cmbFinancialYear0
			// 
			this.cmbFinancialYear0.FormattingEnabled = true;
			this.cmbFinancialYear0.Location = new System.Drawing.Point(146, 16);
			this.cmbFinancialYear0.Name = "cmbFinancialYear0";
			this.cmbFinancialYear0.Size = new System.Drawing.Size(179, 21);
			this.cmbFinancialYear0.TabIndex = 1;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(11, 48);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(127, 13);
			this.label5.TabIndex = 3;
			this.label5.Text = "Previous reporting period:";
			// 
			// cmbFinancialYear1
			// 
			this.cmbFinancialYear1.FormattingEnabled = true;
			this.cmbFinancialYear1.Items.AddRange(new object[] {
            "For The Year Ended",
            "For The Period Ended"});
			this.cmbFinancialYear1.Location = new System.Drawing.Point(146, 44);
			this.cmbFinancialYear1.Name = "cmbFinancialYear1";
			this.cmbFinancialYear1.Size = new System.Drawing.Size(179, 21);
			this.cmbFinancialYear1.TabIndex = 4;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(11, 76);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(133, 13);
			this.label6.TabIndex = 6;
			this.label6.Text = "Two reporting periods ago:";
			// 
			// cmbFinancialYear2
			// 
			this.cmbFinancialYear2.FormattingEnabled = true;
			this.cmbFinancialYear2.Items.AddRange(new object[] {
            "For The Year Ended",
            "For The Period Ended"});
			this.cmbFinancialYear2.Location = new System.Drawing.Point(146, 72);
			this.cmbFinancialYear2.Name = "cmbFinancialYear2";
			this.cmbFinancialYear2.Size = new System.Drawing.Size(179, 21);
			this.cmbFinancialYear2.TabIndex = 7;
			// 
			// btnGenerate
			// 
			this.btnGenerate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnGenerate.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnGenerate.Location = new System.Drawing.Point(481, 356);
			this.btnGenerate.Name = "btnGenerate";
			this.btnGenerate.Size = new System.Drawing.Size(75, 23);
			this.btnGenerate.TabIndex = 0;
			this.btnGenerate.Text = "Generate";
			this.btnGenerate.UseVisualStyleBackColor = true;
			this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(400, 356);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(10, 11);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(78, 13);
			this.label7.TabIndex = 0;
			this.label7.Text = "Server location";
			// 
			// txtClientTBFileLocation
			// 
			this.txtClientTBFileLocation.Location = new System.Drawing.Point(13, 27);
			this.txtClientTBFileLocation.Name = "txtClientTBFileLocation";
			this.txtClientTBFileLocation.Size = new System.Drawing.Size(429, 20);
			this.txtClientTBFileLocation.TabIndex = 0;
			this.txtClientTBFileLocation.Validated += new System.EventHandler(this.txtClientTBFileLocation_Validated);
			this.txtClientTBFileLocation.Leave += new System.EventHandler(this.txtClientTBFileLocation_Leave);
			// 
			// btnBrowseServerLocation
			// 
			this.btnBrowseServerLocation.Location = new System.Drawing.Point(448, 25);
			this.btnBrowseServerLocation.Name = "btnBrowseServerLocation";
			this.btnBrowseServerLocation.Size = new System.Drawing.Size(75, 23);
			this.btnBrowseServerLocation.TabIndex = 2;
			this.btnBrowseServerLocation.Text = "Browse...";
			this.btnBrowseServerLocation.UseVisualStyleBackColor = true;
			this.btnBrowseServerLocation.Click += new System.EventHandler(this.btnBrowseServerLocation_Click);
			// 
			// txtServerLocation
			// 
			this.txtServerLocation.Location = new System.Drawing.Point(13, 27);
			this.txtServerLocation.Name = "txtServerLocation";
			this.txtServerLocation.Size = new System.Drawing.Size(429, 20);
			this.txtServerLocation.TabIndex = 1;
			this.txtServerLocation.Text = "\\\\akkomiserver\\akkomigeneratorconfig\\";
			this.txtServerLocation.Leave += new System.EventHandler(this.txtServerLocation_Leave);
			this.txtServerLocation.Validating += new System.ComponentModel.CancelEventHandler(this.txtServerLocation_Validating);
			// 
			// tbcMain
			// 
			this.tbcMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbcMain.Controls.Add(this.tpReport);
			this.tbcMain.Controls.Add(this.tpPractice);
			this.tbcMain.Controls.Add(this.tpLicence);
			this.tbcMain.Controls.Add(this.tpMappings);
			this.tbcMain.Controls.Add(this.tpReportGroups);
			this.tbcMain.Controls.Add(this.tpAdvanced);
			this.tbcMain.Location = new System.Drawing.Point(12, 12);
			this.tbcMain.Name = "tbcMain";
			this.tbcMain.SelectedIndex = 0;
			this.tbcMain.Size = new System.Drawing.Size(541, 338);
			this.tbcMain.TabIndex = 0;
			this.tbcMain.SelectedIndexChanged += new System.EventHandler(this.tbcMain_SelectedIndexChanged);
			// 
			// tpReport
			// 
			this.tpReport.Controls.Add(this.chkGenerateInColour);
			this.tpReport.Controls.Add(this.groupBox2);
			this.tpReport.Controls.Add(this.btnBrowse);
			this.tpReport.Controls.Add(this.txtClientTBFileLocation);
			this.tpReport.Controls.Add(this.label1);
			this.tpReport.Controls.Add(this.groupBox1);
			this.tpReport.Controls.Add(this.label2);
			this.tpReport.Controls.Add(this.txtClientName);
			this.tpReport.Location = new System.Drawing.Point(4, 22);
			this.tpReport.Name = "tpReport";
			this.tpReport.Padding = new System.Windows.Forms.Padding(3);
			this.tpReport.Size = new System.Drawing.Size(533, 312);
			this.tpReport.TabIndex = 0;
			this.tpReport.Text = "Report";
			this.tpReport.UseVisualStyleBackColor = true;
			// 
			// chkGenerateInColour
			// 
			this.chkGenerateInColour.AutoSize = true;
			this.chkGenerateInColour.Location = new System.Drawing.Point(13, 259);
			this.chkGenerateInColour.Name = "chkGenerateInColour";
			this.chkGenerateInColour.Size = new System.Drawing.Size(113, 17);
			this.chkGenerateInColour.TabIndex = 4;
			this.chkGenerateInColour.Text = "Generate in colour";
			this.chkGenerateInColour.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this.cmbFinancialYear2);
			this.groupBox2.Controls.Add(this.lblTwoReportingPeriodsAgoEndDate);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.lblPreviousReportingPeriodEnd);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.lblCurrentReportingPeriodEnd);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.cmbFinancialYear0);
			this.groupBox2.Controls.Add(this.cmbFinancialYear1);
			this.groupBox2.Location = new System.Drawing.Point(13, 124);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(511, 113);
			this.groupBox2.TabIndex = 3;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Period Definitions";
			// 
			// lblTwoReportingPeriodsAgoEndDate
			// 
			this.lblTwoReportingPeriodsAgoEndDate.AutoSize = true;
			this.lblTwoReportingPeriodsAgoEndDate.Location = new System.Drawing.Point(335, 76);
			this.lblTwoReportingPeriodsAgoEndDate.Name = "lblTwoReportingPeriodsAgoEndDate";
			this.lblTwoReportingPeriodsAgoEndDate.Size = new System.Drawing.Size(0, 13);
			this.lblTwoReportingPeriodsAgoEndDate.TabIndex = 8;
			// 
			// lblPreviousReportingPeriodEnd
			// 
			this.lblPreviousReportingPeriodEnd.AutoSize = true;
			this.lblPreviousReportingPeriodEnd.Location = new System.Drawing.Point(335, 48);
			this.lblPreviousReportingPeriodEnd.Name = "lblPreviousReportingPeriodEnd";
			this.lblPreviousReportingPeriodEnd.Size = new System.Drawing.Size(0, 13);
			this.lblPreviousReportingPeriodEnd.TabIndex = 5;
			// 
			// lblCurrentReportingPeriodEnd
			// 
			this.lblCurrentReportingPeriodEnd.AutoSize = true;
			this.lblCurrentReportingPeriodEnd.Location = new System.Drawing.Point(335, 20);
			this.lblCurrentReportingPeriodEnd.Name = "lblCurrentReportingPeriodEnd";
			this.lblCurrentReportingPeriodEnd.Size = new System.Drawing.Size(0, 13);
			this.lblCurrentReportingPeriodEnd.TabIndex = 2;
			// 
			// tpPractice
			// 
			this.tpPractice.Controls.Add(this.practiceSettingsCtl2);
			this.tpPractice.Location = new System.Drawing.Point(4, 22);
			this.tpPractice.Name = "tpPractice";
			this.tpPractice.Size = new System.Drawing.Size(533, 312);
			this.tpPractice.TabIndex = 5;
			this.tpPractice.Text = "Your Practice";
			this.tpPractice.UseVisualStyleBackColor = true;
			// 
			// tpLicence
			// 
			this.tpLicence.Controls.Add(this.licenceCtl2);
			this.tpLicence.Location = new System.Drawing.Point(4, 22);
			this.tpLicence.Name = "tpLicence";
			this.tpLicence.Size = new System.Drawing.Size(533, 312);
			this.tpLicence.TabIndex = 4;
			this.tpLicence.Text = "Licence";
			this.tpLicence.UseVisualStyleBackColor = true;
			// 
			// tpMappings
			// 
			this.tpMappings.Controls.Add(this.mappingsViewerCtl1);
			this.tpMappings.Location = new System.Drawing.Point(4, 22);
			this.tpMappings.Name = "tpMappings";
			this.tpMappings.Size = new System.Drawing.Size(533, 312);
			this.tpMappings.TabIndex = 2;
			this.tpMappings.Text = "Group Mappings";
			this.tpMappings.UseVisualStyleBackColor = true;
			// 
			// tpReportGroups
			// 
			this.tpReportGroups.Controls.Add(this.chartGroupCtls1);
			this.tpReportGroups.Location = new System.Drawing.Point(4, 22);
			this.tpReportGroups.Name = "tpReportGroups";
			this.tpReportGroups.Size = new System.Drawing.Size(533, 312);
			this.tpReportGroups.TabIndex = 3;
			this.tpReportGroups.Text = "Report Groups";
			this.tpReportGroups.UseVisualStyleBackColor = true;
			// 
			// tpAdvanced
			// 
			this.tpAdvanced.Controls.Add(this.txtServerLocation);
			this.tpAdvanced.Controls.Add(this.btnBrowseServerLocation);
			this.tpAdvanced.Controls.Add(this.label7);
			this.tpAdvanced.Location = new System.Drawing.Point(4, 22);
			this.tpAdvanced.Name = "tpAdvanced";
			this.tpAdvanced.Padding = new System.Windows.Forms.Padding(3);
			this.tpAdvanced.Size = new System.Drawing.Size(533, 312);
			this.tpAdvanced.TabIndex = 1;
			this.tpAdvanced.Text = "Advanced";
			this.tpAdvanced.UseVisualStyleBackColor = true;
			// 
			// licenceCtl2
			// 
			this.licenceCtl2.Dock = System.Windows.Forms.DockStyle.Top;
			this.licenceCtl2.Location = new System.Drawing.Point(0, 0);
			this.licenceCtl2.Name = "licenceCtl2";
			this.licenceCtl2.Size = new System.Drawing.Size(533, 295);
			this.licenceCtl2.TabIndex = 0;
			// 
			// mappingsViewerCtl1
			// 
			this.mappingsViewerCtl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mappingsViewerCtl1.Location = new System.Drawing.Point(0, 0);
			this.mappingsViewerCtl1.Name = "mappingsViewerCtl1";
			this.mappingsViewerCtl1.Size = new System.Drawing.Size(533, 312);
			this.mappingsViewerCtl1.TabIndex = 0;
			// 
			// chartGroupCtls1
			// 
			this.chartGroupCtls1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chartGroupCtls1.Location = new System.Drawing.Point(0, 0);
			this.chartGroupCtls1.Name = "chartGroupCtls1";
			this.chartGroupCtls1.Size = new System.Drawing.Size(533, 312);
			this.chartGroupCtls1.TabIndex = 0;
			// 
			// practiceSettingsCtl2
			// 
			this.practiceSettingsCtl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.practiceSettingsCtl2.Location = new System.Drawing.Point(0, 0);
			this.practiceSettingsCtl2.Name = "practiceSettingsCtl2";
			this.practiceSettingsCtl2.Size = new System.Drawing.Size(533, 312);
			this.practiceSettingsCtl2.TabIndex = 0;
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(568, 385);
			this.Controls.Add(this.tbcMain);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnGenerate);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "frmMain";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "(Set at runtime)";
			this.tbcMain.ResumeLayout(false);
			this.tpReport.ResumeLayout(false);
			this.tpReport.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.tpPractice.ResumeLayout(false);
			this.tpLicence.ResumeLayout(false);
			this.tpMappings.ResumeLayout(false);
			this.tpReportGroups.ResumeLayout(false);
			this.tpAdvanced.ResumeLayout(false);
			this.tpAdvanced.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		
	}
}
