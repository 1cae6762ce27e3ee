/*
 * Nested helpers of DownloadForm. EndPointMatcher wraps single calls on endpoints and strings.
 * ReloadContext pairs a timer with the form that owns it, so that one tick hides the form's second
 * status label and then stops the timer.
 */
using System;
using System.Net;
using System.Windows.Forms;

#nullable disable

public partial class DownloadForm : Form
{
    private sealed partial class EndPointMatcher
    {
        internal static IPAddress GetAddress(IPEndPoint endPoint)
        {
            return endPoint.Address;
        }

        internal static string ToText(object value)
        {
            return value.ToString();
        }

        internal static string Concatenate(string first, string second)
        {
            return first + second;
        }

        /// <summary>
        /// The test is ordinal and case-sensitive, and a null value throws.
        /// </summary>
        internal static bool ContainsText(string text, string value)
        {
            return text.Contains(value);
        }
    }

    private sealed class ReloadContext
    {
        public Timer DelayTimer;
        public DownloadForm Owner;

        /// <summary>
        /// Stopping the timer inside its own tick makes the hide happen once. Both fields must be
        /// set before the first tick, or this handler throws.
        /// </summary>
        internal void HandleTick(object sender, EventArgs e)
        {
            this.Owner.StatusLabel2.Visible = false;
            this.DelayTimer.Stop();
        }
    }
}
