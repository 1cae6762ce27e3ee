// Stand-in for the RichTextBoxPrintCtrl library (a RichTextBox that prints its own text page by
// page). Print draws the text from charFrom on the page's margin bounds, as much as fits, and
// returns the index of the first character that did not fit (charTo when all did).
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
            Rectangle bounds = e.MarginBounds;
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
                return charFrom + fitted;
            }
        }
    }
}
