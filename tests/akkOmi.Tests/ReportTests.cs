/*
 * Drives report generation from the sample trial balance. Two tests run ReportEngine.Generate to a
 * PDF and search its raw page content. The colour tests build the MigraDoc document through
 * DefaultReport and inspect its tables and charts. generate switches ColourManager's static colour
 * mode for one run and restores it, then groups the second section's tables under their Heading1
 * titles. swatches and charts pick the colour key and the charts out of those tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using EVSATO.akkOmi;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes.Charts;
using MigraDocCore.DocumentObjectModel.Tables;
using PdfSharp.Charting.Renderers;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using Xunit;

namespace akkOmi.Tests
{
    public class ReportTests
    {
        [Fact]
        public void Generate_SavesTheNamedReportWithFiguresFromTheTrialBalance()
        {
            TestSupport.UseBritishDates();
            using (TempConfig config = new TempConfig())
            {
                string file = config.Write("client.csv", TestSupport.TrialBalance);
                akkOmiApp.CheckInputFileResults res = akkOmiApp.Instance.CheckInputFile(file);

                // CloseBoxesDuring closes any modal box that Generate shows, so the run never
                // waits for a click.
                TestSupport.CloseBoxesDuring(() => new ReportEngine().Generate(res.Data, res.Periods, "CLIENT", config.Folder,
                    "For The Year Ended", "For The Year Ended", "For The Year Ended", "", new DefaultReport()));

                // The name joins the client, the upper-cased title and the first period as an
                // en-GB long date: "CLIENT - FOR THE YEAR ENDED 31 MARCH 2020.pdf".
                string pdf = Path.Combine(config.Folder, "CLIENT - FOR THE YEAR ENDED " + new DateTime(2020, 3, 31).ToLongDateString().ToUpper() + ".pdf");
                List<string> pages = pageTexts(pdf);
                // The pages are joined so a figure is found whatever page it lands on.
                string text = string.Concat(pages);
                // Sales 80,000 + 20,000 folded in; gross margin 60,000 / 100,000; net margin
                // 27,000 / 100,000; cost of sales 40,000 of 70,000 costs.
                Assert.Contains("(\u00a3100,000)", text);
                Assert.Contains("(60%)", text);
                Assert.Contains("(27%)", text);
                Assert.Contains("(57%)", text);
                // The trial watermark, drawn in its light grey on every page.
                Assert.Equal(4, pages.Count);
                // "rg" is the PDF operator that sets an RGB fill. A grey of 0.886 in each channel
                // must appear in the content of every page.
                Assert.All(pages, page => Assert.Contains("0.886 0.886 0.886 rg", page));
            }
        }

        [Fact]
        public void Generate_CountsAnEmptyBalanceCellAsNothing()
        {
            TestSupport.UseBritishDates();
            using (TempConfig config = new TempConfig())
            {
                akkOmiApp.CheckInputFileResults res = akkOmiApp.Instance.CheckInputFile(config.Write("client.csv", TestSupport.TrialBalance));
                // The 2020 wages cell left empty, as a table read from a database may hold it.
                res.Data.Select("Column1 = '7000'")[0][2] = DBNull.Value;

                TestSupport.CloseBoxesDuring(() => new ReportEngine().Generate(res.Data, res.Periods, "CLIENT", config.Folder,
                    "For The Year Ended", "For The Year Ended", "For The Year Ended", "", new DefaultReport()));

                // Single asserts that exactly one PDF was written, whatever its name.
                string text = string.Concat(pageTexts(Directory.GetFiles(config.Folder, "*.pdf").Single()));
                // Net profit 100,000 - 40,000 - 10,000 - 3,000; cost of sales 40,000 of 50,000 costs.
                Assert.Contains("(47%)", text);
                Assert.Contains("(80%)", text);
            }
        }

        [Fact]
        public void ConfigurationIsReadFromTheServerLocation()
        {
            using (TempConfig config = new TempConfig())
            {
                // This write replaces the copied settings file, so the values can only come from
                // the folder that ServerPath points at.
                config.Write("GeneralSettings.xml", "<GeneralSettings><Address>Elsewhere</Address><FontSize>9pt</FontSize></GeneralSettings>");

                Assert.Equal("Elsewhere", akkOmiApp.Instance.GetSettings().Address);
                Assert.Equal("9pt", akkOmiApp.Instance.GetSettings().FontSize);
            }
        }

        [Fact]
        public void BlackAndWhiteCharts_UseTheGreySwatchColours()
        {
            // The document is built in black-and-white mode, and the previous mode is restored
            // afterwards.
            Dictionary<string, List<Table>> sections = generate(ColourManager.eColourMode.BlackAndWhite);

            List<Color> cashSwatches = swatches(sections["CASH AND BANK BALANCES"]);
            // Every key colour must be a grey, with red, green and blue equal.
            Assert.All(cashSwatches, c => Assert.True(c.R == c.G && c.G == c.B));
            // Bank and cash each stack their own series of three years, coloured like their rows.
            Chart cash = charts(sections["CASH AND BANK BALANCES"]).Single();
            Assert.Equal(new[] { "Bank", "Cash" }, cash.SeriesCollection.Cast<Series>().Take(2).Select(s => s.Name));
            // Each series has one point per period, and the trial balance holds three years.
            Assert.All(cash.SeriesCollection.Cast<Series>().Take(2), s => Assert.Equal(3, s.Count));
            // Series colours must match the key colours in order, compared as ARGB values.
            Assert.Equal(cashSwatches.Select(c => c.Argb), cash.SeriesCollection.Cast<Series>().Take(2).Select(s => s.FillFormat.Color.Argb));

            List<Color> costSwatches = swatches(sections["COST ANALYSIS"]);
            // Each pie's first series has one slice per coloured key row, in the same order.
            foreach (Chart pie in charts(sections["COST ANALYSIS"]))
            {
                Series slices = pie.SeriesCollection[0];
                Assert.Equal(costSwatches.Select(c => c.Argb), slices.Elements.Cast<Point>().Select(p => p.FillFormat.Color.Argb));
            }
        }

        [Fact]
        public void ColourCharts_UseColouredSwatches()
        {
            Dictionary<string, List<Table>> sections = generate(ColourManager.eColourMode.Colour);

            List<Color> salesSwatches = swatches(sections["PROFITABILITY"]);
            // At least one key colour must differ from a grey.
            Assert.Contains(salesSwatches, c => c.R != c.G || c.G != c.B);
            Chart profitability = charts(sections["PROFITABILITY"]).Single();
            // Here every series must match the key, not only the first two, so the counts must
            // agree as well as the order.
            Assert.Equal(salesSwatches.Select(c => c.Argb), profitability.SeriesCollection.Cast<Series>().Select(s => s.FillFormat.Color.Argb));
        }

        /// <summary>
        /// Builds the first report definition with the given colour mode. Returns a map from each
        /// Heading1 title in section 1 to the tables that follow that heading.
        /// </summary>
        private static Dictionary<string, List<Table>> generate(ColourManager.eColourMode mode)
        {
            TestSupport.UseBritishDates();
            ColourManager.eColourMode before = ColourManager.ColourMode;
            // ColourMode is static, so it is set for this run and put back in finally even when
            // generation throws.
            ColourManager.ColourMode = mode;
            try
            {
                using (TempConfig config = new TempConfig())
                {
                    akkOmiApp.CheckInputFileResults res = akkOmiApp.Instance.CheckInputFile(config.Write("client.csv", TestSupport.TrialBalance));
                    ConfigFileManager cfm = new ConfigFileManager();
                    DefaultReport report = new DefaultReport();
                    report.TBData = res.Data;
                    // Mappings and report definitions are read through ConfigFileManager while
                    // ServerPath points at the TempConfig copy.
                    report.Mappings = (Mappings)cfm.GetObjectFromFile("GroupMappings.xml", typeof(Mappings));
                    ReportDefinitions rDefs = (ReportDefinitions)cfm.GetObjectFromFile("ReportDefinitions.xml", typeof(ReportDefinitions));

                    Document doc = report.Generate(rDefs.Reports[0], res.Periods, "CLIENT", "For The Year Ended", "For The Year Ended", "For The Year Ended");

                    // The tables under each heading of the report's second section.
                    Dictionary<string, List<Table>> sections = new Dictionary<string, List<Table>>();
                    List<Table> current = null;
                    foreach (DocumentObject element in doc.Sections[1].Elements)
                    {
                        Paragraph paragraph = element as Paragraph;
                        if (paragraph != null && paragraph.Style == "Heading1")
                        {
                            // A heading starts a new list keyed by the text of its first element.
                            // A repeated title replaces the earlier list.
                            current = sections[((Text)paragraph.Elements[0]).Content] = new List<Table>();
                        }
                        else if (element is Table)
                        {
                            // A table is added to the list of the latest heading seen.
                            current.Add((Table)element);
                        }
                    }
                    return sections;
                }
            }
            finally
            {
                ColourManager.ColourMode = before;
            }
        }

        private static List<Color> swatches(List<Table> tables)
        {
            // The colour key is taken from the last table under the heading.
            Table data = tables.Last();
            // The first two rows are skipped, as are rows whose second cell has no shading. The
            // remaining rows give their shading colours in row order.
            return data.Rows.Cast<Row>().Skip(2).Where(r => !r.Cells[1].Shading.Color.IsEmpty).Select(r => r.Cells[1].Shading.Color).ToList();
        }

        private static IEnumerable<Chart> charts(List<Table> tables)
        {
            // Collects charts placed directly in any cell, in table, row and cell order.
            return tables.SelectMany(t => t.Rows.Cast<Row>()).SelectMany(r => r.Cells.Cast<Cell>()).SelectMany(c => c.Elements.OfType<Chart>());
        }

        private static List<string> pageTexts(string pdf)
        {
            PdfDocument document = PdfReader.Open(pdf, PdfDocumentOpenMode.ReadOnly);
            // Each page's content streams are merged and their decoded bytes read as code page
            // 28591 (ISO-8859-1), one character per byte. This lets raw drawing operators and text
            // be searched as strings.
            return document.Pages.Cast<PdfPage>()
                .Select(page => Encoding.GetEncoding(28591).GetString(page.Contents.CreateSingleContent().Stream.UnfilteredValue))
                .ToList();
        }
    }
}
