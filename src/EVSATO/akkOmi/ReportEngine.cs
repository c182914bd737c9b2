/*
 * Turns the table passed in into a PDF report on disk. Generate gives the table to the report and
 * loads settings, group mappings and report definitions from their XML files. The report then
 * builds a MigraDoc document from the first definition, and that document is rendered. If the
 * application license is a trial, every page gets a diagonal watermark. The file is saved in the
 * client folder, the user is asked before an existing file is overwritten, and the saved PDF is
 * opened with the system's default program.
 */
using System;
using System.Net.Mail;
using System.IO;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using PdfSharp.Charting;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.Rendering;

namespace EVSATO.akkOmi
{
    class ReportEngine
    {

        public void Generate(DataTable tbFile, List<DateTime> periods, String clientsName, String pathToClientFile, string financialYear0Definition, String financialYear1Definition, String financialYear2Definition, String serverName, ReportBase report)
        {
            MigraDocCore.Rendering.PdfDocumentRenderer pdfRenderer = new PdfDocumentRenderer();

            report.TBData = tbFile;

            ConfigFileManager cFileManager = new ConfigFileManager();

            // These are assigned before report.Generate so the report can use them; Reports[0]
            // needs at least one definition in the file.
            report.Settings = (GeneralSettings)cFileManager.GetObjectFromFile(akkOmiApp.XmlFileNames.SettingsFile, typeof(GeneralSettings));
            report.Mappings = (Mappings)cFileManager.GetObjectFromFile(akkOmiApp.XmlFileNames.GroupMappings, typeof(Mappings));
            ReportDefinitions rDefs = (ReportDefinitions)cFileManager.GetObjectFromFile(akkOmiApp.XmlFileNames.ReportDefinitions, typeof(ReportDefinitions));

            Document doc = report.Generate(rDefs.Reports[0], periods, clientsName, financialYear0Definition, financialYear1Definition, financialYear2Definition);

            pdfRenderer.Document = doc;

            pdfRenderer.RenderDocument();

            if (App.Instance.Lic.IsTrialVersion)
            {
                foreach (PdfPage page in pdfRenderer.PdfDocument.Pages)
                {
                    // Prepend draws the watermark beneath the page's existing content, so the
                    // report text stays on top.
                    XGraphics gfx = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Prepend);
                    XFont font = new XFont("Arial", 72);

                    string text = "akkOmi Trial Version";
                    XSize size = gfx.MeasureString(text, font);

                    // Transform Graphics.
                    gfx.TranslateTransform(((double)page.Width) / 2, ((double)page.Height) / 2);
                    // Rotating by minus atan(height/width) about the page centre lines the text up
                    // with the diagonal from lower left to upper right; for an A4 page of 595 by
                    // 842 points that is about -54.7 degrees.
                    gfx.RotateTransform(-Math.Atan(((double)page.Height) / ((double)page.Width)) * 180 / Math.PI);
                    gfx.TranslateTransform(-((double)page.Width) / 2, -((double)page.Height) / 2);

                    // Draw the text.
                    XStringFormat format = new XStringFormat();
                    format.Alignment = XStringAlignment.Near;
                    format.LineAlignment = XLineAlignment.Near;
                    XBrush brush = new XSolidBrush(XColor.FromArgb(255, 226, 226, 226));
                    // The start point is half the measured text size away from the centre, so the
                    // string is centred before the rotation about that centre is applied.
                    gfx.DrawString(text, font, brush, new XPoint((((double)page.Width) - size.Width) / 2, (((double)page.Height) - size.Height) / 2), format);
                }
            }


            // A client ClientX with year definition fy1 gives "ClientX - FY1 " followed by the
            // upper-cased long date of periods[0] and ".pdf". The long date format follows the
            // current culture, and periods must not be empty.
            String pathToFile = Path.Combine(pathToClientFile, clientsName + " - " + financialYear0Definition.ToUpper() + " " + periods[0].ToLongDateString().ToUpper() + ".pdf");

            if (File.Exists(pathToFile))
            {
                // No is the default button; answering No leaves the existing file untouched and
                // ends without a message.
                if (MessageBox.Show("It seems that the following file already exists: \n" + pathToFile + "\n\nDo you want to overwrite this file?", "File Exists", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    try
                    {
                        // Process.Start is inside the same try, so a failure to open the file
                        // shows the same message as a failure to save it.
                        pdfRenderer.Save(pathToFile);
                        System.Diagnostics.Process.Start(pathToFile);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("There was a problem saving the pdf file. Please ensure that the following document is closed and regenerate \n" + pathToFile, "File Already Open", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            else
            {
                try
                {
                    pdfRenderer.Save(pathToFile);
                    System.Diagnostics.Process.Start(pathToFile);
                }
                catch (Exception)
                {
                    MessageBox.Show("There was a problem saving the pdf file. Please ensure that the following document is closed and regenerate \n" + pathToFile, "File Already Open", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

            }

        }
    }
}
