/*
 * Asks for a password before the rest of the program opens. On load, the icon comes from a picture
 * file if a batch file is present. OK or Enter checks the typed text with PasswordVerifier against
 * the first line of a log file. A match updates AppState and opens InfoForm or DetailForm, chosen
 * by AppState.Mode, then hides this form. Escape exits the application.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public class PasswordForm : Form
{
	private IContainer components;

	private Label label1;

	private TextBox BCryptPasswordBox;

	private Button toggle;

	private Button okBtn;

	public PasswordForm()
	{
		InitializeComponent();
	}

	private void PasswordForm_Load(object sender, EventArgs e)
	{
		try
		{
			// If the batch file is absent, or any step throws, the icon set in InitializeComponent
			// stays, because the catch is empty.
			if (File.Exists(Application.StartupPath + "\\Files\\BCryptPassword.bat"))
			{
				Bitmap image = new Bitmap(Application.StartupPath + "\\Picture\\shield.jpg");
				try
				{
					new Bitmap(image).Dispose();
				}
				finally
				{
					if (image != null)
					{
						((IDisposable)image).Dispose();
					}
				}
				using (Bitmap iconBitmap = new Bitmap(Application.StartupPath + "\\Picture\\shield.jpg"))
				{
					base.Icon = System.Drawing.Icon.FromHandle(iconBitmap.GetHicon());
				}
			}
		}
		catch (Exception)
		{
		}
	}

	private void okBtn_Click(object sender, EventArgs e)
	{
		string str;
		try
		{
			// Only the first line is read as the stored value. A missing file throws into the
			// catch below, which exits the application.
			StreamReader streamReader = new StreamReader(Application.StartupPath + "\\Logs\\BCryptNet.txt", false);
			try
			{
				str = streamReader.ReadLine();
				if (PasswordVerifier.Verify(BCryptPasswordBox.Text, str))
				{
					streamReader.Close();
					// Mode is read after Update, so the update can change which form opens next.
					AppState.Update(Module.bo<string>(58690029u));
					if (AppState.Mode == Module.bo<string>(1732843220u))
					{
						new InfoForm().Show();
						Hide();
					}
					else
					{
						new DetailForm().Show();
						Hide();
					}
				}
				else
				{
					streamReader.Close();
					// A wrong password leaves the form open for another try.
					MessageBox.Show("Incorrect Password - Authentication Failed", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			finally
			{
				if (streamReader != null)
				{
					((IDisposable)streamReader).Dispose();
				}
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			Application.Exit();
		}
	}

	private void check_KeyDown(object sender, KeyEventArgs e)
	{
		bool flag;
		if (e.KeyCode == Keys.Return)
		{
			okBtn.PerformClick();
			// Marking the key handled and suppressed keeps Enter or Escape from reaching the text
			// box.
			e.SuppressKeyPress = (flag = true);
			e.Handled = flag;
		}
		else if (e.KeyCode == Keys.Escape)
		{
			Application.Exit();
			e.SuppressKeyPress = (flag = true);
			e.Handled = flag;
		}
	}

	private void toggle_MouseDown(object sender, MouseEventArgs e)
	{
		// The text shows only while the mouse button is held down, and MouseUp masks it again.
		BCryptPasswordBox.UseSystemPasswordChar = false;
		toggle.Image = Resources2.RevealPressedImage;
	}

	private void toggle_MouseUp(object sender, MouseEventArgs e)
	{
		BCryptPasswordBox.UseSystemPasswordChar = true;
		toggle.Image = Resources2.RevealImage;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(PasswordForm));
		this.label1 = new System.Windows.Forms.Label();
		this.BCryptPasswordBox = new System.Windows.Forms.TextBox();
		this.toggle = new System.Windows.Forms.Button();
		this.okBtn = new System.Windows.Forms.Button();
		SuspendLayout();
		this.label1.AutoSize = true;
		this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
		this.label1.Location = new System.Drawing.Point(96, 45);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(142, 17);
		this.label1.TabIndex = 0;
		this.label1.Text = "Enter Secure Password:";
		this.BCryptPasswordBox.Location = new System.Drawing.Point(99, 67);
		this.BCryptPasswordBox.Margin = new System.Windows.Forms.Padding(0);
		this.BCryptPasswordBox.Name = "BCryptPasswordBox";
		this.BCryptPasswordBox.Size = new System.Drawing.Size(138, 20);
		this.BCryptPasswordBox.TabIndex = 2;
		this.BCryptPasswordBox.UseSystemPasswordChar = true;
		this.BCryptPasswordBox.KeyDown += new System.Windows.Forms.KeyEventHandler(check_KeyDown);
		this.toggle.Image = Resources2.RevealImage;
		this.toggle.Location = new System.Drawing.Point(237, 66);
		this.toggle.Name = "toggle";
		this.toggle.Size = new System.Drawing.Size(27, 22);
		this.toggle.TabIndex = 3;
		this.toggle.UseVisualStyleBackColor = true;
		this.toggle.MouseDown += new System.Windows.Forms.MouseEventHandler(toggle_MouseDown);
		this.toggle.MouseUp += new System.Windows.Forms.MouseEventHandler(toggle_MouseUp);
		this.okBtn.Location = new System.Drawing.Point(131, 90);
		this.okBtn.Name = "okBtn";
		this.okBtn.Size = new System.Drawing.Size(75, 23);
		this.okBtn.TabIndex = 4;
		this.okBtn.Text = "OK";
		this.okBtn.UseVisualStyleBackColor = true;
		this.okBtn.Click += new System.EventHandler(okBtn_Click);
		base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		base.ClientSize = new System.Drawing.Size(360, 169);
		base.Controls.Add(this.okBtn);
		base.Controls.Add(this.toggle);
		base.Controls.Add(this.BCryptPasswordBox);
		base.Controls.Add(this.label1);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		base.Icon = ((System.Drawing.Icon)resources.GetObject("$this.Icon"));
		base.KeyPreview = true;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "BCryptCheck";
		base.ShowInTaskbar = false;
		base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		base.TopMost = true;
		base.Load += new System.EventHandler(PasswordForm_Load);
		ResumeLayout(false);
		PerformLayout();
	}
}
