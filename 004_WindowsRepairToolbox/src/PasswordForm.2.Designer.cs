using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public class PasswordForm : Form
{
	private IContainer components;

	private Label promptLabel;

	private TextBox passwordTextBox;

	private Button showPasswordButton;

	private Button okButton;

	public PasswordForm()
	{
		InitializeComponent();
	}

	private void okButton_Click(object sender, EventArgs e)
	{
		try
		{
			StreamReader reader = OpenReader(CombinePath(GetStartupPath(), Module.bv<string>(3783157910u)), false);
			try
			{
				string storedPassword = ReadLine(reader);
				if (TextComparer.cak(GetControlText(passwordTextBox), storedPassword))
				{
					CloseReader(reader);
					if (FileExists(CombinePath(GetStartupPath(), Module.bw<string>(168227790u))))
					{
						SecretForm secretForm = new SecretForm();
						ShowControl(secretForm);
						HideControl(this);
					}
					else
					{
						DeniedForm deniedForm = new DeniedForm();
						ShowControl(deniedForm);
						HideControl(this);
					}
				}
				else
				{
					CloseReader(reader);
					ShowMessage(Module.bz<string>(2495447497u));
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
			ShowMessage(GetExceptionMessage(ex));
			ExitApplication();
		}
	}

	private void passwordTextBox_KeyDown(object sender, KeyEventArgs e)
	{
		if (GetKeyCode(e) == Keys.Return)
		{
			ClickButton(okButton);
		}
		else if (GetKeyCode(e) == Keys.Escape)
		{
			ExitApplication();
		}
	}

	private void showPasswordButton_MouseDown(object sender, MouseEventArgs e)
	{
		SetPasswordChar(passwordTextBox, false);
		SetButtonImage(showPasswordButton, Images.cge);
	}

	private void showPasswordButton_MouseUp(object sender, MouseEventArgs e)
	{
		SetPasswordChar(passwordTextBox, true);
		SetButtonImage(showPasswordButton, Images.cgd);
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
		promptLabel = CreateLabel();
		passwordTextBox = CreateTextBox();
		showPasswordButton = CreateButton();
		okButton = CreateButton();
		SuspendControlLayout(this);
		SetAutoSize(promptLabel, true);
		AutoScaleMode = AutoScaleMode.Font;
		SetFont(promptLabel, CreateFont(Module.bz<string>(2392751716u), 10f, FontStyle.Regular, GraphicsUnit.Point, 0));
		promptLabel.Location = new Point(96, 45);
		promptLabel.Name = Module.bu<string>(3631141083u);
		promptLabel.Size = new Size(142, 17);
		promptLabel.TabIndex = 0;
		promptLabel.Text = Module.bu<string>(48802781u);
		passwordTextBox.Location = new Point(99, 67);
		passwordTextBox.Margin = new Padding(0);
		passwordTextBox.Name = Module.bw<string>(2155968920u);
		passwordTextBox.Size = new Size(138, 20);
		passwordTextBox.TabIndex = 2;
		passwordTextBox.UseSystemPasswordChar = true;
		passwordTextBox.KeyDown += passwordTextBox_KeyDown;
		showPasswordButton.Location = new Point(237, 66);
		showPasswordButton.Name = Module.bz<string>(3095012340u);
		showPasswordButton.Size = new Size(27, 22);
		showPasswordButton.TabIndex = 3;
		showPasswordButton.UseVisualStyleBackColor = true;
		showPasswordButton.MouseDown += showPasswordButton_MouseDown;
		showPasswordButton.MouseUp += showPasswordButton_MouseUp;
		okButton.Location = new Point(131, 90);
		okButton.Name = Module.bv<string>(1354732834u);
		okButton.Size = new Size(75, 23);
		okButton.TabIndex = 4;
		okButton.Text = Module.bx<string>(2644784827u);
		okButton.UseVisualStyleBackColor = true;
		okButton.Click += okButton_Click;
		AutoScaleDimensions = new SizeF(6f, 13f);
		ClientSize = new Size(360, 169);
		Controls.Add(okButton);
		Controls.Add(showPasswordButton);
		Controls.Add(passwordTextBox);
		Controls.Add(promptLabel);
		FormBorderStyle = FormBorderStyle.FixedSingle;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = Module.bw<string>(2923253710u);
		ShowIcon = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterScreen;
		TopMost = true;
		KeyPreview = true;
		showPasswordButton.Image = Images.cgd;
		ResumeLayout(false);
		PerformLayout();
	}

	internal static string GetStartupPath()
	{
		return Application.StartupPath;
	}

	internal static string CombinePath(string first, string second)
	{
		return first + second;
	}

	internal static StreamReader OpenReader(string path, bool detectEncoding)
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

	internal static void ShowControl(Control control)
	{
		control.Show();
	}

	internal static void HideControl(Control control)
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

	internal static string GetExceptionMessage(Exception exception)
	{
		return exception.Message;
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

	internal static void SetFont(Control control, Font font)
	{
		control.Font = font;
	}
}
