/*
 * Abstract base for report layouts that gives each derived report one MigraDoc document and three
 * shared table colours. It also offers helpers to locate the logo, map grid cell alignment to
 * paragraph alignment, add a centred header with the client name, and add a centred page-number
 * footer. The logo folder and font size are read from the application settings each time a helper
 * runs.
 */
using System;
using System.Net.Mail;
using System.IO;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.Rendering;

namespace EVSATO.akkOmi
{
    abstract class ReportPageLayoutBase : ReportBase
    {
        protected Document document = new MigraDocCore.DocumentObjectModel.Document();

        /// <summary>
        /// Static, so every layout shares them: a mid blue for borders, a pale blue fill and a
        /// light gray fill.
        /// </summary>
        protected static Color tableBorder = new Color(81, 125, 192);
        protected static Color tableBlue = new Color(235, 240, 249);
        protected static Color tableGray = new Color(242, 242, 242);


        public ReportPageLayoutBase()
        {

        }

        protected String getPathToLogo()
        {


            String pathToLogo = akkOmiApp.Instance.GetSettings().PathToLogo;

            // The logo must be named Logo.png inside the folder given by PathToLogo.
            return Path.Combine(pathToLogo, "Logo.png");
        }

        public ParagraphAlignment GetParaAlignment(System.Windows.Forms.DataGridViewContentAlignment align)
        {
            // Matches on the suffix of the enum name: MiddleRight ends in "right" and gives Right,
            // while NotSet matches no suffix and falls back to Left.
            if (align.ToString().ToLower().EndsWith("center"))
            {
                return ParagraphAlignment.Center;
            }
            else if (align.ToString().ToLower().EndsWith("right"))
            {
                return ParagraphAlignment.Right;
            }
            else if (align.ToString().ToLower().EndsWith("left"))
            {
                return ParagraphAlignment.Left;
            }
            else
            {
                return ParagraphAlignment.Left;
            }
        }


        protected void AddHeader(Section section, String clientName)
        {
            Paragraph paragraph = section.Headers.Primary.AddParagraph();

            paragraph.Format.SpaceAfter = "1cm";
            // FontSize is a settings string converted to a MigraDoc Unit, and the header and
            // footer both use it.
            paragraph.Format.Font.Size = akkOmiApp.Instance.GetSettings().FontSize;
            paragraph.Format.Alignment = ParagraphAlignment.Center;
            paragraph.AddText(clientName.ToUpper());

        }

        protected void AddFooter(Section section)
        {
            Paragraph paragraph = section.Footers.Primary.AddParagraph();

            paragraph.Format.SpaceBefore = "1cm";
            paragraph.Format.Font.Size = akkOmiApp.Instance.GetSettings().FontSize;
            paragraph.Format.Alignment = ParagraphAlignment.Center;
            paragraph.AddText("Page ");
            // The page field is filled in at render time, giving "Page 1", "Page 2" and so on.
            paragraph.AddPageField();


        }
    }




}
