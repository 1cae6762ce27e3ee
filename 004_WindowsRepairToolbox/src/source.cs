using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
public class PasswordSetupForm : Form
{
	private IContainer components;
	private Label promptLabel;
	private Button showPasswordButton;
	private Button okButton;
	/// <summary>
	/// This field is protected internal, unlike the other fields, so other code in the assembly can
	/// read or set the typed text.
	/// </summary>
	protected internal TextBox passwordBox;
	public PasswordSetupForm()
	{
		InitializeComponent();
	}
	private void OkButton_Click(object sender, EventArgs e)
	{
		try
		{
			// An empty box writes nothing and leaves the dialog open, so a blank password is never
			// stored.
			if (IsNotEqual(GetControlText(passwordBox), ""))
			{
				string password = GetControlText(passwordBox);
				// The append flag is false, so each save overwrites Key.log and the file only ever
				// holds the single line written below.
				StreamWriter writer = CreateWriter(ConcatPath(GetStartupPath(), "/Key.log"), false);
				try
				{
					WriteLine(writer, z.bxl(password));
					// Close runs inside the try and Dispose runs in the finally. This releases the
					// file handle even if the write throws, and disposing an already closed writer
					// does nothing more.
					CloseWriter(writer);
				}
				finally
				{
					if (writer != null)
					{
						DisposeResource(writer);
					}
				}
				// The dialog closes only after the write and its disposal have finished, so a
				// failed write keeps it open and shows the error instead.
				CloseForm(this);
			}
		}
		catch (Exception ex)
		{
			ShowMessage(GetErrorMessage(ex));
		}
	}
	private void PasswordSetupForm_FormClosing(object sender, FormClosingEventArgs e)
	{
		try
		{
			// If Key.log does not exist, this throws and the message is shown. The close still
			// goes ahead, because the closing event is never cancelled.
			StreamReader reader = CreateReader(ConcatPath(GetStartupPath(), "/Key.log"), false);
			try
			{
				// This runs on every close, including the Escape key and the close after a save.
				// It compares only the first line of Key.log. If that line is "TAHG", the box is
				// cleared.
				if (IsEqual(ReadLine(reader), "TAHG"))
				{
					SetControlText(passwordBox, "");
				}
				CloseReader(reader);
			}
			finally
			{
				if (reader != null)
				{
					DisposeResource(reader);
				}
			}
		}
		catch (Exception ex)
		{
			ShowMessage(GetErrorMessage(ex));
		}
	}
	private void PasswordBox_KeyDown(object sender, KeyEventArgs e)
	{
		if (GetKeyCode(e) == Keys.Return)
		{
			ClickButton(okButton);
		}
		else if (GetKeyCode(e) == Keys.Escape)
		{
			CloseForm(this);
		}
	}
	private void ShowPasswordButton_MouseDown(object sender, MouseEventArgs e)
	{
		SetPasswordChar(passwordBox, false);
		SetButtonImage(showPasswordButton, Constants.cdi);
	}
	private void ShowPasswordButton_MouseUp(object sender, MouseEventArgs e)
	{
		SetPasswordChar(passwordBox, true);
		SetButtonImage(showPasswordButton, Constants.cdh);
	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			DisposeResource(components);
		}
		base.Dispose(disposing);
	}
	private void InitializeComponent()
	{
		this.promptLabel = CreateLabel();
		this.passwordBox = CreateTextBox();
		this.showPasswordButton = CreateButton();
		this.okButton = CreateButton();
		SuspendControlLayout(this);
		SetAutoSize(this.promptLabel, true);
		SetControlFont(this.promptLabel, CreateFont("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, 0));
		this.promptLabel.Location = new Point(95, 45);
		this.promptLabel.Name = "label1";
		this.promptLabel.Size = new Size(172, 17);
		this.promptLabel.TabIndex = 0;
		this.promptLabel.Text = "Restore";
		this.passwordBox.Location = new Point(98, 67);
		this.passwordBox.Margin = new Padding(0);
		this.passwordBox.Name = "Textbox1";
		this.passwordBox.Size = new Size(138, 20);
		this.passwordBox.TabIndex = 1;
		this.passwordBox.UseSystemPasswordChar = true;
		this.passwordBox.KeyDown += new KeyEventHandler(this.PasswordBox_KeyDown);
		this.showPasswordButton.Image = Constants.cdh;
		this.showPasswordButton.Location = new Point(236, 66);
		this.showPasswordButton.Name = "btn_Cancel";
		this.showPasswordButton.Size = new Size(27, 22);
		this.showPasswordButton.TabIndex = 2;
		this.showPasswordButton.UseVisualStyleBackColor = true;
		this.showPasswordButton.MouseDown += new MouseEventHandler(this.ShowPasswordButton_MouseDown);
		this.showPasswordButton.MouseUp += new MouseEventHandler(this.ShowPasswordButton_MouseUp);
		this.okButton.Location = new Point(130, 90);
		this.okButton.Name = "btn_OK";
		this.okButton.Size = new Size(75, 23);
		this.okButton.TabIndex = 3;
		this.okButton.Text = "OK";
		this.okButton.UseVisualStyleBackColor = true;
		this.okButton.Click += new EventHandler(this.OkButton_Click);
		this.AutoScaleDimensions = new SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(360, 169);
		this.Controls.Add(this.okButton);
		this.Controls.Add(this.showPasswordButton);
		this.Controls.Add(this.passwordBox);
		this.Controls.Add(this.promptLabel);
		this.FormBorderStyle = FormBorderStyle.FixedSingle;
		this.KeyPreview = true;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "v";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterScreen;
		this.TopMost = true;
		this.FormClosing += new FormClosingEventHandler(this.PasswordSetupForm_FormClosing);
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	internal static string GetControlText(Control control)
	{
		return control.Text;
	}
	internal static bool IsNotEqual(string left, string right)
	{
		return left != right;
	}
	internal static string GetStartupPath()
	{
		return Application.StartupPath;
	}
	internal static string ConcatPath(string left, string right)
	{
		// Plain concatenation adds no separator of its own. The callers pass names that begin with
		// "/" for that reason.
		return left + right;
	}
	internal static StreamWriter CreateWriter(string path, bool append)
	{
		return new StreamWriter(path, append);
	}
	internal static void WriteLine(TextWriter writer, string value)
	{
		writer.WriteLine(value);
	}
	internal static void CloseWriter(TextWriter writer)
	{
		writer.Close();
	}
	internal static void DisposeResource(IDisposable resource)
	{
		resource.Dispose();
	}
	internal static void CloseForm(Form form)
	{
		form.Close();
	}
	internal static string GetErrorMessage(Exception ex)
	{
		return ex.Message;
	}
	internal static DialogResult ShowMessage(string text)
	{
		return MessageBox.Show(text);
	}
	internal static StreamReader CreateReader(string path, bool detectEncoding)
	{
		return new StreamReader(path, detectEncoding);
	}
	internal static string ReadLine(TextReader reader)
	{
		return reader.ReadLine();
	}
	internal static bool IsEqual(string left, string right)
	{
		return left == right;
	}
	internal static void SetControlText(Control control, string text)
	{
		control.Text = text;
	}
	internal static void CloseReader(TextReader reader)
	{
		reader.Close();
	}
	internal static Keys GetKeyCode(KeyEventArgs e)
	{
		return e.KeyCode;
	}
	internal static void ClickButton(Button button)
	{
		button.PerformClick();
	}
	internal static void SetPasswordChar(TextBox textBox, bool value)
	{
		textBox.UseSystemPasswordChar = value;
	}
	internal static void SetButtonImage(ButtonBase button, Image image)
	{
		button.Image = image;
	}
	internal static Label CreateLabel()
	{
		return new Label();
	}
	internal static TextBox CreateTextBox()
	{
		return new TextBox();
	}
	internal static Button CreateButton()
	{
		return new Button();
	}
	internal static void SuspendControlLayout(Control control)
	{
		control.SuspendLayout();
	}
	internal static void SetAutoSize(Control control, bool value)
	{
		control.AutoSize = value;
	}
	internal static Font CreateFont(string familyName, float emSize, FontStyle style, GraphicsUnit unit, byte gdiCharSet)
	{
		return new Font(familyName, emSize, style, unit, gdiCharSet);
	}
	internal static void SetControlFont(Control control, Font font)
	{
		control.Font = font;
	}
}
public class PasswordLoginForm : Form
{
	private IContainer components;
	private Label promptLabel;
	private TextBox passwordBox;
	private Button showPasswordButton;
	private Button okButton;
	public PasswordLoginForm()
	{
		InitializeComponent();
	}
	private void OkButton_Click(object sender, EventArgs e)
	{
		try
		{
			StreamReader reader = CreateReader(ConcatPath(GetStartupPath(), "/Key.log"), false);
			try
			{
				// Only the first line is used. An empty Key.log makes ReadLine return null, and
				// that null is passed into the comparison.
				string storedHash = ReadLine(reader);
				// The typed text goes in as entered, with no trimming, so leading or trailing
				// spaces count.
				if (z.bxm(GetControlText(this.passwordBox), storedHash))
				{
					// The reader is closed before the next window opens, so Key.log is not held
					// open while that window runs. The finally block still disposes it on any
					// path.
					CloseReader(reader);
					// The presence of TMP.tmp beside the program is the only thing that decides
					// which window opens next.
					if (FileExists(ConcatPath(GetStartupPath(), "/TMP.tmp")))
					{
						ShowForm(new t());
					}
					else
					{
						ShowForm(new x());
					}
					// This form is hidden, not closed, after the next window is shown.
					HideForm(this);
				}
				else
				{
					CloseReader(reader);
					ShowMessage("Please Wait...");
					// A wrong entry gives no second try. After the message the whole application
					// exits.
					ExitApplication();
				}
			}
			finally
			{
				if (reader != null)
				{
					DisposeResource(reader);
				}
			}
		}
		catch (Exception ex)
		{
			ShowMessage(GetErrorMessage(ex));
			// Any failure, such as a missing or locked Key.log, also ends the application rather
			// than letting the user retry.
			ExitApplication();
		}
	}
	private void PasswordBox_KeyDown(object sender, KeyEventArgs e)
	{
		if (GetKeyCode(e) == Keys.Return)
		{
			ClickButton(this.okButton);
		}
		else if (GetKeyCode(e) == Keys.Escape)
		{
			// Escape exits the whole application here, while in the setup dialog it only closes
			// that dialog.
			ExitApplication();
		}
	}
	private void ShowPasswordButton_MouseDown(object sender, MouseEventArgs e)
	{
		// The text is shown only while the button is held down. MouseUp below masks it again and
		// restores the first image.
		SetPasswordChar(this.passwordBox, false);
		SetButtonImage(this.showPasswordButton, Constants.cdi);
	}
	private void ShowPasswordButton_MouseUp(object sender, MouseEventArgs e)
	{
		SetPasswordChar(this.passwordBox, true);
		SetButtonImage(this.showPasswordButton, Constants.cdh);
	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			DisposeResource(this.components);
		}
		base.Dispose(disposing);
	}
	private void InitializeComponent()
	{
		this.promptLabel = CreateLabel();
		this.passwordBox = CreateTextBox();
		this.showPasswordButton = CreateButton();
		this.okButton = CreateButton();
		SuspendControlLayout(this);
		SetAutoSize(this.promptLabel, true);
		SetControlFont(this.promptLabel, CreateFont("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, 0));
		this.promptLabel.Location = new Point(96, 45);
		this.promptLabel.Name = "label1";
		this.promptLabel.Size = new Size(142, 17);
		this.promptLabel.TabIndex = 0;
		this.promptLabel.Text = "Enter Password :";
		this.passwordBox.Location = new Point(99, 67);
		this.passwordBox.Margin = new Padding(0);
		this.passwordBox.Name = "Textbox1";
		this.passwordBox.Size = new Size(138, 20);
		this.passwordBox.TabIndex = 2;
		this.passwordBox.UseSystemPasswordChar = true;
		this.passwordBox.KeyDown += new KeyEventHandler(this.PasswordBox_KeyDown);
		this.showPasswordButton.Image = Constants.cdh;
		this.showPasswordButton.Location = new Point(237, 66);
		this.showPasswordButton.Name = "btn_Ok";
		this.showPasswordButton.Size = new Size(27, 22);
		this.showPasswordButton.TabIndex = 3;
		this.showPasswordButton.UseVisualStyleBackColor = true;
		this.showPasswordButton.MouseDown += new MouseEventHandler(this.ShowPasswordButton_MouseDown);
		this.showPasswordButton.MouseUp += new MouseEventHandler(this.ShowPasswordButton_MouseUp);
		this.okButton.Location = new Point(131, 90);
		this.okButton.Name = "btn_Ok";
		this.okButton.Size = new Size(75, 23);
		this.okButton.TabIndex = 4;
		this.okButton.Text = "OK";
		this.okButton.UseVisualStyleBackColor = true;
		this.okButton.Click += new EventHandler(this.OkButton_Click);
		this.AutoScaleDimensions = new SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(360, 169);
		this.Controls.Add(this.okButton);
		this.Controls.Add(this.showPasswordButton);
		this.Controls.Add(this.passwordBox);
		this.Controls.Add(this.promptLabel);
		this.FormBorderStyle = FormBorderStyle.FixedSingle;
		this.KeyPreview = true;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "Login";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterScreen;
		this.TopMost = true;
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	internal static string GetStartupPath()
	{
		return Application.StartupPath;
	}
	internal static string ConcatPath(string left, string right)
	{
		return left + right;
	}
	internal static StreamReader CreateReader(string path, bool detectEncoding)
	{
		return new StreamReader(path, detectEncoding);
	}
	internal static string ReadLine(TextReader reader)
	{
		return reader.ReadLine();
	}
	internal static string GetControlText(Control control)
	{
		return control.Text;
	}
	internal static void CloseReader(TextReader reader)
	{
		reader.Close();
	}
	internal static bool FileExists(string path)
	{
		return File.Exists(path);
	}
	internal static void ShowForm(Control control)
	{
		control.Show();
	}
	internal static void HideForm(Control control)
	{
		control.Hide();
	}
	internal static DialogResult ShowMessage(string text)
	{
		return MessageBox.Show(text);
	}
	internal static void ExitApplication()
	{
		Application.Exit();
	}
	internal static void DisposeResource(IDisposable resource)
	{
		resource.Dispose();
	}
	internal static string GetErrorMessage(Exception ex)
	{
		return ex.Message;
	}
	internal static Keys GetKeyCode(KeyEventArgs e)
	{
		return e.KeyCode;
	}
	internal static void ClickButton(Button button)
	{
		button.PerformClick();
	}
	internal static void SetPasswordChar(TextBox textBox, bool value)
	{
		textBox.UseSystemPasswordChar = value;
	}
	internal static void SetButtonImage(ButtonBase button, Image image)
	{
		button.Image = image;
	}
	internal static Label CreateLabel()
	{
		return new Label();
	}
	internal static TextBox CreateTextBox()
	{
		return new TextBox();
	}
	internal static Button CreateButton()
	{
		return new Button();
	}
	internal static void SuspendControlLayout(Control control)
	{
		control.SuspendLayout();
	}
	internal static void SetAutoSize(Control control, bool value)
	{
		control.AutoSize = value;
	}
	internal static Font CreateFont(string familyName, float emSize, FontStyle style, GraphicsUnit unit, byte gdiCharSet)
	{
		return new Font(familyName, emSize, style, unit, gdiCharSet);
	}
	internal static void SetControlFont(Control control, Font font)
	{
		control.Font = font;
	}
}
