/*
 * Sets up the MigraDoc styles a report document uses and holds a palette of chart series colours.
 * DefineStyles reads the font name and size from the application settings and applies them to
 * Normal. It then creates or adjusts the named styles that report code refers to by string. Most
 * of these derive from Normal, so their font follows it unless they override it. Custom names such
 * as ReportTitle, DataTable and TOC exist on a document only after this has run on it.
 */
using System;
using System.Linq;
using MigraDocCore.DocumentObjectModel;

namespace EVSATO.akkOmi
{
    /// <summary>
    /// Defines document styles.
    /// </summary>
    public class Styles
    {
        /// <summary>
        /// Defines the styles used in the document.
        /// </summary>
        public static void DefineStyles(Document document)
        {
            string name = akkOmiApp.Instance.GetSettings().Font;
            // FontSize is a string such as "10pt", and the "pt" suffix is stripped before
            // conversion, so "10pt" becomes 10. Any other unit or extra text makes Convert.ToInt32
            // throw FormatException.
            int fontSize = Convert.ToInt32(akkOmiApp.Instance.GetSettings().FontSize.Replace("pt", ""));

            // Get the predefined style Normal.
            Style style = document.Styles["Normal"];
            // Because all styles are derived from Normal, the next line changes the 
            // font of the whole document. Or, more exactly, it changes the font of
            // all styles and paragraphs that do not redefine the font.
            style.Font.Name = name;
            style.Font.Size = fontSize;

            // ReportTitle pushes the title 5.8cm down the page, centres it, and reserves 12cm of
            // space after it.
            style = document.Styles.AddStyle("ReportTitle", "Normal");
            style.Font.Bold = false;
            style.Font.Size = fontSize;
            style.ParagraphFormat.SpaceBefore = "5.8cm";
            style.ParagraphFormat.SpaceAfter = "12cm";
            style.ParagraphFormat.Alignment = ParagraphAlignment.Center;

            style = document.Styles.AddStyle("CompanyAddress", "Normal");
            style.Font.Size = fontSize;
            style.ParagraphFormat.SpaceBefore = "0cm";
            style.ParagraphFormat.SpaceAfter = "1cm";
            style.ParagraphFormat.Alignment = ParagraphAlignment.Center;

            style = document.Styles.AddStyle("TextBody", "Normal");
            style.Font.Bold = false;
            style.Font.Size = fontSize;
            style.ParagraphFormat.SpaceBefore = "0cm";
            style.ParagraphFormat.SpaceAfter = "0.5cm";
            style.ParagraphFormat.Alignment = ParagraphAlignment.Left;

            style = document.Styles.AddStyle("DataLabel", "Normal");
            style.Font.Bold = false;
            // Data labels and data tables use two points less than the base size, e.g. 8 when the
            // setting is "10pt".
            style.Font.Size = fontSize - 2;
            style.ParagraphFormat.SpaceBefore = "0cm";
            style.ParagraphFormat.SpaceAfter = "0cm";

            style = document.Styles.AddStyle("DataTable", "Normal");
            style.Font.Bold = false;
            style.Font.Size = fontSize - 2;
            style.ParagraphFormat.SpaceBefore = "0cm";
            style.ParagraphFormat.SpaceAfter = "0cm";

            style = document.Styles["Heading1"];
            // Heading1 is one point above the base size, while Heading2 and Heading3 below use
            // fixed sizes of 12 and 10 that ignore the font setting.
            style.Font.Size = fontSize + 1;
            style.Font.Bold = true;
            style.Font.Underline = Underline.Single;
            style.ParagraphFormat.SpaceBefore = "0cm";
            style.ParagraphFormat.SpaceAfter = "0cm";

            style = document.Styles["Heading2"];
            style.Font.Size = 12;
            style.Font.Bold = true;
            style.ParagraphFormat.PageBreakBefore = false;
            // Plain numbers convert to a MigraDoc Unit in points, so 6 here means 6pt.
            style.ParagraphFormat.SpaceBefore = 6;
            style.ParagraphFormat.SpaceAfter = 6;

            style = document.Styles["Heading3"];
            style.Font.Size = 10;
            style.Font.Bold = true;
            style.Font.Italic = true;
            style.ParagraphFormat.SpaceBefore = 6;
            style.ParagraphFormat.SpaceAfter = 3;


            style = document.Styles["Header"];
            // A right-aligned tab stop at 16cm lets header text placed after a tab character end
            // flush at that position.
            style.ParagraphFormat.AddTabStop("16cm", TabAlignment.Right);

            style = document.Styles["Footer"];
            // A centred tab stop at 8cm centres footer text placed after a tab.
            style.ParagraphFormat.AddTabStop("8cm", TabAlignment.Center);

            // Create a new style called TextBox based on style Normal
            style = document.Styles.AddStyle("TextBox", "Normal");
            style.ParagraphFormat.Alignment = ParagraphAlignment.Justify;
            style.ParagraphFormat.Borders.Width = 2.5;
            style.ParagraphFormat.Borders.Distance = "3pt";
            style.ParagraphFormat.Shading.Color = Colors.SkyBlue;

            // Create a new style called TOC based on style Normal
            style = document.Styles.AddStyle("TOC", "Normal");
            // Dot leaders fill the gap up to the right-aligned stop at 16cm, so text after a tab
            // sits at the right with dots before it.
            style.ParagraphFormat.AddTabStop("16cm", TabAlignment.Right, TabLeader.Dots);
            style.ParagraphFormat.Font.Color = Colors.Blue;


        }

        /// <summary>
        /// Series colours as unsigned 32-bit values: 56 entries, some of them repeated.
        /// </summary>
        internal static uint[] SeriesColors = new uint[]
        {
            4284900966U, 4289967027U, 4282400832U, 4286611584U, 4291611852U, 
		    4281545523U, 4288256409U, 4291611903U, 4278190208U, 4294902015U, 
		    4294967040U, 4278255615U, 4286578816U, 4286578688U, 4278222976U, 
		    4278190335U, 4278242559U, 4291624959U, 4291624908U, 4294967193U, 
		    4288269567U, 4294941132U, 4291598847U, 4294954137U, 4281558783U, 
		    4281584844U, 4288269312U, 4294953984U, 4294940928U, 4294927872U, 
		    4284901017U, 4288059030U, 4278203238U, 4281571686U, 4278203136U, 
		    4281545472U, 4288230144U, 4288230246U, 4281545625U, 4281545523U, 
		    4278190080U, 4294967295U, 4294901760U, 4278255360U, 4278190335U, 
		    4294967040U, 4294902015U, 4278255615U, 4286578688U, 4278222848U, 
		    4278190208U, 4286611456U, 4286578816U, 4278222976U, 4290822336U, 
		    4286611584U
        };
    }
}
