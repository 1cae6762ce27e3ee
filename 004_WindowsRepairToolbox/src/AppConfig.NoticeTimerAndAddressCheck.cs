/*
 * Two nested helpers of the form: a tick handler that hides the notice label once, and a check of
 * whether text holds the endpoint's address followed by a fixed suffix.
 */
using System;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
	private sealed partial class TimerHolder
	{
		internal void OnTimerTick(object sender, EventArgs e)
		{
			SetVisible(Owner.noticeLabel, false);
			// Stopping the timer here means each start of HideTimer hides the notice only once.
			StopTimer(HideTimer);
		}
		internal static void SetVisible(Control control, bool visible)
		{
			control.Visible = visible;
		}
		internal static void StopTimer(Timer timer)
		{
			timer.Stop();
		}
	}
	private sealed class AddressChecker
	{
		public IPEndPoint Endpoint;
		internal bool MatchesAddress(string text)
		{
			// This throws if Endpoint is unset. The match is ordinal and case-sensitive.
			return Contains(text, Concatenate(ToText(GetAddress(Endpoint)), Module.bo<string>(1080700135u)));
		}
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
		internal static bool Contains(string text, string value)
		{
			return text.Contains(value);
		}
	}
}
