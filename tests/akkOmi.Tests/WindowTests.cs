/*
 * Exercises the Windows Forms parts of akkOmi without user input: the main window's tabs, the
 * Report tab's file check, the practice settings panel, the mappings grid, the report-groups tree
 * and the routing of unhandled exceptions. Controls are found by name anywhere under a parent, and
 * a private handler is reached by reflection. Tests that touch configuration run inside a
 * TempConfig, so the files they write are deleted when they end.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVSATO.akkOmi;
using EVSATO.akkOmi.Controls;
using EVSATO.akkOmi.Forms;
using EVSATO.AppFramework.ExceptionReporting;
using Xunit;

namespace akkOmi.Tests
{
    public class WindowTests
    {
        /// <summary>
        /// Searches all nested controls. Single fails unless exactly one control has the name, and
        /// the cast fails on the wrong type.
        /// </summary>
        private static T find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void MainWindow_HasItsSixTabs()
        {
            using (frmMain form = new frmMain())
            {
                TabControl tabs = find<TabControl>(form, "tbcMain");

                // The tab captions are compared in order.
                Assert.Equal(new[] { "Report", "Your Practice", "Licence", "Group Mappings", "Report Groups", "Advanced" },
                    tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
            }
        }

        [Fact]
        public void ReportTab_AFileThatFailsItsCheckDisablesGenerate()
        {
            TestSupport.UseBritishDates();
            using (TempConfig config = new TempConfig())
            using (frmMain form = new frmMain())
            {
                // analyseDataFile is private, so it is called through reflection with the file
                // path as its only argument.
                MethodInfo analyseDataFile = typeof(frmMain).GetMethod("analyseDataFile", BindingFlags.NonPublic | BindingFlags.Instance);
                Button generate = find<Button>(form, "btnGenerate");

                // A file that passes its check enables Generate.
                TestSupport.CloseBoxesDuring(() => analyseDataFile.Invoke(form, new object[] { config.Write("client.csv", TestSupport.TrialBalance) }));
                Assert.True(generate.Enabled);
                // A wrong header disables Generate again, and CloseBoxesDuring closes the
                // resulting box.
                TestSupport.CloseBoxesDuring(() => analyseDataFile.Invoke(form, new object[] { config.Write("wrong.csv", "Code,Description\n4000,Sales\n") }));
                Assert.False(generate.Enabled);
            }
        }

        [Fact]
        public void PracticePanel_SavesWhatWasTypedAndShowsItAgain()
        {
            using (TempConfig config = new TempConfig())
            {
                using (PracticeSettingsCtl panel = new PracticeSettingsCtl())
                {
                    // Two lines are typed to test how multi-line text is stored.
                    find<TextBox>(panel, "txtAddress").Lines = new[] { "Smith & Co", "2 Low Road" };
                    find<TextBox>(panel, "txtFontSize").Text = "12pt";
                    // SaveChanges writes GeneralSettings.xml into the TempConfig folder. The panel
                    // is disposed before the file is read.
                    panel.SaveChanges();
                }

                // The lines are joined with "[newline]", and the ampersand is stored escaped as
                // "&amp;".
                Assert.Contains("<Address>Smith &amp; Co[newline]2 Low Road</Address>", File.ReadAllText(Path.Combine(config.Folder, "GeneralSettings.xml")));
                Assert.Equal(2, akkOmiApp.Instance.GetSettings().PeriodDefintions.Count);
                // A fresh panel reads the file back and splits the address into the same two
                // lines.
                using (PracticeSettingsCtl panel = new PracticeSettingsCtl())
                {
                    Assert.Equal(new[] { "Smith & Co", "2 Low Road" }, find<TextBox>(panel, "txtAddress").Lines);
                    Assert.Equal("12pt", find<TextBox>(panel, "txtFontSize").Text);
                }
            }
        }

        [Fact]
        public void MappingsTab_ListsEachGroupRange()
        {
            using (TempConfig config = new TempConfig())
            using (Form form = new Form())
            {
                // Two groups replace the copied mappings, and the grid keeps their file order.
                config.Write("GroupMappings.xml", "<Mappings><GroupMappings>" +
                    "<MappingGroup name=\"Sales\" title=\"Sales\" from=\"4000\" to=\"4999\" />" +
                    "<MappingGroup name=\"Bank\" title=\"Bank\" from=\"1200\" to=\"1229\" />" +
                    "</GroupMappings></Mappings>");
                MappingsViewerCtl viewer = new MappingsViewerCtl();
                form.Controls.Add(viewer);
                // The viewer sits on a shown form so that its grid has a window before the list
                // loads.
                form.Show();

                viewer.ReloadList();

                DataGridView grid = find<DataGridView>(viewer, "dgvMappings");
                // A count of two means the grid shows no extra row for new entries.
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal("Bank", grid.Rows[1].Cells[0].Value);
                // Column 3 holds the upper bound of the range, as text.
                Assert.Equal("1229", grid.Rows[1].Cells[3].Value);
            }
        }

        [Fact]
        public void ReportGroupsTab_ShowsSectionsCategoriesAndGroups()
        {
            using (TempConfig config = new TempConfig())
            using (ChartGroupCtls tree = new ChartGroupCtls())
            {
                // The definition has one section, holding one category with two groups.
                config.Write("ReportDefinitions.xml", "<ReportDefinitions><Reports><ReportDefinition><ResportSections>" +
                    "<ReportSection name=\"Sales\"><ReportChart><ReportChartCategories>" +
                    "<ReportChartCategory name=\"Turnover\" reverseSign=\"true\"><Groups><Group>Sales</Group><Group>Other income</Group></Groups></ReportChartCategory>" +
                    "</ReportChartCategories></ReportChart></ReportSection>" +
                    "</ResportSections></ReportDefinition></Reports></ReportDefinitions>");

                tree.ReloadList();

                // Sections are top-level nodes, with categories below them and groups below those.
                TreeNode section = find<TreeView>(tree, "tvReportGroups").Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Sales", section.Text);
                Assert.Equal("Turnover", section.Nodes[0].Text);
                Assert.Equal(new[] { "Sales", "Other income" }, section.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }

        /// <summary>
        /// A type of its own, so the temporary handler catches only this test's exception.
        /// </summary>
        private class RoutedException : Exception
        {
        }

        [Fact]
        public void UnhandledErrors_ReachTheirRegisteredHandler()
        {
            Exception handled = null;
            ExceptionManager.Instance.SetupExceptionHandlers();
            // The handler records the exception and returns true.
            ExceptionManager.Instance.RegisterTemporaryExceptionHandler(typeof(RoutedException), ex => { handled = ex; return true; });
            try
            {
                RoutedException thrown = new RoutedException();
                // The error is raised as a UI-thread exception through
                // Application.OnThreadException.
                Application.OnThreadException(thrown);

                // The handler must receive the same instance that was thrown, not a wrapper.
                Assert.Same(thrown, handled);
            }
            finally
            {
                // The handler is removed in finally, so exceptions in later tests are not routed
                // to it.
                ExceptionManager.Instance.UnRegisterTemporaryExceptionHandler(typeof(RoutedException));
            }
        }
    }
}
