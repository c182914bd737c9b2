/*
 * Reads the group mappings through ConfigFileManager and binds the read-only grid to the DataTable
 * from Mappings.GetAsDataTable; the grid stays empty until ReloadList is called, which rereads the
 * file each time.
 */
namespace EVSATO.akkOmi.Controls
{
    /// <summary>
    /// Lists the group mappings of GroupMappings.xml.
    /// </summary>
    public class MappingsViewerCtl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.DataGridView dgvMappings;

        public MappingsViewerCtl()
        {
            InitializeComponent();
        }

        public void ReloadList()
        {
            ConfigFileManager mgr = new ConfigFileManager();
            Mappings mappings = (Mappings)mgr.GetObjectFromFile(akkOmiApp.XmlFileNames.GroupMappings, typeof(Mappings));

            dgvMappings.DataSource = mappings.GetAsDataTable();
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.dgvMappings = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMappings)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvMappings
            // 
            this.dgvMappings.AllowUserToAddRows = false;
            this.dgvMappings.AllowUserToDeleteRows = false;
            this.dgvMappings.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvMappings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvMappings.Name = "dgvMappings";
            this.dgvMappings.ReadOnly = true;
            this.dgvMappings.RowHeadersVisible = false;
            this.dgvMappings.TabIndex = 0;
            // 
            // MappingsViewerCtl
            // 
            this.Controls.Add(this.dgvMappings);
            this.Name = "MappingsViewerCtl";
            this.Size = new System.Drawing.Size(533, 312);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMappings)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
