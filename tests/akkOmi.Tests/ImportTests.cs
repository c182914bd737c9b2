/*
 * Checks the import path of akkOmi. CheckInputFile reads a trial balance written into a TempConfig
 * folder, and CSVReader turns raw comma-separated text into a DataTable. The first test sets the
 * en-GB culture, so the period headers are read day first.
 */
using System;
using System.Data;
using System.IO;
using EVSATO.akkOmi;
using EVSATO.AppFramework.Data;
using Xunit;

namespace akkOmi.Tests
{
    public class ImportTests
    {
        [Fact]
        public void CheckInputFile_ReadsPeriodsFoldsSummaryLinesAndDropsEmptyColumns()
        {
            TestSupport.UseBritishDates();
            using (TempConfig config = new TempConfig())
            {
                string file = config.Write("client.csv", TestSupport.TrialBalance);

                akkOmiApp.CheckInputFileResults res = akkOmiApp.Instance.CheckInputFile(file);

                // The periods come from the "Year End dd/MM/yyyy" headers, in column order.
                Assert.Equal(new[] { new DateTime(2020, 3, 31), new DateTime(2019, 3, 31), new DateTime(2018, 3, 31) }, res.Periods);
                // Account, description and three periods: the empty column on the right is gone.
                Assert.Equal(5, res.Data.Columns.Count);
                // Eleven data lines become ten, because the line with no account number is folded
                // into the 4000 line above it.
                Assert.Equal(10, res.Data.Rows.Count);
                DataRow sales = res.Data.Select("Column1 = '4000'")[0];
                Assert.Equal("Sales - UK, retail", sales[1]);
                // Folded figures add up, for example 2020 sales -80,000 + -20,000 = -100,000. The
                // cells come back as doubles.
                Assert.Equal(new object[] { -100000d, -80000d, -65000d }, new[] { sales[2], sales[3], sales[4] });
            }
        }

        [Fact]
        public void CheckInputFile_RejectsAWrongFile()
        {
            using (TempConfig config = new TempConfig())
            {
                string wrongHeader = config.Write("wrong.csv", "Code,Description,Year End 31/03/2020\n4000,Sales,-100\n");
                string oneRow = config.Write("short.csv", "Account,Description,Year End 31/03/2020\n");

                Assert.Equal("First column header should be Account.", Assert.Throws<ApplicationException>(() => akkOmiApp.Instance.CheckInputFile(wrongHeader)).Message);
                // A header with no data below it counts as one row and is still refused.
                Assert.Equal("File contains only 1 rows of data.", Assert.Throws<ApplicationException>(() => akkOmiApp.Instance.CheckInputFile(oneRow)).Message);
                Assert.Contains("does not exist", Assert.Throws<ApplicationException>(() => akkOmiApp.Instance.CheckInputFile(Path.Combine(config.Folder, "none.csv"))).Message);
            }
        }

        [Fact]
        public void CSVReader_ReadsQuotedFieldsAndRejectsAMalformedLine()
        {
            using (TempConfig config = new TempConfig())
            {
                // Row one has a quoted field with an embedded comma and doubled quotes, then an
                // empty last field. Row two holds a single quoted field.
                string good = config.Write("quoted.csv", "a,\"b, \"\"c\"\"\",\n\"d\"\n");
                string bad = config.Write("bad.csv", "a,\"b\n");

                DataTable table = new CSVReader(good).ConvertToDataTable(-1);

                // The widest row sets the column count, and the shorter row is padded with empty
                // strings.
                Assert.Equal(3, table.Columns.Count);
                Assert.Equal(new object[] { "a", "b, \"c\"", "" }, table.Rows[0].ItemArray);
                Assert.Equal(new object[] { "d", "", "" }, table.Rows[1].ItemArray);
                // A quote left open to the end of the file raises an error instead of producing a
                // field.
                Assert.Throws<CSVReaderException>(() => new CSVReader(bad).ConvertToDataTable(-1));
            }
        }
    }
}
