/*
 * Builds a MigraDoc document for a financial performance review: a title page, then one content
 * section whose chapters follow the report definition's section list. Generate stores the client
 * name, year labels and period dates in fields and creates the document. createPage then hands
 * each report section, matched by its exact name, to a builder that writes a heading, standard
 * text, a chart and a figures table. The builders share _section and _periods, so Generate must
 * run before any of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.Shapes.Charts;


using PdfSharp.Charting.Renderers;

namespace EVSATO.akkOmi
{
    /// <summary>
    /// Report layout that fills a new Document on each Generate call; its fields hold that call's
    /// state and are overwritten by the next call, so one instance builds one report at a time.
    /// </summary>
    class DefaultReport : ReportPageLayoutBase
    {
        /// <summary>
        /// Target of every Add call below; replaced by Generate.
        /// </summary>
        Document _document;

        string _clientName;
        /// <summary>
        /// Label printed on the title page before the first period's date.
        /// </summary>
        string _financialYear0Definition;
        string _financialYear1Definition;
        string _financialYear2Definition;
        /// <summary>
        /// Period end dates in report order; index 0 gives the title-page date, and every chart and
        /// table sizes itself from the count. Several builders size arrays and year labels for one,
        /// two or three periods, treating any count of three or more as three.
        /// </summary>
        List<DateTime> _periods;
        /// <summary>
        /// The numbered content section that every chapter builder appends to; createPage sets it
        /// after the title section.
        /// </summary>
        Section _section;


        /// <summary>
        /// Creates the ReportDocument as a PDF report definition from the ReportDefinition input.
        /// </summary>
        /// <param name="reportDefinition">The report definition to use for the layout.</param>
        internal override Document Generate(ReportDefinition reportDefinition, List<DateTime> periods, string clientsName, string financialYear0Definition, string financialYear1Definition, string financialYear2Definition)
        {
            // Inputs are stored first because createPage and the chapter builders read them from
            // fields, not parameters.
            _financialYear0Definition = financialYear0Definition;
            _financialYear1Definition = financialYear1Definition;
            _financialYear2Definition = financialYear2Definition;

            _clientName = clientsName;

            _periods = periods;

            // A new document on each call, so nothing from an earlier report carries over; styles
            // are set up on it before any content is added.
            _document = new Document();

            // Define styles.
            Styles.DefineStyles(_document);

            // Create page
            createPage(reportDefinition);

            return _document;
        }


        private void createPage(ReportDefinition reportDefinition)
        {
            // The title page gets its own section with no header or footer, so headers and page
            // numbers begin only in the second section.
            Section firstSection = _document.AddSection();

            // Margins are bare numbers; the content section uses the same values except a bottom
            // margin of 70 instead of 75.
            firstSection.PageSetup.LeftMargin = 50;
            firstSection.PageSetup.RightMargin = 50;
            firstSection.PageSetup.BottomMargin = 75;
            firstSection.PageSetup.TopMargin = 60;

            // add title page
            addTitlePage(firstSection);


            // create a new default section
            _section = _document.AddSection();

            // add the page numbering starting at one on the second page
            _section.PageSetup.StartingNumber = 1;

            _section.PageSetup.LeftMargin = 50;
            _section.PageSetup.RightMargin = 50;
            _section.PageSetup.BottomMargin = 70;
            _section.PageSetup.TopMargin = 60;

            // create header
            AddHeader(_section, _clientName);

            // create footer on each page
            AddFooter(_section);


            // Loop through report sections in the report definition and add all paragraphs.
            foreach (ReportSection reportSection in reportDefinition.ResportSections)
            {
                // Names are compared exactly, case included. A section with any other name
                // produces nothing, a repeated name builds that chapter again, and chapters appear
                // in the definition's order.
                if (reportSection.Name == "Sales")
                {
                    addSalesSection(reportSection);
                }

                if (reportSection.Name == "Profitability")
                {
                    addProfitabilitySection(reportSection);
                }

                if (reportSection.Name == "Cost Analysis")
                {
                    addCostAnalysisSection(reportSection);
                }

                if (reportSection.Name == "Corporation Tax vs Profits")
                {
                    addCorporationTaxvProfitsSection(reportSection);
                }

                if (reportSection.Name == "Cash and Bank Balances")
                {
                    addCashAndBankBalancesSection(reportSection);
                }

                if (reportSection.Name == "Assets to Liabilities")
                {
                    addAssetsToLiabilitiesSection(reportSection);
                }

            }


        }


        private void addTitlePage(Section section)
        {
            // Reads _periods[0], so at least one period is needed. The date comes from
            // convertDateToVeryLongString and is upper-cased, so a period ending on day 31 of
            // month 3 reads 31ST MARCH followed by the year.
            section.AddParagraph(_clientName.ToUpper() + "\n\nFINANCIAL PERFORMANCE REVIEW\n\n" + _financialYear0Definition.ToUpper() + " " + convertDateToVeryLongString(_periods[0]).ToUpper() + "\n ", "ReportTitle");
            String CompanyAddr = akkOmiApp.Instance.GetSettings().Address;
            // The address setting marks line breaks with [newline], which are turned into real
            // newlines here.
            section.AddParagraph(CompanyAddr.Replace("[newline]", "\n"), "CompanyAddress");
        }


        private void addSalesSection(ReportSection sec)
        {
            // The chapter heading is the section name in upper case.
            _section.AddParagraph(sec.Name.ToUpper(), "Heading1");

            string stdText;
            // One period selects its own standard text; otherwise &[periods] in the text is
            // replaced by the count, for example 3.
            if (_periods.Count == 1)
            {
                stdText = this.StandardTextProvider.GetStandardText("sales1periodtextfile");
            }
            else
            {
                stdText = this.StandardTextProvider.GetStandardText("salesmorethan1periodtextfile").Replace("&[periods]", _periods.Count.ToString());
            }
            _section.AddParagraph(stdText, "TextBody");

            // Each category becomes one stacked series, so every year's column shows the
            // categories' totals on top of each other.
            Chart chart = new Chart();

            // Set up a stacked column chart.
            chart.Type = ChartType.ColumnStacked2D;

            chart.Left = "0cm";
            // Width is 3.8666... cm per period plus 2 cm. Three periods give 11.6 + 2 = 13.6 cm,
            // and two give about 9.73 cm.
            double chartWidth = 3.866666793823242 * _periods.Count;
            chart.Width = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(2 + chartWidth);
            chart.Height = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(7);

            // Each category adds its own series below.
            Series ser;

            Table table;
            // The first table holds the chart: a £ label in cell 0, a narrow gap in cell 1 and the
            // chart in cell 2, matching addChartTable's three columns.
            table = _section.AddTable();
            this.addChartTable(table);

            Row row1 = table.AddRow();
            row1.Cells[0].AddParagraph("£");
            row1.Cells[0].Format.Alignment = ParagraphAlignment.Right;
            row1.Cells[0].VerticalAlignment = VerticalAlignment.Center;
            row1.Cells[2].Add(chart);


            Table table2;
            table2 = _section.AddTable();
            // addDataTable writes the year headings in row 1 and one named, colour-swatched row
            // per category from row 2, so the loop below only fills value cells.
            addDataTable(table2, sec);

            int i = 0;
            // i counts categories from 1, so GetColourFromIndex(i - 1) gives the series the same
            // colour addDataTable gave that category's swatch.
            foreach (ReportChartCategory reportChartCategory in sec.ReportChart.ReportChartCategories)
            {
                i = i + 1;
                ser = chart.SeriesCollection.AddSeries();
                ser.Name = reportChartCategory.Name;
                ser.FillFormat.Color = GetColourFromIndex(i - 1);

                // Each category gets its own series, stacked per year and coloured like its
                // swatch. Table row 1+i matches the category rows that addDataTable creates from
                // row 2.
                double[] dataArray = getSumAcrossGroups(reportChartCategory.Groups, reportChartCategory.ReverseSign);
                ser.Add(dataArray);

                for (int j = 0; j < dataArray.Length; j++)
                {
                    // Positive values get £ and thousands separators, negatives are bracketed and
                    // zero shows a dash: -1234.4 gives (£1,234) and 0 gives -. Column 3 + j is
                    // period j.
                    table2.Rows[1 + i].Cells[3 + j].AddParagraph(dataArray[j].ToString("£#,##0;(£#,##0);-"));

                    table2.Rows[1 + i].Cells[3 + j].Borders.Width = 0.25;
                    table2.Rows[1 + i].Cells[3 + j].Borders.Color = MigraDocCore.DocumentObjectModel.Colors.LightGray;

                    table2.Rows[1 + i].Cells[3 + j].Format.Alignment = ParagraphAlignment.Right;
                }
            }




            // x axis
            double[] dataArray2;
            // One zero per shown year, up to three, added after all categories as a series with no
            // name or colour set.
            if (_periods.Count >= 3)
            {
                dataArray2 = new double[] { 0, 0, 0 };
            }
            else if (_periods.Count == 2)
            {
                dataArray2 = new double[] { 0, 0 };
            }
            else
            {
                dataArray2 = new double[] { 0 };
            }

            ser = chart.SeriesCollection.AddSeries();
            ser.Add(dataArray2);

            // Set up a new series.
            XSeries xseries = chart.XValues.AddXSeries();

            // Year labels follow period order; with three or more periods only the first three are
            // labelled.
            if( _periods.Count == 1 )
            {
                xseries.Add(_periods[0].Year.ToString());
            }
            else if (_periods.Count == 2)
            {
                xseries.Add(_periods[0].Year.ToString(),
                            _periods[1].Year.ToString());
            }
            else
            {
                xseries.Add(_periods[0].Year.ToString(),
                            _periods[1].Year.ToString(),
                            _periods[2].Year.ToString());
            }



            chart.XAxis.MajorTickMark = TickMarkType.Outside;
            chart.YAxis.MajorTickMark = TickMarkType.Outside;

            // Thousands separators with negatives in brackets; the pattern '#,###' writes nothing
            // for a zero tick.
            chart.YAxis.TickLabels.Format ="#,###;(#,###)";

            chart.YAxis.HasMajorGridlines = true;

            chart.TopArea.AddParagraph("Sales");
            chart.TopArea.Format.Alignment = ParagraphAlignment.Center;


            chart.PlotArea.LineFormat.Color = MigraDocCore.DocumentObjectModel.Colors.DarkGray;
            chart.PlotArea.LineFormat.Width = 1;

            // Two blank paragraphs separate this chapter from the next; unlike Profitability, no
            // page break is added.
            _section.AddParagraph(" ");
            _section.AddParagraph(" ");
        }

        private void addProfitabilitySection(ReportSection sec)
        {
            _section.AddParagraph(sec.Name.ToUpper(), "Heading1");

            string stdText;
            if (_periods.Count == 1)
            {
                stdText = this.StandardTextProvider.GetStandardText("profitability1periodtextfile");
            }
            else
            {
                stdText = this.StandardTextProvider.GetStandardText("profitabilitymorethan1periodtextfile").Replace("&[periods]", _periods.Count.ToString());
            }
            _section.AddParagraph(stdText, "TextBody");

            Chart chart = new Chart();

            chart.Left = 0;
            // Same width rule as Sales; the height is 7.6 cm.
            double chartWidth = 3.866666793823242 * _periods.Count;
            chart.Width = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(2 + chartWidth);
            chart.Height = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(7.6);

            // Set up a new series.
            Series ser = new Series();

            Table table;
            table = _section.AddTable();
            this.addChartTable(table);

            Row row1 = table.AddRow();
            row1.Cells[0].AddParagraph("£");
            row1.Cells[0].Format.Alignment = ParagraphAlignment.Right;
            row1.Cells[0].VerticalAlignment = VerticalAlignment.Center;
            row1.Cells[2].Add(chart);


            Table table2;
            table2 = _section.AddTable();

            // This layout has only the two heading rows. Rows are appended below only for
            // categories that are charted, which keeps each row's swatch colour equal to its
            // series colour.
            addProfitabilityDataTable(table2);



            int i = 0;
            // skipChart decides for each category whether it is charted and listed. skipTable
            // stays true unless gross profit differs from sales in some period, and only then is
            // the gross profit margin row added.
            bool skipChart = true;
            bool skipTable = true;

            double[] dataArray;
            double[] dataArraySales;
            double[] dataArrayGrossProfit;
            double[] dataArrayOperatingExpensesAndTax;

            // Zero-filled defaults stand in for any of the three categories missing from the
            // definition; counts of three or more get three entries.
            if (_periods.Count >= 3)
            {
                dataArraySales = new double[3];
                dataArrayGrossProfit = new double[3];
                dataArrayOperatingExpensesAndTax = new double[3];
            }
            else if (_periods.Count == 2)
            {
                dataArraySales = new double[2];
                dataArrayGrossProfit = new double[2];
                dataArrayOperatingExpensesAndTax = new double[2];

            }
            else
            {
                dataArraySales = new double[1];
                dataArrayGrossProfit = new double[1];
                dataArrayOperatingExpensesAndTax = new double[1];
            }

            foreach (ReportChartCategory reportChartCategory in sec.ReportChart.ReportChartCategories)
            {
                dataArray = getSumAcrossGroups(reportChartCategory.Groups, reportChartCategory.ReverseSign);

                // Categories are recognised by exact name. Sales and Gross profit get their own
                // arrays; every other name is stored as operating expenses and tax, so with
                // several such categories the last one feeds the net margin.
                if(reportChartCategory.Name == "Sales" )
                {
                    dataArraySales = dataArray;
                    skipChart = false;
                    ser = chart.SeriesCollection.AddSeries();
                    ser.Name = reportChartCategory.Name;
                    ser.ChartType = MigraDocCore.DocumentObjectModel.Shapes.Charts.ChartType.Column2D;
                }
                else if (reportChartCategory.Name == "Gross profit" )
                {
                    dataArrayGrossProfit = dataArray;
                    skipChart = true;
                    for (int j = 0; j < dataArray.Length; j++)
                    {
                        // The comparison uses dataArraySales as filled so far, so Sales must come
                        // before Gross profit to compare real figures. If gross profit equals
                        // sales in every period, it is neither charted nor listed.
                        if (dataArrayGrossProfit[j] != dataArraySales[j])
                        {
                            skipChart = false;
                            skipTable = false;
                        }
                    }
                    if (!skipChart)
                    {
                        ser = chart.SeriesCollection.AddSeries();
                        ser.Name = reportChartCategory.Name;
                        ser.ChartType = MigraDocCore.DocumentObjectModel.Shapes.Charts.ChartType.Column2D;
                    }
                }
                else
                {
                    // Any other category is always charted and listed, whatever its values.
                    skipChart = false;
                    dataArrayOperatingExpensesAndTax = dataArray;
                    ser = chart.SeriesCollection.AddSeries();
                    ser.Name = reportChartCategory.Name;
                    ser.ChartType = MigraDocCore.DocumentObjectModel.Shapes.Charts.ChartType.Column2D;
                }

                // i counts only charted categories, so a skipped Gross profit leaves no gap in the
                // colour sequence shared by the series and the swatch in cell 1.
                if(!skipChart)
                {
                    i = i + 1;
                    // Add shared data to the series.
                    ser.Add(dataArray);
                    ser.FillFormat.Color = GetColourFromIndex(i - 1);

                    Row row;
                    // Rows are appended after the two heading rows built by
                    // addProfitabilityDataTable.
                    row = table2.AddRow();
                    row.Cells[1].Shading.Color = GetColourFromIndex(i - 1);
                    row.Cells[1].Borders.Width = 0.25;
                    row.Cells[1].Borders.Color = MigraDocCore.DocumentObjectModel.Colors.LightGray;
                    row.Cells[2].AddParagraph(reportChartCategory.Name);
                    row.Cells[2].Borders.Width = 0.25;
                    row.Cells[2].Borders.Color = MigraDocCore.DocumentObjectModel.Colors.LightGray;

                    for (int j = 0; j < dataArray.Length; j++)
                    {
                        row.Cells[3 + j].AddParagraph(dataArray[j].ToString("£#,##0;(£#,##0);-"));

                        row.Cells[3 + j].Borders.Width = 0.25;
                        row.Cells[3 + j].Borders.Color = MigraDocCore.DocumentObjectModel.Colors.LightGray;

                        row.Cells[3 + j].Format.Alignment = ParagraphAlignment.Right;
                    }
                }


            }

            // This placeholder row is never attached to the table; it only satisfies definite
            // assignment when skipTable keeps the gross margin row out.
            Row row1b = new Row();
            if( !skipTable )
            {
                row1b = table2.AddRow();
                row1b.Cells[2].AddParagraph("Gross profit margin");
                row1b.Cells[2].Borders.Width = 0.25;
                row1b.Cells[2].Borders.Color = MigraDocCore.DocumentObjectModel.Colors.LightGray;

            }

            // The net profit margin row is added in every case, after the gross margin row when
            // that exists.
            Row row2 = table2.AddRow();
            row2.Cells[2].AddParagraph("Net profit margin");
            row2.Cells[2].Borders.Width = 0.25;
            row2.Cells[2].Borders.Color = MigraDocCore.DocumentObjectModel.Colors.LightGray;

            // Margins are ratios to sales, shown as whole percentages. Sales of 200,000 with gross
            // profit of 80,000 give 40%, and a last other category of 30,000 gives 15%. Where
            // sales are zero or less, a dash is printed instead of dividing.
            for (int j = 0; j < _periods.Count; j++)
            {
                if(dataArraySales[j] > 0 )
                {
                    if(!skipTable)
                    {
                        row1b.Cells[3 + j].AddParagraph((dataArrayGrossProfit[j] / dataArraySales[j]).ToString("#,##0%;(#,##0%);-"));
                    }
                    // The net margin divides the last other category's value by sales, so its sign
                    // carries through: -30,000 on 200,000 prints (15%).
                    row2.Cells[3 + j].AddParagraph((dataArrayOperatingExpensesAndTax[j] / dataArraySales[j]).ToString("#,##0%;(#,##0%);-"));
                }
                else
                {
                    if (!skipTable)
                    {
                        row1b.Cells[3 + j].AddParagraph("-");
                    }
                    row2.Cells[3 + j].AddParagraph("-");
                }

                if (!skipTable)
                {
                    row1b.Cells[3 + j].Format.Alignment = ParagraphAlignment.Right;
                    row1b.Cells[3 + j].Borders.Width = 0.25;
                    row1b.Cells[3 + j].Borders.Color = MigraDocCore.DocumentObjectModel.Colors.LightGray;
                }

                row2.Cells[3 + j].Format.Alignment = ParagraphAlignment.Right;
                row2.Cells[3 + j].Borders.Width = 0.25;
                row2.Cells[3 + j].Borders.Color = MigraDocCore.DocumentObjectModel.Colors.LightGray;
            }

            // x axis
            XSeries xseries = chart.XValues.AddXSeries();

            if (_periods.Count == 1)
            {
                xseries.Add(_periods[0].Year.ToString());
            }
            else if (_periods.Count == 2)
            {
                xseries.Add(_periods[0].Year.ToString(),
                            _periods[1].Year.ToString());
            }
            else
            {
                xseries.Add(_periods[0].Year.ToString(),
                            _periods[1].Year.ToString(),
                            _periods[2].Year.ToString());
            }


            chart.XAxis.MajorTickMark = TickMarkType.Outside;
            chart.YAxis.MajorTickMark = TickMarkType.Outside;

            chart.YAxis.TickLabels.Format = "#,###;(#,###)";

            chart.YAxis.HasMajorGridlines = true;

            chart.TopArea.AddParagraph("Profitability compared to sales");
            chart.TopArea.Format.Alignment = ParagraphAlignment.Center;

            chart.PlotArea.LineFormat.Color = MigraDocCore.DocumentObjectModel.Colors.DarkGray;
            chart.PlotArea.LineFormat.Width = 1;

            // The page break makes the next chapter start on a new page.
            _section.AddPageBreak();
        }

        /// <summary>
        /// Returns the i-th entry of ColourManager's colour array, parsed from its string form.
        /// Category k, counted from 0, uses entry k for both its swatch and its chart colour, so
        /// the array needs at least as many entries as there are categories.
        /// </summary>
        private Color GetColourFromIndex(int i)
        {
            return Color.Parse(ColourManager.GetColourArray()[i].ToString());
        }

        private void addCostAnalysisSection(ReportSection sec)
        {
            _section.AddParagraph(sec.Name.ToUpper(), "Heading1");

            string stdText;
            if (_periods.Count == 1)
            {
                stdText = this.StandardTextProvider.GetStandardText("costanalysis1periodtextfile");
            }
            else
            {
                stdText = this.StandardTextProvider.GetStandardText("costanalysismorethan1periodtextfile").Replace("&[periods]", _periods.Count.ToString());
            }

            // Highlight any words marked
            string[] delimiterF = { "&[highlight]" };
            // Splitting on the marker makes every other piece bold. If the text starts with the
            // marker, the first piece is empty and plain, so bold still falls on the text after
            // each opening marker.
            string[] wordsF = stdText.Split(delimiterF, StringSplitOptions.None);
            // Without a marker, the text is added as one TextBody paragraph. With markers, it is
            // built piece by piece into a paragraph that is added without a style name.
            if (stdText.IndexOf("&[highlight]") == -1)
            {
                _section.AddParagraph(stdText, "TextBody");
            }
            else
            {
                Paragraph paragraph = _section.AddParagraph();
                // Highlighting starts off; a marker at index 0 leaves an empty first piece, so bold
                // still falls on the text after each opening marker.
                bool highlight = false;

                for (int i = 0; i < wordsF.Length; i++)
                {
                    if (highlight)
                    {
                        paragraph.AddFormattedText(wordsF[i], TextFormat.Bold);
                    }
                    else
                    {
                        paragraph.AddText(wordsF[i]);
                    }
                    highlight = !highlight;
                }
            }



            // A newline paragraph puts space between the text and the row of pies.
            _section.AddParagraph("\n");

            Table table1;
            // table1 holds a single row of pies: four 3.9 cm columns from addColumns, with pie j
            // in cell 1 + j and cell 0 left as a margin.
            table1 = _section.AddTable();
            table1.Rows.LeftIndent = 0;

            addColumns(table1);

            Row row1 = table1.AddRow();


            Table table2;
            table2 = _section.AddTable();
            // The figures table has the same category rows as the other chapters, but its cells
            // show each category's share of the period total.
            addDataTable(table2, sec);

            for (int j = 0; j < _periods.Count; j++)
            {
                // One pie per period, each 3.8 cm square.
                Chart chart = new Chart(ChartType.Pie2D);

                chart.Left = 0;
                chart.Width = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(3.8);
                chart.Height = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(3.8);

                Series ser = chart.SeriesCollection.AddSeries();

                XSeries xseries = chart.XValues.AddXSeries();

                int i = 0;

                // The first pass adds up the positive category totals for period j; this sum is
                // the base for every percentage in that column.
                double totalPositiveValue = 0;
                foreach (ReportChartCategory reportChartCategory in sec.ReportChart.ReportChartCategories)
                {
                    double dataCell = getTotalForGroups(reportChartCategory.Groups, j, reportChartCategory.ReverseSign);
                    if (dataCell > 0)
                    {
                        totalPositiveValue = totalPositiveValue + dataCell;
                    }
                }

                foreach (ReportChartCategory reportChartCategory in sec.ReportChart.ReportChartCategories)
                {
                    i = i + 1;

                    // Get and Add data.
                    double dataCell = getTotalForGroups(reportChartCategory.Groups, j, reportChartCategory.ReverseSign);

                    // Values of zero or less become a tiny positive slice, so every category still
                    // adds one point in order and point colours stay in step with the table
                    // swatches. The table share then uses this tiny value, so totals of 60, 40 and
                    // -5 show 60%, 40% and a near-zero share.
                    if (dataCell <= 0.0)
                    {
                        dataCell = 0.000000001;
                    }
                    ser.Add(dataCell).FillFormat.Color = GetColourFromIndex(i - 1);
                    xseries.Add(reportChartCategory.Name);


                    // The total is zero only when no category is positive for this period, and
                    // then every cell in that column shows n/a.
                    if( totalPositiveValue == 0 )
                    {
                        table2.Rows[1 + i].Cells[3 + j].AddParagraph("n/a");
                    }
                    else
                    {
                        table2.Rows[1 + i].Cells[3 + j].AddParagraph((dataCell / totalPositiveValue).ToString("#,##0%;(#,##0%);-"));
                    }

                    table2.Rows[1 + i].Cells[3 + j].Borders.Width = 0.25;
                    table2.Rows[1 + i].Cells[3 + j].Borders.Color = MigraDocCore.DocumentObjectModel.Colors.LightGray;

                    table2.Rows[1 + i].Cells[3 + j].Format.Alignment = ParagraphAlignment.Right;
                }

                // The pie's title is the period's year.
                chart.TopArea.AddParagraph(_periods[j].Year.ToString());
                chart.TopArea.Format.Alignment = ParagraphAlignment.Center;

                // Each category adds a point above, so this message appears only when the section
                // has no categories.
                if ( ser.Count == 0 )
                {
                    row1.Cells[1 + j].AddParagraph("No data to display for\n" + _periods[j].Year.ToString() + " Cost analysis");
                    row1.Cells[1 + j].Format.Alignment = ParagraphAlignment.Center;
                    row1.Cells[1 + j].VerticalAlignment = VerticalAlignment.Center;
                }
                else
                {
                    row1.Cells[1 + j].Add(chart);
                }


            }

            _section.AddParagraph(" ");

            _section.AddParagraph(" ");
        }

        private void addCorporationTaxvProfitsSection(ReportSection sec)
        {
            _section.AddParagraph(sec.Name.ToUpper(), "Heading1");

            string stdText;
            if (_periods.Count == 1)
            {
                stdText = this.StandardTextProvider.GetStandardText("corporationtaxvprofits1periodtextfile");
            }
            else
            {
                stdText = this.StandardTextProvider.GetStandardText("corporationtaxvprofitsmorethan1periodtextfile").Replace("&[periods]", _periods.Count.ToString());
            }
            _section.AddParagraph(stdText, "TextBody");

            Table table1;
            table1 = _section.AddTable();
            table1.Rows.LeftIndent = 0;

            addColumns(table1);

            Row row1 = table1.AddRow();


            Table table2;
            table2 = _section.AddTable();
            addDataTable(table2, sec);

            for (int j = 0; j < _periods.Count; j++)
            {

                // Same pie-per-period layout as cost analysis, but non-positive values are left
                // out of the pie.
                Chart chart = new Chart(ChartType.Pie2D);

                chart.Left = "3.8cm";
                chart.Width = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(3.8);
                chart.Height = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(3.8);


                Series ser = chart.SeriesCollection.AddSeries();

                XSeries xseries = chart.XValues.AddXSeries();

                int i = 0;

                double totalPositiveValue = 0;

                foreach (ReportChartCategory reportChartCategory in sec.ReportChart.ReportChartCategories)
                {
                    double dataCell = getTotalForGroups(reportChartCategory.Groups, j, reportChartCategory.ReverseSign);
                    // As in cost analysis, only positive values count, like the pie's slices. The
                    // "n/a" branch covers the case where none is positive.
                    if (dataCell > 0)
                    {
                        totalPositiveValue = totalPositiveValue + dataCell;
                    }
                }

                foreach (ReportChartCategory reportChartCategory in sec.ReportChart.ReportChartCategories)
                {
                    i = i + 1;

                    double dataCell = getTotalForGroups(reportChartCategory.Groups, j, reportChartCategory.ReverseSign);
                    // Only positive values become slices, so a pie may have fewer points than the
                    // table has rows; each slice still takes its category's colour index i - 1,
                    // matching its swatch.
                    if( dataCell > 0 )
                    {
                        ser.Add(dataCell).FillFormat.Color = GetColourFromIndex(i - 1);
                        xseries.Add(reportChartCategory.Name);
                    }

                    if( totalPositiveValue <= 0 )
                    {
                        table2.Rows[1 + i].Cells[3 + j].AddParagraph("n/a");
                    }
                    else
                    {
                        // Shares use the raw value, so a negative figure prints in brackets: net
                        // profit of -10 beside tax of 40 gives (25%) and 100%.
                        table2.Rows[1 + i].Cells[3 + j].AddParagraph((dataCell / totalPositiveValue).ToString("#,##0%;(#,##0%);-"));
                    }

                    table2.Rows[1 + i].Cells[3 + j].Borders.Width = 0.25;
                    table2.Rows[1 + i].Cells[3 + j].Borders.Color = MigraDocCore.DocumentObjectModel.Colors.LightGray;

                    table2.Rows[1 + i].Cells[3 + j].Format.Alignment = ParagraphAlignment.Right;
                }

                chart.TopArea.AddParagraph(_periods[j].Year.ToString() + " Net profit/Tax\n");
                chart.TopArea.Format.Alignment = ParagraphAlignment.Center;

                // No slice was added when no category was positive for this period.
                if (ser.Count == 0)
                {
                    row1.Cells[1 + j].AddParagraph("No data to display for\n" + _periods[j].Year.ToString() + " Net profit/Tax\n");
                    row1.Cells[1 + j].Format.Alignment = ParagraphAlignment.Center;
                    row1.Cells[1 + j].VerticalAlignment = VerticalAlignment.Center;
                }
                else
                {
                    row1.Cells[1 + j].Add(chart);
                }


            }

            // The page break makes the next chapter start on a new page.
            _section.AddPageBreak();

        }

        private void addCashAndBankBalancesSection(ReportSection sec)
        {
            _section.AddParagraph(sec.Name.ToUpper(), "Heading1");

            string stdText;
            if (_periods.Count == 1)
            {
                stdText = this.StandardTextProvider.GetStandardText("cashandbankbalances1periodtextfile");
            }
            else
            {
                stdText = this.StandardTextProvider.GetStandardText("cashandbankbalancesmorethan1periodtextfile").Replace("&[periods]", _periods.Count.ToString());
            }
            _section.AddParagraph(stdText, "TextBody");


            // Built like Sales, with an 8 cm chart height and its own title text.
            Chart chart = new Chart();

            // Set up a stacked column chart.
            chart.Type = ChartType.ColumnStacked2D;

            // Each category adds its own series below.
            Series ser;

            Table table;
            table = _section.AddTable();
            this.addChartTable(table);

            Row row1 = table.AddRow();
            row1.Cells[0].AddParagraph("£");
            row1.Cells[0].Format.Alignment = ParagraphAlignment.Right;
            row1.Cells[0].VerticalAlignment = VerticalAlignment.Center;
            row1.Cells[2].Add(chart);



            // Position and size are set after the chart is placed in its cell; the width follows
            // the Sales rule of 2 cm plus 3.8666... cm per period.
            chart.Left = 0;
            double chartWidth = 3.866666793823242 * _periods.Count;
            chart.Width = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(2 + chartWidth);
            chart.Height = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(8);


            Table table2;
            table2 = _section.AddTable();
            addDataTable(table2, sec);

            int i = 0;
            foreach (ReportChartCategory reportChartCategory in sec.ReportChart.ReportChartCategories)
            {
                i = i + 1;
                ser = chart.SeriesCollection.AddSeries();
                ser.Name = reportChartCategory.Name;
                ser.FillFormat.Color = GetColourFromIndex(i - 1);

                // Values fill row 1 + i of the figures table, the row addDataTable created for
                // this category.
                double[] dataArray = getSumAcrossGroups(reportChartCategory.Groups, reportChartCategory.ReverseSign);
                ser.Add(dataArray);

                for (int j = 0; j < dataArray.Length; j++)
                {
                    table2.Rows[1 + i].Cells[3 + j].AddParagraph(dataArray[j].ToString("£#,##0;(£#,##0);-"));

                    table2.Rows[1 + i].Cells[3 + j].Borders.Width = 0.25;
                    table2.Rows[1 + i].Cells[3 + j].Borders.Color = MigraDocCore.DocumentObjectModel.Colors.LightGray;

                    table2.Rows[1 + i].Cells[3 + j].Format.Alignment = ParagraphAlignment.Right;
                }
            }


            // x axis
            double[] dataArray2;
            if (_periods.Count >= 3)
            {
                dataArray2 = new double[] { 0, 0, 0 };
            }
            else if (_periods.Count == 2)
            {
                dataArray2 = new double[] { 0, 0 };
            }
            else
            {
                dataArray2 = new double[] { 0 };
            }

            ser = chart.SeriesCollection.AddSeries();
            ser.Add(dataArray2);

            // Set up a new series.
            XSeries xseries = chart.XValues.AddXSeries();

            if (_periods.Count == 1)
            {
                xseries.Add(_periods[0].Year.ToString());
            }
            else if (_periods.Count == 2)
            {
                xseries.Add(_periods[0].Year.ToString(),
                            _periods[1].Year.ToString());
            }
            else
            {
                xseries.Add(_periods[0].Year.ToString(),
                            _periods[1].Year.ToString(),
                            _periods[2].Year.ToString());
            }



            chart.XAxis.MajorTickMark = TickMarkType.Outside;
            chart.YAxis.MajorTickMark = TickMarkType.Outside;

            chart.YAxis.TickLabels.Format = "#,###;(#,###)";

            chart.YAxis.HasMajorGridlines = true;

            chart.TopArea.AddParagraph("Cash and bank balances");
            chart.TopArea.Format.Alignment = ParagraphAlignment.Center;


            chart.PlotArea.LineFormat.Color = MigraDocCore.DocumentObjectModel.Colors.DarkGray;
            chart.PlotArea.LineFormat.Width = 1;

            _section.AddParagraph(" ");
            _section.AddParagraph(" ");

        }

        private void addAssetsToLiabilitiesSection(ReportSection sec)
        {
            _section.AddParagraph(sec.Name.ToUpper(), "Heading1");

            // A single standard text is used whatever the number of periods, with no &[periods]
            // replacement.
            string stdText = this.StandardTextProvider.GetStandardText("assetstoliabilitiestextfile");
            _section.AddParagraph(stdText, "TextBody");

            double[] sumAssets;
            double[] sumLiabilities;
            double[] ratioAssets;
            double[] ratioLiabilities;
            // Arrays hold one entry per period, up to three, as in the other builders.
            if (_periods.Count >= 3)
            {
                sumAssets = new double[3];
                sumLiabilities = new double[3];
                ratioAssets = new double[3];
                ratioLiabilities = new double[3];
            }
            else if (_periods.Count == 2)
            {
                sumAssets = new double[2];
                sumLiabilities = new double[2];
                ratioAssets = new double[2];
                ratioLiabilities = new double[2];
            }
            else
            {
                sumAssets = new double[1];
                sumLiabilities = new double[1];
                ratioAssets = new double[1];
                ratioLiabilities = new double[1];
            }

            Chart chart = new Chart(ChartType.BarStacked2D);

            Series ser = chart.SeriesCollection.AddSeries();

            chart.Left = 0;
            chart.Width = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(14.8);
            // Height grows by 2 cm per period: three periods give 2 + 6 = 8 cm.
            double chartHeight = 2 * _periods.Count;
            chart.Height = MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(2 + chartHeight);

            Table table2;
            table2 = _section.AddTable();
            // A 1 cm column for the Year label and a 16 cm column for the chart, filled in the
            // single row added next.
            this.addAssetChartTable(table2);

            Row row1 = table2.AddRow();
            row1.Cells[0].AddParagraph("Year");
            row1.Cells[0].Format.Alignment = ParagraphAlignment.Right;
            row1.Cells[0].VerticalAlignment = VerticalAlignment.Center;
            row1.Cells[1].Add(chart);

            Table table;
            table = _section.AddTable();
            // Rows 2 and 3 of this table are the first two categories' swatch rows, and the ratios
            // below are written into them, so the definition needs assets listed first and
            // liabilities second.
            addDataTable(table, sec);

            int i = 0;
            foreach (ReportChartCategory reportChartCategory in sec.ReportChart.ReportChartCategories)
            {
                i = i + 1;
                // Each group is judged only by its sign in each period, whatever its category: a
                // negative total counts as a liability at its magnitude, anything else as an
                // asset. For example, groups of 300 and -100 give assets of 300 and liabilities of
                // 100.
                foreach (string group in reportChartCategory.Groups)
                {
                    // Get and Add data.
                    double[] dataArray = getSumAcrossAGroup(group, reportChartCategory.ReverseSign);
                    for (int j = 0; j < dataArray.Length; j++)
                    {
                        if (dataArray[j] < 0)
                        {
                            dataArray[j] = (-1) * dataArray[j];
                            sumLiabilities[j] = sumLiabilities[j] + dataArray[j];
                        }
                        else
                        {
                            sumAssets[j] = sumAssets[j] + dataArray[j];
                        }
                    }
                }
            }

            for (int j = 0; j < _periods.Count; j++)
            {
                // Each value is a percentage of the combined total, stored in reverse order so
                // that index 0 holds the last period, matching the reversed year labels below.
                // Assets of 300 and liabilities of 100 give 75 and 25.
                ratioAssets[_periods.Count-1 - j] = ( sumAssets[j] / (sumAssets[j] + sumLiabilities[j]) ) * 100;
                ratioLiabilities[_periods.Count - 1 - j] = (sumLiabilities[j] / (sumAssets[j] + sumLiabilities[j])) * 100;

                // The table keeps period order and divides by 100 to show a percentage, so 75
                // prints 75%; an exact zero prints -%.
                table.Rows[2].Cells[3 + j].AddParagraph((ratioAssets[_periods.Count - 1 - j] / 100).ToString("#,##0%;(#,##0%);-%"));

                table.Rows[2].Cells[3 + j].Borders.Width = 0.25;
                table.Rows[2].Cells[3 + j].Borders.Color = MigraDocCore.DocumentObjectModel.Colors.LightGray;

                table.Rows[2].Cells[3 + j].Format.Alignment = ParagraphAlignment.Right;

                table.Rows[3].Cells[3 + j].AddParagraph((ratioLiabilities[_periods.Count - 1 - j] / 100).ToString("#,##0%;(#,##0%);-%"));

                table.Rows[3].Cells[3 + j].Borders.Width = 0.25;
                table.Rows[3].Cells[3 + j].Borders.Color = MigraDocCore.DocumentObjectModel.Colors.LightGray;

                table.Rows[3].Cells[3 + j].Format.Alignment = ParagraphAlignment.Right;
            }


            // Series names come from categories 0 and 1, so at least two categories are needed;
            // colours 0 and 1 match their swatches.
            ser.Name = sec.ReportChart.ReportChartCategories[0].Name;
            ser.Add(ratioAssets);
            ser.FillFormat.Color = GetColourFromIndex(0);

            ser = chart.SeriesCollection.AddSeries();
            ser.Name = sec.ReportChart.ReportChartCategories[1].Name;
            ser.Add(ratioLiabilities);
            ser.FillFormat.Color = GetColourFromIndex(1);


            chart.XAxis.Title.Caption = " ";

            chart.YAxis.MajorTickMark = TickMarkType.Outside;
            // Whole numbers with thousands separators; '#,###' writes nothing at the zero tick.
            chart.YAxis.TickLabels.Format = "#,###";
            chart.YAxis.Title.Caption = "%";
            chart.YAxis.Title.Alignment = HorizontalAlignment.Center;
            chart.YAxis.HasMajorGridlines = true;
            // The maximum sits just above 100 so that stacked shares totalling 100 fit inside the
            // scale.
            chart.YAxis.MaximumScale = 100.1;


            // x axis
            XSeries xseries = chart.XValues.AddXSeries();

            // Labels run from the highest period index down to index 0, matching the reversed
            // ratio arrays.
            if (_periods.Count == 1)
            {
                xseries.Add(_periods[0].Year.ToString());
            }
            else if (_periods.Count == 2)
            {
                xseries.Add(_periods[1].Year.ToString(),
                            _periods[0].Year.ToString());
            }
            else
            {
                xseries.Add(_periods[2].Year.ToString(),
                            _periods[1].Year.ToString(),
                            _periods[0].Year.ToString());
            }

            chart.TopArea.AddParagraph("Assets to Liabilities");
            chart.TopArea.Format.Alignment = ParagraphAlignment.Center;


            chart.PlotArea.LineFormat.Color = MigraDocCore.DocumentObjectModel.Colors.DarkGray;
            chart.PlotArea.LineFormat.Width = 1;


        }

        /// <summary>
        /// Builds an upper-case day with an ordinal suffix, then the month name and year. Days 11
        /// to 13 are tested before the last digit, so 12 gives 12TH while 22 gives 22ND; 1, 21 and
        /// 31 give ST, and 3 and 23 give RD.
        /// </summary>
        private string convertDateToVeryLongString(DateTime date)
        {
            int day = date.Day;
            int month = date.Month;
            int year = date.Year;

            string dateString = "";
            if (day >= 11 && day <= 13)
            {
                dateString += day + "TH ";
            }
            else if (day.ToString().EndsWith("1"))
            {
                dateString += day + "ST ";
            }
            else if (day.ToString().EndsWith("2"))
            {
                dateString += day + "ND ";
            }
            else if (day.ToString().EndsWith("3"))
            {
                dateString += day + "RD ";
            }
            else
            {
                dateString += day + "TH ";
            }

            // DateTime.Month always falls between 1 and 12, so exactly one of these branches adds
            // the month name and year.
            if (month == 1)
            {
                dateString += "JANUARY " + year;
            }
            else if (month == 2)
            {
                dateString += "FEBRUARY " + year;
            }
            else if (month == 3)
            {
                dateString += "MARCH " + year;
            }
            else if (month == 4)
            {
                dateString += "APRIL " + year;
            }
            else if (month == 5)
            {
                dateString += "MAY " + year;
            }
            else if (month == 6)
            {
                dateString += "JUNE " + year;
            }
            else if (month == 7)
            {
                dateString += "JULY " + year;
            }
            else if (month == 8)
            {
                dateString += "AUGUST " + year;
            }
            else if (month == 9)
            {
                dateString += "SEPTEMBER " + year;
            }
            else if (month == 10)
            {
                dateString += "OCTOBER " + year;
            }
            else if (month == 11)
            {
                dateString += "NOVEMBER " + year;
            }
            else if (month == 12)
            {
                dateString += "DECEMBER " + year;
            }

            return dateString;
        }

        /// <summary>
        /// Four equal, centred 3.9 cm columns, 15.6 cm in all, used for the rows of pie charts.
        /// </summary>
        private void addColumns(Table table)
        {
            Column column;
            column = table.AddColumn("3.9cm");
            column.Format.Alignment = ParagraphAlignment.Center;

            column = table.AddColumn("3.9cm");
            column.Format.Alignment = ParagraphAlignment.Center;

            column = table.AddColumn("3.9cm");
            column.Format.Alignment = ParagraphAlignment.Center;

            column = table.AddColumn("3.9cm");
            column.Format.Alignment = ParagraphAlignment.Center;
        }

        /// <summary>
        /// Columns only, with no rows: a 0.9 cm spacer, a centred 0.4 cm column, a 3 cm
        /// left-aligned column and one 4.5 cm column per period.
        /// </summary>
        private void addCostAnalysisDataTable(Table table)
        {
            
            Column column = table.AddColumn("0.9cm");
            column = table.AddColumn("0.4cm");
            column.Format.Alignment = ParagraphAlignment.Center;
            column = table.AddColumn("3cm");
            column.Format.Alignment = ParagraphAlignment.Left;
            for (int i = 0; i < _periods.Count; i++)
            {
                column = table.AddColumn("4.5cm");
                column.Format.Alignment = ParagraphAlignment.Center;
            }

        }
        /// <summary>
        /// Same columns and year headings as addDataTable, but without category rows, which
        /// addProfitabilitySection appends itself.
        /// </summary>
        private void addProfitabilityDataTable(Table table)
        {

            Column column = table.AddColumn("0.1cm");
            column = table.AddColumn("0.4cm");
            column.Format.Alignment = ParagraphAlignment.Center;
            column = table.AddColumn("3.9cm");
            column.Format.Alignment = ParagraphAlignment.Left;
            for (int i = 0; i < _periods.Count; i++)
            {
                column = table.AddColumn("3.9cm");
                column.Format.Alignment = ParagraphAlignment.Center;
            }

            // Row 0 stays empty for spacing; row 1 carries the year headings in columns 3 onward.
            table.AddRow();
            table.AddRow();

            for (int k = 0; k < _periods.Count; k++)
            {
                table.Rows[1].Cells[3 + k].AddParagraph(_periods[k].Year.ToString());
                table.Rows[1].Cells[3 + k].Format.Alignment = ParagraphAlignment.Center;

                table.Rows[1].Cells[3 + k].Borders.Width = 0.25;
                table.Rows[1].Cells[3 + k].Borders.Color = MigraDocCore.DocumentObjectModel.Colors.LightGray;
            }
        }

        /// <summary>
        /// A 1 cm label column beside a 16 cm chart column.
        /// </summary>
        private void addAssetChartTable(Table table)
        {
            Column column;
            column = table.AddColumn("1cm");
            column = table.AddColumn("16cm");
        }

        /// <summary>
        /// 2.3 cm for the £ label, a 0.1 cm gap, then the chart column, given as a number rather
        /// than a unit string.
        /// </summary>
        private void addChartTable(Table table)
        {
            Column column;
            column = table.AddColumn("2.3cm");
            column = table.AddColumn("0.1cm");
            column = table.AddColumn(11.6f);
        }

        /// <summary>
        /// Shared figures table: a 0.1 cm spacer, a 0.4 cm swatch column, a 3.9 cm name column and
        /// one 3.9 cm column per period, so three periods take 16.1 cm. Callers fill cells 3 + j in
        /// rows 2 onward.
        /// </summary>
        private void addDataTable(Table table, ReportSection sec)
        {
            Column column = table.AddColumn("0.1cm");
            column = table.AddColumn("0.4cm");
            column.Format.Alignment = ParagraphAlignment.Center;
            column = table.AddColumn("3.9cm");
            column.Format.Alignment = ParagraphAlignment.Left;
            for (int i = 0; i < _periods.Count; i++)
            {
                column = table.AddColumn("3.9cm");
                column.Format.Alignment = ParagraphAlignment.Center;
            }



            // Row 0 stays empty for spacing; row 1 holds the years.
            table.AddRow();
            table.AddRow();

            for (int k = 0; k < _periods.Count; k++)
            {
                table.Rows[1].Cells[3 + k].AddParagraph(_periods[k].Year.ToString());
                table.Rows[1].Cells[3 + k].Format.Alignment = ParagraphAlignment.Center;

                table.Rows[1].Cells[3 + k].Borders.Width = 0.25;
                table.Rows[1].Cells[3 + k].Borders.Color = MigraDocCore.DocumentObjectModel.Colors.LightGray;
            }



            // Category k gets row k + 2 with swatch colour k, the same colour index its chart
            // series or slice uses.
            for (int i = 0; i < sec.ReportChart.ReportChartCategories.Count; i++)
            {
                table.AddRow();

                table.Rows[i + 2].Cells[1].Shading.Color = GetColourFromIndex(i);
                table.Rows[i + 2].Cells[1].Borders.Width = 0.25;
                table.Rows[i + 2].Cells[1].Borders.Color = MigraDocCore.DocumentObjectModel.Colors.LightGray;

                table.Rows[i + 2].Cells[2].AddParagraph(sec.ReportChart.ReportChartCategories[i].Name);
                table.Rows[i + 2].Cells[2].Borders.Width = 0.25;
                table.Rows[i + 2].Cells[2].Borders.Color = MigraDocCore.DocumentObjectModel.Colors.LightGray;
            }
        }

        /// <summary>
        /// Seven columns: 1.8 cm, then three pairs of a centred 0.4 cm column and a left-aligned
        /// 4.5 cm column.
        /// </summary>
        private void add3ColumnTable(Table table)
        {
            Column column;
            column = table.AddColumn("1.8cm");
            for (int i = 0; i < 3; i++)
            {
                column = table.AddColumn("0.4cm");
                column.Format.Alignment = ParagraphAlignment.Center;
                column = table.AddColumn("4.5cm");
                column.Format.Alignment = ParagraphAlignment.Left;
            }
        }
    }
}
