/*
 * The images that the main window takes from its resources (Resources.WarningIcon, cow,
 * SuccessIcon, CancelIcon): no file held the class or the images. Written from its callers in the
 * style of the program's other resource classes; the images are blank placeholders
 * (Resources/Resources.resx). The toolbox window's texts stand in the same class (Resources.Toolbox.cs).
 */
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

internal partial class Resources
{
	private static System.Resources.ResourceManager resourceMan;
	private static CultureInfo resourceCulture;

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	internal static System.Resources.ResourceManager ResourceManager
	{
		get
		{
			if (resourceMan == null)
			{
				resourceMan = new System.Resources.ResourceManager("Resources", typeof(Resources).Assembly);
			}
			return resourceMan;
		}
	}

	internal static Bitmap WarningIcon => (Bitmap)ResourceManager.GetObject("WarningIcon", resourceCulture);

	internal static Bitmap cow => (Bitmap)ResourceManager.GetObject("cow", resourceCulture);

	internal static Bitmap SuccessIcon => (Bitmap)ResourceManager.GetObject("SuccessIcon", resourceCulture);

	internal static Bitmap CancelIcon => (Bitmap)ResourceManager.GetObject("CancelIcon", resourceCulture);
}
