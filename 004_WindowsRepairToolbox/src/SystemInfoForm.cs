/*
 * Form that runs two WMI queries when it loads and shows one property value from each query's
 * results in a read-only text box. Load fills firstInfoValue and secondInfoValue; Shown, which
 * WinForms raises after Load, copies those fields into the text boxes. Each query's searcher,
 * result collection and enumerator are disposed in finally blocks, and any exception is caught and
 * ignored so the form still opens with whatever value was set. Query scopes, property names and
 * display text all come from Module helper calls.
 */
using System;
using System.Management;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

public class SystemInfoForm : Form
{
	/// <summary>
	/// Stays null if the first query fails or no result has a non-null value for the property; the
	/// text box then shows empty.
	/// </summary>
	private string firstInfoValue;

	private string secondInfoValue;

	private IContainer components;

	private Label firstLabel;

	private Label secondLabel;

	private TextBox firstTextBox;

	private TextBox secondTextBox;

	public SystemInfoForm()
	{
		InitializeComponent();
	}

	private void SystemInfoForm_Load(object sender, EventArgs e)
	{
		// The enumerator variable is shared by both query blocks and is reassigned by the second
		// one.
		ManagementObject firstObject = default(ManagementObject), secondObject = default(ManagementObject);
		ManagementObjectCollection.ManagementObjectEnumerator enumerator;
		ManagementObjectSearcher firstSearcher = null, secondSearcher = null;
		ManagementObjectCollection firstResults = null, secondResults = null;
		try
		{
			firstSearcher = CreateSearcher(Module.bs<string>(3788565801u), Module.bs<string>(2673622621u));
			firstResults = RunQuery(firstSearcher);
			enumerator = GetResultEnumerator(firstResults);
			try
			{
				// Every result with a non-null value overwrites the field, so with three results
				// holding "x", null and "y" it ends as "y".
				while (MoveToNextResult(enumerator))
				{
					firstObject = (ManagementObject)GetCurrentManagementObject(enumerator);
					// The null check protects ConvertValueToString, whose ToString call would
					// throw on a null value.
					if (GetPropertyValue(firstObject, Module.bs<string>(3707301171u)) != null)
					{
						firstInfoValue = ConvertValueToString(GetPropertyValue(firstObject, Module.bs<string>(3707301171u)));
						// A value equal to the Module.bt string is replaced with a fixed
						// substitute before it is shown.
						if (StringsMatch(firstInfoValue, Module.bt<string>(1180696958u)))
						{
							firstInfoValue = Module.bs<string>(2076656798u);
						}
					}
				}
			}
			finally
			{
				if (enumerator != null)
				{
					DisposeResource(enumerator);
				}
			}
		}
		catch (Exception)
		{
		}
		finally
		{
			if (firstResults != null)
			{
				DisposeResource(firstResults);
			}
			if (firstSearcher != null)
			{
				DisposeResource(firstSearcher);
			}
		}
		// The second query has its own try, so an exception in the first one does not stop it from
		// running.
		try
		{
			secondSearcher = CreateSearcher(Module.bu<string>(1575065259u), Module.bu<string>(1209456439u));
			secondResults = RunQuery(secondSearcher);
			enumerator = GetResultEnumerator(secondResults);
			try
			{
				while (MoveToNextResult(enumerator))
				{
					secondObject = (ManagementObject)GetCurrentManagementObject(enumerator);
					if (GetPropertyValue(secondObject, Module.bu<string>(1118054234u)) != null)
					{
						secondInfoValue = ConvertValueToString(GetPropertyValue(secondObject, Module.bv<string>(3134924485u)));
						if (StringsMatch(secondInfoValue, Module.bt<string>(3423314062u)))
						{
							secondInfoValue = Module.bv<string>(1140878925u);
						}
					}
				}
			}
			finally
			{
				if (enumerator != null)
				{
					DisposeResource(enumerator);
				}
			}
		}
		catch (Exception)
		{
		}
		finally
		{
			if (secondResults != null)
			{
				DisposeResource(secondResults);
			}
			if (secondSearcher != null)
			{
				DisposeResource(secondSearcher);
			}
		}
	}

