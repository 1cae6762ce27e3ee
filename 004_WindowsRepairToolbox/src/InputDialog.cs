using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public class InputDialog : Form
{
	private IContainer components = null;

	private Label MessageLabel;

	private Button ShowPasswordButton;

	private Button OkButton;

	protected internal TextBox PasswordBox;

	protected internal TextBox inputTextBox => PasswordBox;

	private string firstPassword = "";

	private string confirmPassword = "";

	public InputDialog()
	{
		InitializeComponent();
	}

	private void InputDialog_Load(object sender, EventArgs e)
	{
		try
		{
			if (FileExists(ConcatPaths(GetStartupPath(), Module.bt<string>(4200900888u))))
			{
				Bitmap bitmap = LoadBitmap(ConcatPaths(GetStartupPath(), Module.bw<string>(2164899766u)));
				try
				{
					DisposeResource(CloneBitmap(bitmap));
				}
				finally
				{
					if (bitmap != null)
					{
						DisposeResource(bitmap);
					}
				}
				SetFormIcon(this, LoadIcon(ConcatPaths(GetStartupPath(), Module.bt<string>(4200900888u))));
			}
		}
		catch (Exception)
		{
		}
	}

	private void OkButton_Click(object sender, EventArgs e)
	{
		try
		{
			if (IsEqual(firstPassword, "") && IsNotEqual(GetText(PasswordBox), ""))
			{
				firstPassword = GetText(PasswordBox);
				SetText(MessageLabel, Module.bw<string>(3721120789u));
				ClearTextBox(PasswordBox);
				return;
			}
			if (IsEqual(confirmPassword, "") && IsNotEqual(GetText(PasswordBox), ""))
			{
				confirmPassword = GetText(PasswordBox);
			}
			if (IsEqual(firstPassword, confirmPassword) && IsNotEqual(firstPassword, "") && IsNotEqual(confirmPassword, ""))
			{
				string password = GetText(PasswordBox);
				StreamWriter writer = CreateWriter(ConcatPaths(GetStartupPath(), Module.bs<string>(3565257387u)), false);
				try
				{
					WriteLine(writer, PasswordHasher.Hash(password));
					CloseWriter(writer);
				}
				finally
				{
					if (writer != null)
					{
						DisposeResource(writer);
					}
				}
				CloseForm(this);
				return;
			}
			if (IsNotEqual(GetText(PasswordBox), ""))
			{
				ShowMessage(Module.bw<string>(709740205u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				SetText(MessageLabel, Module.bv<string>(2636677689u));
				ClearTextBox(PasswordBox);
				firstPassword = "";
				confirmPassword = "";
			}
		}
		catch (Exception ex)
		{
			ShowMessage(GetMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			SetText(MessageLabel, Module.bu<string>(1917364166u));
			ClearTextBox(PasswordBox);
			firstPassword = "";
			confirmPassword = "";
		}
	}

	private void InputDialog_FormClosing(object sender, FormClosingEventArgs e)
	{
		try
		{
			StreamReader reader = CreateReader(ConcatPaths(GetStartupPath(), Module.bv<string>(3111441230u)), false);
			try
			{
				if (IsEqual(ReadLine(reader), Module.bt<string>(3400505314u)))
				{
					SetText(PasswordBox, "");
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
			ShowMessage(GetMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void PasswordBox_KeyDown(object sender, KeyEventArgs e)
	{
		if (GetKeyCode(e) == Keys.Return)
		{
			ClickButton(OkButton);
		}
		else if (GetKeyCode(e) == Keys.Escape)
		{
			CloseForm(this);
		}
	}

	private void ShowPasswordButton_MouseDown(object sender, MouseEventArgs e)
	{
		SetPasswordChar(PasswordBox, false);
		SetImage(ShowPasswordButton, ImageResources.PasswordShownImage);
	}

	private void ShowPasswordButton_MouseUp(object sender, MouseEventArgs e)
	{
		SetPasswordChar(PasswordBox, true);
		SetImage(ShowPasswordButton, ImageResources.PasswordHiddenImage);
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
		ComponentResourceManager resources = CreateResourceManager(GetTypeOf(typeof(InputDialog).TypeHandle));
		MessageLabel = CreateLabel();
		PasswordBox = CreateTextBox();
		ShowPasswordButton = CreateButton();
		OkButton = CreateButton();
		SuspendControlLayout(this);
		SetAutoSize(MessageLabel, true);
		SetFont(MessageLabel, CreateFont(Module.bv<string>(4170469183u), 10f, FontStyle.Regular, GraphicsUnit.Point, 0));
		MessageLabel.Location = new Point(95, 45);
		MessageLabel.Name = Module.bt<string>(2934397111u);
		MessageLabel.Size = new Size(172, 17);
		MessageLabel.TabIndex = 0;
		MessageLabel.Text = Module.bs<string>(2062511130u);
		PasswordBox.Location = new Point(98, 67);
		PasswordBox.Margin = new Padding(0);
		PasswordBox.Name = Module.bs<string>(1426051074u);
		PasswordBox.Size = new Size(138, 20);
		PasswordBox.TabIndex = 1;
		PasswordBox.UseSystemPasswordChar = true;
		PasswordBox.KeyDown += new KeyEventHandler(PasswordBox_KeyDown);
		ShowPasswordButton.Image = ImageResources.PasswordHiddenImage;
		ShowPasswordButton.Location = new Point(236, 66);
		ShowPasswordButton.Name = Module.bv<string>(1371300651u);
		ShowPasswordButton.Size = new Size(27, 22);
		ShowPasswordButton.TabIndex = 2;
		ShowPasswordButton.UseVisualStyleBackColor = true;
		ShowPasswordButton.MouseDown += new MouseEventHandler(ShowPasswordButton_MouseDown);
		ShowPasswordButton.MouseUp += new MouseEventHandler(ShowPasswordButton_MouseUp);
		OkButton.Location = new Point(130, 90);
		OkButton.Name = Module.bu<string>(1186294369u);
		OkButton.Size = new Size(75, 23);
		OkButton.TabIndex = 3;
		OkButton.Text = Module.bv<string>(3640256507u);
		OkButton.UseVisualStyleBackColor = true;
		OkButton.Click += new EventHandler(OkButton_Click);
		this.AutoScaleDimensions = new SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(360, 169);
		this.Controls.Add(OkButton);
		this.Controls.Add(ShowPasswordButton);
		this.Controls.Add(PasswordBox);
		this.Controls.Add(MessageLabel);
		this.FormBorderStyle = FormBorderStyle.FixedSingle;
		this.Icon = (Icon)resources.GetObject(Module.bt<string>(3983968338u));
		this.KeyPreview = true;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = Module.bw<string>(4049948741u);
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterScreen;
		this.TopMost = true;
		this.FormClosing += new FormClosingEventHandler(InputDialog_FormClosing);
		this.Load += new EventHandler(InputDialog_Load);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	internal static string GetStartupPath()
	{
		return Application.StartupPath;
	}

	internal static string ConcatPaths(string first, string second)
	{
		return first + second;
	}

	internal static bool FileExists(string path)
	{
		return File.Exists(path);
	}

	internal static Bitmap LoadBitmap(string path)
	{
		return new Bitmap(path);
	}

	internal static Bitmap CloneBitmap(Image image)
	{
		return new Bitmap(image);
	}

	internal static void DisposeResource(IDisposable resource)
	{
		resource.Dispose();
	}

	internal static Icon LoadIcon(string path)
	{
		return new Icon(path);
	}

	internal static void SetFormIcon(Form form, Icon icon)
	{
		form.Icon = icon;
	}

	internal static bool IsEqual(string left, string right)
	{
		return left == right;
	}

	internal static string GetText(Control control)
	{
		return control.Text;
	}

	internal static bool IsNotEqual(string left, string right)
	{
		return left != right;
	}

	internal static void SetText(Control control, string text)
	{
		control.Text = text;
	}

	internal static void ClearTextBox(TextBoxBase textBox)
	{
		textBox.Clear();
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

	internal static void CloseForm(Form form)
	{
		form.Close();
	}

	internal static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
	{
		return MessageBox.Show(text, caption, buttons, icon, defaultButton);
	}

	internal static string GetMessage(Exception exception)
	{
		return exception.Message;
	}

	internal static StreamReader CreateReader(string path, bool detectEncoding)
	{
		return new StreamReader(path, detectEncoding);
	}

	internal static string ReadLine(TextReader reader)
	{
		return reader.ReadLine();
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

	internal static void SetPasswordChar(TextBox textBox, bool useSystemPasswordChar)
	{
		textBox.UseSystemPasswordChar = useSystemPasswordChar;
	}

	internal static void SetImage(ButtonBase button, Image image)
	{
		button.Image = image;
	}

	internal static Type GetTypeOf(RuntimeTypeHandle handle)
	{
		return Type.GetTypeFromHandle(handle);
	}

	internal static ComponentResourceManager CreateResourceManager(Type type)
	{
		return new ComponentResourceManager(type);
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

	internal static void SetAutoSize(Control control, bool autoSize)
	{
		control.AutoSize = autoSize;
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
