using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

public class PasswordForm : Form {

	//Fields
	private IContainer components;

	private string firstPassword = "";

	private string secondPassword = "";

	private Label promptLabel;

	private Button showPasswordButton;

	private Button okButton;

	protected internal TextBox passwordBox;

	//Methods

	public PasswordForm() {
		InitializeComponent();
	}

	//Methods
	private void PasswordForm_Load(object sender, System.EventArgs e) {
		try {
			if (FileExists(CombinePath(GetStartupPath(), Module.bo<string>(1548999525u)))) {
				{
					Bitmap bitmap = LoadBitmap(CombinePath(GetStartupPath(), Module.bp<string>(797953432u)));
					try {
						DisposeSafely(CloneBitmap(bitmap));
					}
					finally {
						if (bitmap != null) {
							DisposeSafely(bitmap);
						}
					}
				}
				SetFormIcon(this, LoadIcon(CombinePath(GetStartupPath(), Module.bq<string>(2930982711u))));
			}
		}
		catch (System.Exception) {
		}
	}

	private void OkButton_Click(object sender, System.EventArgs e) {
		try {
			if (AreEqual(firstPassword, "") && AreDifferent(GetText(passwordBox), "")) {
				firstPassword = GetText(passwordBox);
				SetText(promptLabel, Module.bn<string>(31994394u));
				ClearText(passwordBox);
				return;
			}
			if (AreEqual(secondPassword, "")) {
				if (AreDifferent(GetText(passwordBox), "")) {
					secondPassword = GetText(passwordBox);
				}
				else {
					ClearText(passwordBox);
				}
			}
			if (AreEqual(firstPassword, secondPassword) && AreDifferent(firstPassword, "") && AreDifferent(secondPassword, "") && AreDifferent(GetText(passwordBox), "")) {
				string password = GetText(passwordBox);
				System.IO.StreamWriter writer = CreateWriter(CombinePath(GetStartupPath(), Module.bn<string>(1088053378u)), false);
				try {
					WriteLine(writer, PasswordHasher.HashPassword(password));
					CloseWriter(writer);
				}
				finally {
					if (writer != null) {
						DisposeSafely(writer);
					}
				}
				CloseForm(this);
			}
			else if (AreDifferent(GetText(passwordBox), "")) {
				ShowMessage(Module.bo<string>(1434681120u), "", System.Windows.Forms.MessageBoxButtons.@OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				SetText(promptLabel, Module.bp<string>(1331386201u));
				ClearText(passwordBox);
				firstPassword = "";
				secondPassword = "";
			}
		}
		catch (System.Exception ex) {
			ShowMessage(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.@OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
			SetText(promptLabel, Module.bn<string>(606168674u));
			ClearText(passwordBox);
			secondPassword = "";
			firstPassword = "";
		}
	}

	private void PasswordForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
		try {
			System.IO.StreamReader reader = CreateReader(CombinePath(GetStartupPath(), Module.br<string>(3852296184u)), false);
			try {
				if (AreEqual(ReadLineText(reader), Module.bn<string>(661464460u))) {
					SetText(passwordBox, "");
				}
				CloseReader(reader);
			}
			finally {
				if (reader != null) {
					DisposeSafely(reader);
				}
			}
		}
		catch (System.Exception ex) {
			ShowMessage(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.@OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
		}
	}

	private void PasswordBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
		if (GetKeyCode(e) == System.Windows.Forms.Keys.Return)
		{
			ClickButton(okButton);
		}
		else if (GetKeyCode(e) == System.Windows.Forms.Keys.Escape)
		{
			CloseForm(this);
		}
	}

	private void ShowPasswordButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
		SetPasswordMask(passwordBox, false);
		SetButtonImage(showPasswordButton, ImageResources.Bitmap03);
	}