	/// <summary>
	/// Runs after Load, so both fields already hold their final values; a null field leaves its
	/// text box empty.
	/// </summary>
	private void SystemInfoForm_Shown(object sender, EventArgs e)
	{
		SetControlText(firstTextBox, firstInfoValue);
		SetControlText(secondTextBox, secondInfoValue);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
			{
				DisposeResource(components);
			}
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Creates two bold labels and two read-only text boxes at fixed positions on a fixed-border
	/// form with no maximize box, loads the icon from the form's resources, and attaches the Load
	/// and Shown handlers; layout stays suspended during setup and is resumed at the end.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = CreateResourceManager(GetTypeFromHandle(typeof(SystemInfoForm).TypeHandle));
		firstLabel = CreateLabel();
		secondLabel = CreateLabel();
		firstTextBox = CreateTextBox();
		secondTextBox = CreateTextBox();
		SuspendFormLayout(this);
		SetAutoSize(firstLabel, true);
		firstLabel.Font = CreateFont(Module.bt<string>(2722496217u), 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
		firstLabel.Location = new Point(12, 24);
		firstLabel.Name = Module.bt<string>(2442169079u);
		firstLabel.Size = new Size(107, 18);
		firstLabel.TabIndex = 0;
		firstLabel.Text = Module.bw<string>(3318677892u);
		secondLabel.AutoSize = true;
		secondLabel.Font = new Font(Module.bs<string>(3588818472u), 9f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
		secondLabel.Location = new Point(65, 76);
		secondLabel.Name = Module.bs<string>(4264772761u);
		secondLabel.Size = new Size(54, 18);
		secondLabel.TabIndex = 1;
		secondLabel.Text = Module.bt<string>(3933864995u);
		firstTextBox.Font = new Font(Module.bt<string>(2722496217u), 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
		firstTextBox.Location = new Point(125, 21);
		firstTextBox.Name = Module.bv<string>(1390297016u);
		firstTextBox.ReadOnly = true;
		firstTextBox.Size = new Size(296, 24);
		firstTextBox.TabIndex = 2;
		secondTextBox.Font = new Font(Module.bt<string>(2722496217u), 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
		secondTextBox.Location = new Point(125, 73);
		secondTextBox.Name = Module.bs<string>(1003484015u);
		secondTextBox.ReadOnly = true;
		secondTextBox.Size = new Size(296, 24);
		secondTextBox.TabIndex = 3;
		AutoScaleDimensions = new SizeF(8f, 16f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(526, 118);
		Controls.Add(secondTextBox);
		Controls.Add(firstTextBox);
		Controls.Add(secondLabel);
		Controls.Add(firstLabel);
		FormBorderStyle = FormBorderStyle.Fixed3D;
		Icon = (Icon)resources.GetObject(Module.bu<string>(3311263625u));
		MaximizeBox = false;
		Name = Module.bv<string>(2579929386u);
		Text = Module.bu<string>(935249824u);
		Load += SystemInfoForm_Load;
		Shown += SystemInfoForm_Shown;
		ResumeLayout(false);
		PerformLayout();
	}

	internal static ManagementObjectSearcher CreateSearcher(string scope, string query)
	{
		return new ManagementObjectSearcher(scope, query);
	}

	internal static ManagementObjectCollection RunQuery(ManagementObjectSearcher searcher)
	{
		return searcher.Get();
	}

	internal static ManagementObjectCollection.ManagementObjectEnumerator GetResultEnumerator(ManagementObjectCollection results)
	{
		return results.GetEnumerator();
	}

	internal static ManagementBaseObject GetCurrentManagementObject(ManagementObjectCollection.ManagementObjectEnumerator enumerator)
	{
		return enumerator.Current;
	}

	internal static object GetPropertyValue(ManagementBaseObject managementObject, string propertyName)
	{
		return managementObject[propertyName];
	}

	internal static string ConvertValueToString(object value)
	{
		return value.ToString();
	}

	internal static bool StringsMatch(string first, string second)
	{
		return first == second;
	}

	internal static bool MoveToNextResult(ManagementObjectCollection.ManagementObjectEnumerator enumerator)
	{
		return enumerator.MoveNext();
	}

	/// <summary>
	/// Calls Dispose directly and throws on null, which is why every caller above tests for null
	/// first.
	/// </summary>
	internal static void DisposeResource(IDisposable disposable)
	{
		disposable.Dispose();
	}

	internal static void SetControlText(Control control, string text)
	{
		control.Text = text;
	}

	internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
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

	internal static void SuspendFormLayout(Control control)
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

	internal static void SetControlFont(Control control, Font font)
	{
		control.Font = font;
	}
}
