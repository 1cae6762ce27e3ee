using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public class PasswordForm : Form
{
	private IContainer components;

	private Label passwordLabel;

	private TextBox passwordTextBox;

	private Button showPasswordButton;

	private Button okButton;

	public PasswordForm()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Load errors are ignored, leaving the icon set in InitializeComponent.
	/// </summary>
	private void PasswordForm_Load(object sender, EventArgs e)
	{
		try
		{
			if (File.Exists(Application.StartupPath + Module.bq<string>(656998172u)))
			{
				using (Bitmap bitmap = new Bitmap(Application.StartupPath + Module.bp<string>(1964686316u)))
				{
					new Bitmap(bitmap).Dispose();
				}
				this.Icon = new Icon(Application.StartupPath + Module.bn<string>(622676331u));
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
			using (StreamReader streamReader = new StreamReader(Application.StartupPath + Module.bp<string>(1118318986u), detectEncodingFromByteOrderMarks: false))
			{
				// Only the first line of the file is compared; an empty file gives null here.
				string text = streamReader.ReadLine();
				if (ac.ciy(passwordTextBox.Text, text))
				{
					streamReader.Close();
					p.ags(Module.bo<string>(2893103886u));
					if (p.nq == Module.bp<string>(2759735967u))
					{
						new ae().Show();
						this.Hide();
					}
					else
					{
						new aa().Show();
						this.Hide();
					}
				}
				else
				{
					streamReader.Close();
					MessageBox.Show(Module.bo<string>(2304362875u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
		}
		catch (Exception ex)
		{
			// Any failure reading or checking the password, a missing file included, ends the
			// program after the message.
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			Application.Exit();
		}
	}

	private void PasswordTextBox_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyCode != Keys.Return)
		{
			if (e.KeyCode == Keys.Escape)
			{
				Application.Exit();
				e.SuppressKeyPress = true;
				e.Handled = true;
			}
		}
		else
		{
			// Enter goes through the OK button so both paths share one check; suppressing the key
			// avoids the text box's beep.
			this.okButton.PerformClick();
			e.SuppressKeyPress = true;
			e.Handled = true;
		}
	}

	private void ShowPasswordButton_MouseDown(object sender, MouseEventArgs e)
	{
		this.passwordTextBox.UseSystemPasswordChar = false;
		this.showPasswordButton.Image = ImageResources.HidePasswordIcon;
	}

	/// <summary>
	/// The password shows only while the button is held down.
	/// </summary>
	private void ShowPasswordButton_MouseUp(object sender, MouseEventArgs e)
	{
		this.passwordTextBox.UseSystemPasswordChar = true;
		this.showPasswordButton.Image = ImageResources.ShowPasswordIcon;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(PasswordForm));
		this.passwordLabel = new Label();
		this.passwordTextBox = new TextBox();
		this.showPasswordButton = new Button();
		this.okButton = new Button();
		this.SuspendLayout();

		this.passwordLabel.AutoSize = true;
		this.passwordLabel.Font = new Font(Module.bo<string>(3535078789u), 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.passwordLabel.Location = new Point(96, 45);
		this.passwordLabel.Name = Module.br<string>(4218567512u);
		this.passwordLabel.Size = new Size(142, 17);
		this.passwordLabel.TabIndex = 0;
		this.passwordLabel.Text = Module.br<string>(3743789072u);

		this.passwordTextBox.Location = new Point(99, 67);
		this.passwordTextBox.Margin = new Padding(0);
		this.passwordTextBox.Name = Module.bp<string>(2655072291u);
		this.passwordTextBox.Size = new Size(138, 20);
		this.passwordTextBox.TabIndex = 2;
		this.passwordTextBox.UseSystemPasswordChar = true;
		this.passwordTextBox.KeyDown += new KeyEventHandler(PasswordTextBox_KeyDown);

		this.showPasswordButton.Image = ImageResources.ShowPasswordIcon;
		this.showPasswordButton.Location = new Point(237, 66);
		this.showPasswordButton.Name = Module.bp<string>(2218874772u);
		this.showPasswordButton.Size = new Size(27, 22);
		this.showPasswordButton.TabIndex = 3;
		this.showPasswordButton.UseVisualStyleBackColor = true;
		this.showPasswordButton.MouseDown += new MouseEventHandler(ShowPasswordButton_MouseDown);
		this.showPasswordButton.MouseUp += new MouseEventHandler(ShowPasswordButton_MouseUp);

		this.okButton.Location = new Point(131, 90);
		this.okButton.Name = Module.bo<string>(3647209860u);
		this.okButton.Size = new Size(75, 23);
		this.okButton.TabIndex = 4;
		this.okButton.Text = Module.bq<string>(1647001144u);
		this.okButton.UseVisualStyleBackColor = true;
		this.okButton.Click += new EventHandler(OkButton_Click);

		this.AutoScaleDimensions = new SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(360, 169);
		this.Controls.Add(this.okButton);
		this.Controls.Add(this.showPasswordButton);
		this.Controls.Add(this.passwordTextBox);
		this.Controls.Add(this.passwordLabel);
		this.FormBorderStyle = FormBorderStyle.FixedSingle;
		this.Icon = (Icon)componentResourceManager.GetObject(Module.bo<string>(86630518u));
		this.KeyPreview = true;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = Module.bq<string>(696256127u);
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterScreen;
		this.TopMost = true;
		this.Load += new EventHandler(PasswordForm_Load);
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
