/*
 * Restores files from a user-chosen zip archive into the application's plugins Split folder, then
 * rearranges folders and carries saved values across. The load handler checks the chosen file,
 * then starts a BackgroundWorker whose DoWork runs on a worker thread and shares progress with the
 * UI only through plain fields. A 25 ms timer on the UI thread copies those fields into the label,
 * progress bar and title. Closing the form sets isClosing, which stops extraction at the next
 * entry. The completion handler, back on the UI thread, reports success, the stop or the error.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Ionic.Zip;
using System.Threading;
using System.ComponentModel;

public class UpdateForm : System.Windows.Forms.Form
{
   #region " Designer Generated Code "

   //Form overrides dispose to clean up the component list.
   protected override void Dispose(bool disposing)
   {
      // Only the explicit Dispose path frees the designer container, which owns Timer1, so the
      // timer is stopped and released with the form.
      if (disposing)
      {
         if (components != null)
         {
            components.Dispose();
         }
      }
      base.Dispose(disposing);
   }

   //Required by the Windows Form Designer
   private System.ComponentModel.IContainer components;
   private System.Windows.Forms.ProgressBar ProgressBar1;
   private System.Windows.Forms.Label Label1;
   private System.Windows.Forms.Timer Timer1;
   private System.Windows.Forms.OpenFileDialog OpenFileDialog1;

   //NOTE: The following procedure is required by the Windows Form Designer
   //It can be modified using the Windows Form Designer.  
   //Do not modify it using the code editor.
   private void InitializeComponent()
   {
      this.components = new System.ComponentModel.Container();
      this.ProgressBar1 = new System.Windows.Forms.ProgressBar();
      this.Label1 = new System.Windows.Forms.Label();
      this.Timer1 = new System.Windows.Forms.Timer(this.components);
      this.OpenFileDialog1 = new System.Windows.Forms.OpenFileDialog();
      this.SuspendLayout();
      // 
      // ProgressBar1
      // 
      this.ProgressBar1.Location = new System.Drawing.Point(12, 14);
      this.ProgressBar1.Name = "ProgressBar1";
      this.ProgressBar1.Size = new System.Drawing.Size(459, 23);
      this.ProgressBar1.TabIndex = 0;
      // 
      // Label1
      // 
      this.Label1.AutoEllipsis = true;
      this.Label1.Location = new System.Drawing.Point(12, 40);
      this.Label1.Name = "Label1";
      this.Label1.Size = new System.Drawing.Size(459, 13);
      this.Label1.TabIndex = 1;
      // 
      // Timer1
      // 
      this.Timer1.Interval = 25;
      this.Timer1.Tick += new System.EventHandler(this.Timer1_Tick);
      // 
      // OpenFileDialog1
      // 
      this.OpenFileDialog1.Filter = "Encrypted ZIP Restore File * .Zip | * .Zip";
      this.OpenFileDialog1.Title = "Restore Windows Defender Files";
      // 
      // Form2
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96.0F, 96.0F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(483, 63);
      this.Controls.Add(this.Label1);
      this.Controls.Add(this.ProgressBar1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "Form2";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.TopMost = true;
      this.Load += new System.EventHandler(this.Form2_Load);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form2_Closing);
      this.ResumeLayout(false);
   }

   #endregion

   /// <summary>
   /// Controls must be built before any field or handler touches ProgressBar1, Label1, Timer1 or
   /// OpenFileDialog1.
   /// </summary>
   public UpdateForm()
   {
      InitializeComponent();
   }

   /// <summary>
   /// Total entries in the open archive, refreshed on every loop pass; together with extractedCount
   /// it gives progressPercent.
   /// </summary>
   private int entryCount;
   private int extractedCount;
   private int progressPercent;
   /// <summary>
   /// Set on the UI thread by the closing handler and polled by the worker before each entry, so
   /// closing stops extraction between files rather than mid-file.
   /// </summary>
   private bool isClosing;
   private string currentFileName = "";
   private string progressText = "";
   private string zipFilePath = "";

   /// <summary>
   /// Descends to the deepest subfolders first and deletes them bottom-up, so each parent is
   /// already mostly empty when its turn comes. The 3 ms pause before each delete gives the file
   /// system a moment between calls. An IOException or UnauthorizedAccessException gets exactly one
   /// retry. A second failure propagates to the caller. In DoWork that ends the worker with an
   /// error.
   /// </summary>
   public static void DeleteDirectoryRecursive(string p)
   {
      string[] folders = Directory.GetDirectories(p);
      foreach (string folder in folders)
      {
         DeleteDirectoryRecursive(folder);
      }
      try
      {
         Thread.Sleep(3);
         Directory.Delete(p, true);
      }
      catch (IOException)
      {
         Directory.Delete(p, true);
      }
      catch (UnauthorizedAccessException)
      {
         Directory.Delete(p, true);
      }
   }

   /// <summary>
   /// Guards extraction against entries that would land outside baseDir. The appended separator
   /// stops a sibling such as Split2 from passing as a prefix of Split. For example, with baseDir
   /// C:\App\plugins\Split, the entry "../x.dll" resolves to C:\App\plugins\x.dll and returns
   /// false, while "a/b.dll" resolves to C:\App\plugins\Split\a\b.dll and returns true. An empty
   /// entry name resolves to baseDir without the trailing separator, so it also returns false.
   /// </summary>
   private static bool IsInsideFolder(string baseDir, string entryName)
   {
      string basePath = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
      // Zip entries use forward slashes, so they are converted before combining and normalizing.
      string target = Path.GetFullPath(Path.Combine(baseDir, entryName.Replace('/', Path.DirectorySeparatorChar)));
      return target.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
   }

   /// <summary>
   /// Runs every 25 ms on the UI thread and only reads the fields the worker writes, so no control
   /// is touched from the worker thread.
   /// </summary>
   private void Timer1_Tick(object sender, System.EventArgs e)
   {
      Label1.Text = currentFileName;

      // Clamps to the bar's default Maximum of 100.
      if (progressPercent < 100)
      {
         ProgressBar1.Value = progressPercent;
      }
      else
      {
         ProgressBar1.Value = 100;
      }

      // The title shows the percentage only while below 100; at exactly 100 it switches to the
      // fixed message.
      if (progressPercent != 100)
      {
         Text = "Progress " + progressText + " %";
      }
      else
      {
         Text = "Failed to detect plugin. Please purchase the full toolbox and replace the \"Plugins\" folder with the full version.";
      }
   }

   /// <summary>
   /// Resets every shared field and control so a reopened form starts clean, then asks for the
   /// archive.
   /// </summary>
   private void Form2_Load(System.Object sender, System.EventArgs e)
   {
      isClosing = false;
      progressPercent = 0;
      currentFileName = "";
      progressText = "";
      Text = "";
      ProgressBar1.Value = 0;
      Label1.Text = "";

      DialogResult result = this.OpenFileDialog1.ShowDialog();
      if (result == System.Windows.Forms.DialogResult.OK)
      {
         zipFilePath = this.OpenFileDialog1.FileName;

         // The chosen file must have one exact file name, regardless of folder. Any other name
         // shows the error and closes before extraction starts.
         if (this.OpenFileDialog1.SafeFileName != "UNREADABLE_01")
         {
            MessageBox.Show("You must have the encrypted restore file in the same directory as the \"Plugins \" folder.", "Error 3", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            Close();
            return;
         }

         if (!Directory.Exists(Application.StartupPath + "UNREADABLE_02"))
         {
            Directory.CreateDirectory(Application.StartupPath + "UNREADABLE_03");
         }
      }
      else if (result == System.Windows.Forms.DialogResult.Cancel)
      {
         Close();
         return;
      }

      Timer1.Enabled = true;
      StartExtraction();
   }

   /// <summary>
   /// Only flags the stop and clears the display. The worker sees isClosing at its next entry and
   /// then returns.
   /// </summary>
   private void Form2_Closing(System.Object sender, System.Windows.Forms.FormClosingEventArgs e)
   {
      isClosing = true;
      Timer1.Enabled = false;
      Label1.Text = "";
      ProgressBar1.Value = 0;
      Text = "";
   }

   /// <summary>
   /// Created on the UI thread, so RunWorkerCompleted is raised back on that thread and can touch
   /// controls.
   /// </summary>
   private void StartExtraction()
   {
      BackgroundWorker worker = new BackgroundWorker();
      worker.DoWork += new DoWorkEventHandler(BackgroundWorker1_DoWork);
      worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker1_RunWorkerCompleted);
      worker.RunWorkerAsync();
   }

   private void BackgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
   {
      string valueName;
      string valueName2;
      string valueName3;
      string valueName4;
      string valueName5;
      string valueName6;
      string valueName7;
      string valueName8;
      System.IO.FileInfo[] fileArr;
      int i;

      // All extraction targets this folder, and IsInsideFolder checks every entry against it.
      string splitPath = Application.StartupPath + @"\plugins\Split";

      ZipFile zip = null;
      System.Collections.Generic.IEnumerator<ZipEntry> enumerator;

      try
      {
         zip = ZipFile.Read(zipFilePath);
         zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
         enumerator = zip.GetEnumerator();
         try
         {
            while (enumerator.MoveNext())
            {
               ZipEntry entry = enumerator.Current;
               if (isClosing)
               {
                  // Leaving here skips the whole folder and value phase below. The finally blocks
                  // still close the archive.
                  return;
               }
               entryCount = zip.Count;
               extractedCount++;
               // Integer division truncates. For example, 3 of 8 entries gives 300 / 8 = 37.
               progressPercent = 100 * extractedCount / entryCount;
               progressText = progressPercent.ToString();
               currentFileName = entry.FileName;

               if (!IsInsideFolder(splitPath, entry.FileName))
               {
                  // Entries that fail the folder check still count toward progress but are not
                  // written.
                  continue;
               }

               // Existing files are replaced without any prompt.
               entry.Extract(splitPath, ExtractExistingFileAction.OverwriteSilently);
            }
         }
         finally
         {
            if (enumerator != null) enumerator.Dispose();
         }
      }
      finally
      {
         // Releases the archive file even after an early return or exception, before the file and
         // folder moves that follow.
         if (zip != null) zip.Dispose();
      }

      if (File.Exists(Application.StartupPath + "UNREADABLE_04"))
      {
         File.Copy(Application.StartupPath + "UNREADABLE_05", Application.StartupPath + "UNREADABLE_06", true);
         File.Delete(Application.StartupPath + "UNREADABLE_07");
      }

      if (!Directory.Exists(Application.StartupPath + "UNREADABLE_08"))
      {
         Directory.CreateDirectory(Application.StartupPath + "UNREADABLE_09");
      }

      if (!Directory.Exists(Application.StartupPath + "UNREADABLE_10"))
      {
         Directory.CreateDirectory(Application.StartupPath + "UNREADABLE_11");
      }

      // Each of the three blocks below follows the same pattern. If a source folder exists, any
      // existing target is cleared of read-only flags and deleted, then the source is moved into
      // place. Clearing ReadOnly first matters because a recursive Directory.Delete fails on
      // read-only files.
      if (Directory.Exists(Application.StartupPath + "UNREADABLE_12"))
      {
         if (Directory.Exists(Application.StartupPath + "UNREADABLE_13"))
         {
            fileArr = new DirectoryInfo(Application.StartupPath + "UNREADABLE_14").GetFiles("*.*", System.IO.SearchOption.AllDirectories);
            i = 0;

            while (i < fileArr.Length)
            {
               fileArr[i].Attributes &= ~FileAttributes.ReadOnly;
               i++;
            }

            DeleteDirectoryRecursive(Application.StartupPath + "UNREADABLE_13");
         }

         Directory.Move(Application.StartupPath + "UNREADABLE_15", Application.StartupPath + "UNREADABLE_16");
      }

      if (Directory.Exists(Application.StartupPath + "UNREADABLE_17"))
      {
         if (Directory.Exists(Application.StartupPath + "UNREADABLE_18"))
         {
            fileArr = new DirectoryInfo(Application.StartupPath + "UNREADABLE_19").GetFiles("*.*", System.IO.SearchOption.AllDirectories);
            i = 0;

            while (i < fileArr.Length)
            {
               fileArr[i].Attributes &= ~FileAttributes.ReadOnly;
               i++;
            }

            DeleteDirectoryRecursive(Application.StartupPath + "UNREADABLE_19");
         }

         Directory.Move(Application.StartupPath + "UNREADABLE_20", Application.StartupPath + "UNREADABLE_21");
      }

      if (Directory.Exists(Application.StartupPath + "UNREADABLE_22"))
      {
         if (Directory.Exists(Application.StartupPath + "UNREADABLE_23"))
         {
            fileArr = new DirectoryInfo(Application.StartupPath + "UNREADABLE_24").GetFiles("*.*", System.IO.SearchOption.AllDirectories);
            i = 0;

            while (i < fileArr.Length)
            {
               fileArr[i].Attributes &= ~FileAttributes.ReadOnly;
               i++;
            }

            DeleteDirectoryRecursive(Application.StartupPath + "UNREADABLE_23");
         }

         Directory.Move(Application.StartupPath + "UNREADABLE_25", Application.StartupPath + "UNREADABLE_24");
      }

      // Empty defaults are what get written below when the two files checked next are not both
      // present.
      valueName = "";
      valueName2 = "";
      valueName3 = "";
      valueName4 = "";
      valueName5 = "";
      valueName6 = "";
      valueName7 = "";
      valueName8 = "";

      if (File.Exists(Application.StartupPath + "UNREADABLE_26"))
      {
         if (File.Exists(Application.StartupPath + "UNREADABLE_27"))
         {
            // Each ReadValue is followed at once by a read of SystemApi.LastReadValue, so
            // reordering these pairs would mix up the captured values.
            SystemApi.ReadValue("UNREADABLE_28");
            valueName = SystemApi.LastReadValue;
            SystemApi.ReadValue("UNREADABLE_29");
            valueName2 = SystemApi.LastReadValue;
            SystemApi.ReadValue("UNREADABLE_30");
            valueName3 = SystemApi.LastReadValue;
            SystemApi.ReadValue("UNREADABLE_31");
            valueName4 = SystemApi.LastReadValue;
            SystemApi.ReadValue("UNREADABLE_32");
            valueName5 = SystemApi.LastReadValue;
            SystemApi.ReadValue("UNREADABLE_33");
            valueName6 = SystemApi.LastReadValue;
            SystemApi.ReadValue("UNREADABLE_34");
            valueName7 = SystemApi.LastReadValue;
            SystemApi.ReadValue("UNREADABLE_35");
            valueName8 = SystemApi.LastReadValue;
         }
      }

      if (File.Exists(Application.StartupPath + "UNREADABLE_36"))
      {
         if (File.Exists(Application.StartupPath + "UNREADABLE_37"))
         {
            File.Copy(Application.StartupPath + "UNREADABLE_27", Application.StartupPath + "UNREADABLE_26", true);
         }
      }

      // Writes back the eight values captured earlier, so they survive the file copy above.
      if (File.Exists(Application.StartupPath + "UNREADABLE_38"))
      {
         SystemApi.WriteValue("UNREADABLE_39", valueName);
         SystemApi.WriteValue("UNREADABLE_40", valueName2);
         SystemApi.WriteValue("UNREADABLE_30", valueName3);
         SystemApi.WriteValue("UNREADABLE_31", valueName4);
         SystemApi.WriteValue("UNREADABLE_41", valueName5);
         SystemApi.WriteValue("UNREADABLE_33", valueName6);
         SystemApi.WriteValue("UNREADABLE_42", valueName7);
         SystemApi.WriteValue("UNREADABLE_43", valueName8);
      }
   }

   /// <summary>
   /// Any exception thrown in DoWork arrives here as e.Error and is shown under "Error 3". A null
   /// e.Error covers both a full run and an early stop through isClosing.
   /// </summary>
   private void BackgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
   {
      if (e.Error == null)
      {
         try
         {
            Label1.Text = "";
            ProgressBar1.Value = 0;
            Text = "";
            Timer1.Enabled = false;

            // A full run restarts the application. A stop caused by closing shows the restart
            // notice instead and closes the form.
            if (!isClosing)
            {
               MessageBox.Show("All Windows Defender Files Are Now Restored. Enjoy!", "Success!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
               Application.Restart();
            }
            else
            {
               MessageBox.Show("Changes To Windows Defender With This Repair Will Now Show In Your Defender Interface. Press Ok To Restart Computer.", "Restart's Required To Show Changes", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
               Close();
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message, "UNREADABLE_44", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            Close();
         }
      }
      else
      {
         MessageBox.Show(e.Error.Message, "Error 3", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
         Close();
      }
   }
}
