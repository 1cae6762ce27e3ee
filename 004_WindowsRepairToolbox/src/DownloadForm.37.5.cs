/*
 * Handlers for this form's image and settings controls, which persist user input as files under
 * the application's startup folder. Pressing Enter in the image text box writes its text to a file
 * and puts it in the window title. Choosing an image in the file dialog copies the image into
 * place and shows it. Form load resets the title, text box, picture and check boxes, and the
 * check-box handlers show or hide a tab or read and rewrite a settings file. Every handler except
 * the link and form openers reports exceptions in an error message box.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

public partial class DownloadForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Enter saves the typed text unless it still equals the placeholder value that the catch block
    /// restores; Escape only moves focus away. Both keys are marked handled, so the text box does
    /// not process them further.
    /// </summary>
    private void HandleKeyDown(object sender, KeyEventArgs e)
    //Check keyboard input
    { if (e.KeyCode == Keys.Enter)
      {  try
         {
            if (ImageTextBox.Text != Module.bx<string>(175338265u))
            { if (false == Directory.Exists(Application.StartupPath + Module.cb<string>(2857411400u)))
              { Text = ImageTextBox.Text;
                // The folder is created before the writer opens a file beneath it, since
                // StreamWriter cannot create missing directories.
                Directory.CreateDirectory(Application.StartupPath + Module.cc<string>(1682600116u));
                using (StreamWriter Logfile = new StreamWriter(Application.StartupPath + Module.cb<string>(1146380455u), false))
                { Logfile.WriteLine(Module.cc<string>(1029886025u), ImageTextBox.Text);
                  Logfile.Close();
                }
              }
              else
              { Text = ImageTextBox.Text;
                using (StreamWriter Logfile = new StreamWriter(Application.StartupPath + Module.bx<string>(1266628514u), false))
                { Logfile.WriteLine(Module.cb<string>(1998259417u), ImageTextBox.Text);
                  Logfile.Close();
                }
              }
              FifthTabPage.Focus();
            }
            // On Enter this runs even when the text matched the placeholder and nothing was saved;
            // it is skipped only when an exception jumps to the catch block.
            e.SuppressKeyPress = true;
            e.Handled = true;
         }      
         catch (Exception NtG1WpehIi) //Exception handler
         {  MessageBox.Show(NtG1WpehIi.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            // Puts the grey placeholder and the default title back, so a failed save leaves no
            // half-entered name on screen.
            ImageTextBox.ForeColor = Color.LightGray;
            ImageTextBox.Text = Module.bx<string>(175338265u);
            Text = Module.cb<string>(1847834108u);
         }
      }

      if (e.KeyCode == Keys.Escape)
      { FifthTabPage.Focus();  e.SuppressKeyPress = true;  e.Handled = true;  }
    }
   
   void LoadImageFromDialog(object sender, EventArgs e)
   {  //Browse for an image file
      if (OpenFileDialog.ShowDialog() == DialogResult.OK)
         try
         {  String myfile = OpenFileDialog.FileName;
            if (false == Directory.Exists(Application.StartupPath + Module.cb<string>(2857411400u)))
               Directory.CreateDirectory(Application.StartupPath + Module.cb<string>(2857411400u));

            // File.Move throws if its destination exists, so any earlier image at the target path
            // is deleted first.
            if (File.Exists(Application.StartupPath + Module.bx<string>(2349495519u)))
               File.Delete(Application.StartupPath + Module.bx<string>(2349495519u));

            // The selected file is copied with overwrite enabled into a folder path under its own
            // name, then renamed to the fixed target path.
            File.Copy(myfile, Application.StartupPath + Module.cb<string>(3661980863u) + OpenFileDialog.SafeFileName, true);
            File.Move(Application.StartupPath + Module.cb<string>(3661980863u) + OpenFileDialog.SafeFileName, Application.StartupPath + Module.bx<string>(2349495519u));
            Image logo;
            // The file-backed bitmap is copied into a new Bitmap, and the using block disposes the
            // original, so the picture box keeps only the in-memory copy.
            using (Bitmap bmp = new Bitmap(Application.StartupPath + Module.cb<string>(2733330742u)))
            {  logo = new Bitmap(bmp); }
            ImagePictureBox.Image = logo;
            Icon = new Icon(Application.StartupPath + Module.cc<string>(1528704282u));
         }
   catch (Exception err)  //Exception handler
      {  MessageBox.Show(err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1); }
   
   }

   void HandleFormLoad2(object sender, EventArgs e)
   {  try
      {  Text = Module.cc<string>(2203380928u);
         ImageTextBox.ForeColor = Color.LightGray;
         // Sets the grey placeholder text, which HandleKeyDown treats as "nothing entered".
         ImageTextBox.Text = Module.bz<string>(2891282436u);
         if (File.Exists(Application.StartupPath + Module.cc<string>(1936933687u)))
            File.Delete(Application.StartupPath + Module.cc<string>(1936933687u));

         // Shows the built-in resource image until the user picks one through the dialog.
         ImagePictureBox.Image = AppResources.ckl;
         ImagePictureBox.Refresh();
         Icon = new Icon(Application.StartupPath + Module.cc<string>(2433013312u));
         if (File.Exists(Application.StartupPath + Module.ca<string>(2938902246u)))
            File.Delete(Application.StartupPath + Module.bx<string>(2349495519u));

         // Both option check boxes start cleared on every load.
         StatusCheckBox1.Checked = false;
         StatusCheckBox2.Checked = false;
      }
   catch (Exception err)  //Exception handler
      {  MessageBox.Show(err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1); }
   }

   void ToggleOptionsTab(object sender, EventArgs e)
   {  try
      {  //Selecting or deselecting the options tab check box
         // TabPages.Add appends at the end, so unchecking puts the page back as the last tab, not
         // at its earlier position.
         if (StatusCheckBox1.Checked == true)
            mainTabs.TabPages.Remove(SixthTabPage);
         else mainTabs.TabPages.Add(SixthTabPage);           
      }
   catch (Exception err)  { MessageBox.Show(err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1); }
   }

   void SaveSettings(object sender, EventArgs e)
   {  try
      {  if (StatusCheckBox2.Checked == true)
         {  using (StreamReader reader = new StreamReader(Application.StartupPath + Module.bz<string>(3570758716u), false))
            {  if (reader.ReadLine() == Module.bz<string>(661324708u))
               {  reader.Close();
                  // The dialog opens only when the file's first line matches the expected value.
                  // An empty password box after it closes clears the check box again.
                  PasswordForm passwordForm = new PasswordForm();
                  passwordForm.ShowDialog();
                  // Closing the dialog without typing anything counts the same as an empty
                  // password box.
                  if (passwordForm.PasswordBox.Text == "")
                     StatusCheckBox2.Checked = false;
               }
               else reader.Close();
            }
         }
         else
         {  using (StreamReader reader = new StreamReader(Application.StartupPath + Module.ca<string>(1607209704u), false))
            {  if (reader.ReadLine() == Module.cc<string>(4293456480u))
                  reader.Close();
               else
               {  reader.Close();
                  // The file is rewritten only when its first line differs, so the information
                  // message appears only on an actual change.
                  using (StreamWriter writer = new StreamWriter(Application.StartupPath + Module.ca<string>(1607209704u), false))
                  {  writer.WriteLine(Module.cc<string>(4293456480u));
                     writer.Close();
                     MessageBox.Show(Module.bz<string>(667466078u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                  }
               }
            }
         }
      }
   catch (Exception err)  //Exception handler
      {  MessageBox.Show(err.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1); }
   }

   void OpenAboutForm(object sender, EventArgs e)
   { new ZipBackupForm().ShowDialog(); }

   void OpenNewForm(object sender, EventArgs e)
   { IsCancelled2 = true;
     new HelpForm().ShowDialog(); }

   void OpenHomePageLink(object sender, LinkLabelLinkClickedEventArgs e)
   { Process.Start(Module.ca<string>(4084556899u)); }

   void OpenDocsLink(object sender, LinkLabelLinkClickedEventArgs e)
   { Process.Start(Module.ca<string>(706058056u)); }

   void ConfirmAndOpenLink(object sender, EventArgs e)
   {  string Info = string.Concat(new string[] { Module.bx<string>(3031741704u), Environment.NewLine, Environment.NewLine, Module.cb<string>(3196097298u), Environment.NewLine, Environment.NewLine, Module.cc<string>(335669558u), Environment.NewLine, Environment.NewLine, Module.cb<string>(1573389737u) });
      DialogResult myresult = MessageBox.Show(Info, Module.bz<string>(317634212u), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
      // Cancel or closing the box does nothing.
      if (myresult == DialogResult.OK)  //Clicking "OK" opens the web page
      {  Process.Start(Module.cc<string>(3530613716u));
      }
   }
}
