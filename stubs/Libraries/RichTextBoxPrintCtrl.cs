// Stand-in for the RichTextBoxPrintCtrl library (a RichTextBox that prints its own text page by
// page). Print draws the text from charFrom on the page's margin bounds, as many whole lines as
// fit, and returns the index of the first character that it did not draw (charTo when all fit).
// It measures and draws in points, the margins (hundredths of an inch) converted: libgdiplus
// places text in the Graphics' device units, which on Mono's printer page (PostScript) are
// points, so in another page unit it draws fewer lines there than MeasureString counts.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace RichTextBoxPrintCtrl
{
    public class RichTextBoxPrintCtrl : RichTextBox
    {
        public int Print(int charFrom, int charTo, PrintPageEventArgs e)
        {
            string text = Text;
            charTo = Math.Min(charTo, text.Length);
            if (charFrom >= charTo)
            {
                return charTo;
            }
            string rest = text.Substring(charFrom, charTo - charFrom);
            Rectangle margins = e.MarginBounds;
            RectangleF bounds = new RectangleF(margins.X * 0.72f, margins.Y * 0.72f, margins.Width * 0.72f, margins.Height * 0.72f);
            GraphicsUnit unit = e.Graphics.PageUnit;
            e.Graphics.PageUnit = GraphicsUnit.Point;
            using (StringFormat format = new StringFormat(StringFormatFlags.LineLimit))
            {
                int fitted;
                int lines;
                e.Graphics.MeasureString(rest, Font, bounds.Size, format, out fitted, out lines);
                // A page always takes at least one character, so a job ends.
                fitted = Math.Max(1, fitted);
                using (Brush brush = new SolidBrush(ForeColor))
                {
                    e.Graphics.DrawString(rest.Substring(0, fitted), Font, brush, bounds, format);
                }
                e.Graphics.PageUnit = unit;
                return charFrom + fitted;
            }
        }
    }
}
