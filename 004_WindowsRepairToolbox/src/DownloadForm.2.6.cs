/*
 * Handles three events of a download window: a link click starts a process on a fixed value, a tab
 * change moves one shared set of labels and panels onto the selected tab, and download progress
 * refreshes the speed, percentage and size labels.
 */
using System;
using System.Management;
using System.Windows.Forms;
using Ionic.Zip;
using System.Net;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Xml.Serialization;
using BCrypt.Net;
using System.Security.Permissions;
using OpenHardwareMonitor.Hardware;
using AForge.Video;
using AForge.Video.DirectShow;

public partial class DownloadForm : Form
{
   void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
   {
      StartProcessFile(Module.bw<string>(1495509997u));
   }

   void OnTabChanged(object sender, EventArgs e)
   {
      int index = GetSelectedTabIndex(mainTabs);
      // Only tabs 0 to 3 take the shared controls; any other index, including -1 with no
      // selection, leaves them where they are.
      if (index < 0 || index > 3)
         return;
      Control.ControlCollection controls = GetControls(GetTabPageAt(GetTabPages(mainTabs), index));
      AddControl(controls, Label2);
      AddControl(controls, TableLayoutPanel1);
      AddControl(controls, TableLayoutPanel2);
      AddControl(controls, TableLayoutPanel3);
      AddControl(controls, TableLayoutPanel4);
      AddControl(controls, TableLayoutPanel5);
      AddControl(controls, TableLayoutPanel6);
      AddControl(controls, TableLayoutPanel7);
      AddControl(controls, Label55);
      AddControl(controls, TableLayoutPanel8);
      // The status and progress controls join only tabs 1 and 2.
      if (index == 1 || index == 2)
      {
         AddControl(controls, GroupBox10);
         AddControl(controls, statusGroup);
         AddControl(controls, bytesLabel);
         AddControl(controls, speedLabel);
         AddControl(controls, percentLabel);
      }
   }

   void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
   {
      // Speed is kilobytes per second since the stopwatch started: 2,048,000 bytes after 4 seconds
      // gives 2000 / 4 = 500.
      speedLabel2.Text = string.Format(Module.bx<string>(2841515515u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bx<string>(76570339u)));
      progressBar2.Value = e.ProgressPercentage;
      percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bz<string>(3892086439u);
      // Both sizes are in megabytes, dividing by 1024 twice.
      bytesLabel2.Text = string.Format(Module.bu<string>(2208341395u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bv<string>(354771150u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bx<string>(365678628u)));
      totalBytes = e.TotalBytesToReceive;
   }
}