	private void ShowPasswordButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
		SetPasswordMask(passwordBox, true);
		SetButtonImage(showPasswordButton, ImageResources.Bitmap02);
	}

	protected override void Dispose(bool disposing) {
		if (disposing && components != null)
		{
			DisposeSafely(components);
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent() {
		System.ComponentModel.ComponentResourceManager resources = CreateResourceManager(GetTypeFromHandle(typeof(PasswordForm).TypeHandle));
		promptLabel=CreateLabel();
		passwordBox=CreateTextBox();
		showPasswordButton=CreateButton();
		okButton=CreateButton();
		SuspendLayoutOf(this);
		SetAutoSize(promptLabel, true);
		SetFont(promptLabel, CreateFont(Module.bn<string>(3425534215u), 10f, System.Drawing.FontStyle.@Regular, System.Drawing.GraphicsUnit.@Point, 0));
		promptLabel.Location=new System.Drawing.Point(95, 45);
		promptLabel.Name=Module.br<string>(2214645204u);
		promptLabel.Size=new System.Drawing.Size(172, 17);
		promptLabel.TabIndex=0;
		promptLabel.Text=Module.bp<string>(1331386201u);
		passwordBox.Location=new System.Drawing.Point(98, 67);
		passwordBox.Margin=new System.Windows.Forms.Padding(0);
		passwordBox.Name=Module.bq<string>(734351688u);
		passwordBox.Size=new System.Drawing.Size(138, 20);
		passwordBox.TabIndex=1;
		passwordBox.UseSystemPasswordChar=true;
		passwordBox.KeyDown+=new System.Windows.Forms.KeyEventHandler( PasswordBox_KeyDown);
		showPasswordButton.Image=ImageResources.Bitmap02;
		showPasswordButton.Location=new System.Drawing.Point(236, 66);
		showPasswordButton.Name=Module.bp<string>(4083608639u);
		showPasswordButton.Size=new System.Drawing.Size(27, 22);
		showPasswordButton.TabIndex=2;
		showPasswordButton.UseVisualStyleBackColor=true;
		showPasswordButton.MouseDown+=new System.Windows.Forms.MouseEventHandler( ShowPasswordButton_MouseDown);
		showPasswordButton.MouseUp+=new System.Windows.Forms.MouseEventHandler( ShowPasswordButton_MouseUp);
		okButton.Location=new System.Drawing.Point(130, 90);
		okButton.Name=Module.bn<string>(2825424107u);
		okButton.Size=new System.Drawing.Size(75, 23);
		okButton.TabIndex=3;
		okButton.Text=Module.bq<string>(931075465u);
		okButton.UseVisualStyleBackColor=true;
		okButton.Click+=new System.EventHandler( OkButton_Click);
		AutoScaleDimensions=new System.Drawing.SizeF(6f, 13f);
		AutoScaleMode=System.Windows.Forms.AutoScaleMode.@Font;
		ClientSize=new System.Drawing.Size(360, 169);
		Controls.Add(okButton);
		Controls.Add(showPasswordButton);
		Controls.Add(passwordBox);
		Controls.Add(promptLabel);
		FormBorderStyle=System.Windows.Forms.FormBorderStyle.@FixedSingle;
		Icon=(System.Drawing.Icon) resources.GetObject(Module.br<string>(2752320149u));
		KeyPreview=true;
		MaximizeBox=false;
		MinimizeBox=false;
		this.Name=Module.bq<string>(1611494488u);
		ShowInTaskbar=false;
		StartPosition=System.Windows.Forms.FormStartPosition.@CenterScreen;
		TopMost=true;
		FormClosing+=new System.Windows.Forms.FormClosingEventHandler( PasswordForm_FormClosing);
		Load+=new System.EventHandler( PasswordForm_Load);
		ResumeLayout(false);
		PerformLayout();
	}

	internal static string GetStartupPath() {
		return System.Windows.Forms.Application.@StartupPath;
	}

	internal static string CombinePath(string first, string second) {
		return first + second;
	}

	internal static bool FileExists(string path) {
		return System.IO.File.@Exists(path);
	}

	internal static Bitmap LoadBitmap(string path) {
		return new Bitmap(path);
	}

	internal static Bitmap CloneBitmap(System.Drawing.Image image) {
		return new Bitmap(image);
	}

	internal static void DisposeSafely(System.IDisposable disposable) {
		disposable.Dispose();
	}

	internal static Icon LoadIcon(string path) {
		return new Icon(path);
	}

	internal static void SetFormIcon(Form form, System.Drawing.Icon icon) {
		form.Icon = icon;
	}

	internal static bool AreEqual(string first, string second) {
		return first == second;
	}

	internal static string GetText(Control control) {
		return control.Text;
	}

	internal static bool AreDifferent(string first, string second) {
		return first != second;
	}

	internal static void SetText(Control control, string text) {
		control.Text = text;
	}

	internal static void ClearText(System.Windows.Forms.TextBoxBase textBox) {
		textBox.Clear();
	}

	internal static System.IO.StreamWriter CreateWriter(string path, bool append) {
		return new System.IO.StreamWriter(path, append);
	}

	internal static void WriteLine(System.IO.TextWriter writer, string text) {
		writer.WriteLine(text);
	}

	internal static void CloseWriter(System.IO.TextWriter writer) {
		writer.Close();
	}

	internal static void CloseForm(Form form) {
		form.Close();
	}

	internal static System.Windows.Forms.DialogResult ShowMessage(string text, string caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon, System.Windows.Forms.MessageBoxDefaultButton defaultButton) {
		return System.Windows.Forms.MessageBox.Show(text, caption, buttons, icon, defaultButton);
	}

	internal static string GetExceptionMessage(System.Exception exception) {
		return exception.Message;
	}

	internal static System.IO.StreamReader CreateReader(string path, bool detectEncoding) {
		return new System.IO.StreamReader(path, detectEncoding);
	}

	internal static string ReadLineText(System.IO.TextReader reader) {
		return reader.ReadLine();
	}

	internal static void CloseReader(System.IO.TextReader reader) {
		reader.Close();
	}

	internal static System.Windows.Forms.Keys GetKeyCode(System.Windows.Forms.KeyEventArgs e) {
		return e.KeyCode;
	}

	internal static void ClickButton(System.Windows.Forms.Button button) {
		button.PerformClick();
	}

	internal static void SetPasswordMask(System.Windows.Forms.TextBox textBox, bool useSystemPasswordChar) {
		textBox.UseSystemPasswordChar = useSystemPasswordChar;
	}

	internal static void SetButtonImage(System.Windows.Forms.ButtonBase button, System.Drawing.Image image) {
		button.Image = image;
	}

	internal static System.Type GetTypeFromHandle(System.RuntimeTypeHandle handle) {
		return System.Type.GetTypeFromHandle(handle);
	}

	internal static System.ComponentModel.ComponentResourceManager CreateResourceManager(System.Type type) {
		return new System.ComponentModel.ComponentResourceManager(type);
	}

	internal static Label CreateLabel() {
		return new Label();
	}

	internal static System.Windows.Forms.TextBox CreateTextBox() {
		return new System.Windows.Forms.TextBox();
	}

	internal static Button CreateButton() {
		return new Button();
	}

	internal static void SuspendLayoutOf(Control control) {
		control.SuspendLayout();
	}

	internal static void SetAutoSize(System.Windows.Forms.Control control, bool autoSize) {
		control.AutoSize = autoSize;
	}

	internal static System.Drawing.Font CreateFont(string familyName, float emSize, System.Drawing.FontStyle style, System.Drawing.GraphicsUnit unit, byte charSet) {
		return new System.Drawing.Font(familyName, emSize, style, unit, charSet);
	}

	internal static void SetFont(Control control, System.Drawing.Font font) {
		control.Font = font;
	}
}
