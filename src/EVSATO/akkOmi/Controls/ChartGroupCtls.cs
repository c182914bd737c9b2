/*
 * Loads the report definitions through ConfigFileManager and shows them as a three-level tree of
 * section, chart category and group names. The tree stays empty until ReloadList is called, and
 * each call reads the file again and replaces every node.
 */
using System.Windows.Forms;

namespace EVSATO.akkOmi.Controls
{
    /// <summary>
    /// Shows the report definition the engine uses as a tree: sections, their chart categories
    /// and each category's groups.
    /// </summary>
    public class ChartGroupCtls : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.TreeView tvReportGroups;

        public ChartGroupCtls()
        {
            InitializeComponent();
        }

        public void ReloadList()
        {
            ConfigFileManager mgr = new ConfigFileManager();
            // The file is deserialised afresh on every call, so edits show on the next reload; a
            // missing or unreadable file throws here, before the tree is cleared.
            ReportDefinitions rDefs = (ReportDefinitions)mgr.GetObjectFromFile(akkOmiApp.XmlFileNames.ReportDefinitions, typeof(ReportDefinitions));

            // Redrawing is held off until EndUpdate, so the rebuild paints once rather than once
            // per node.
            tvReportGroups.BeginUpdate();
            tvReportGroups.Nodes.Clear();
            // Only the first report definition is used, as in ReportEngine.
            foreach (ReportSection section in rDefs.Reports[0].ResportSections)
            {
                TreeNode sectionNode = tvReportGroups.Nodes.Add(section.Name);
                foreach (ReportChartCategory category in section.ReportChart.ReportChartCategories)
                {
                    TreeNode categoryNode = sectionNode.Nodes.Add(category.Name);
                    foreach (string group in category.Groups)
                    {
                        categoryNode.Nodes.Add(group);
                    }
                }
            }
            tvReportGroups.ExpandAll();
            tvReportGroups.EndUpdate();
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.tvReportGroups = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // tvReportGroups
            // 
            this.tvReportGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvReportGroups.Name = "tvReportGroups";
            this.tvReportGroups.TabIndex = 0;
            // 
            // ChartGroupCtls
            // 
            this.Controls.Add(this.tvReportGroups);
            this.Name = "ChartGroupCtls";
            this.Size = new System.Drawing.Size(533, 312);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
