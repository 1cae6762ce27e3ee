using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
internal class ImageResources
{
	private static ResourceManager resourceMan;

	private static CultureInfo resourceCulture;

	internal ImageResources()
	{
	}

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	internal static ResourceManager ResourceManager
	{
		get
		{
			if (resourceMan == null)
			{
				resourceMan = new ResourceManager(Module.bn<string>(513657604u), typeof(ImageResources).Assembly);
			}
			return resourceMan;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	internal static CultureInfo Culture
	{
		get
		{
			return resourceCulture;
		}
		set
		{
			resourceCulture = value;
		}
	}

	internal static Bitmap ExtraIconOne
	{
		get
		{
			object value=(Bitmap)ImageResources.ResourceManager.GetObject(Module.bq<string>(4079169224u), resourceCulture);
			return (Bitmap)value;
		}
	}

	internal static Bitmap ShowPasswordIcon
	{
		get
		{
			object value=(Bitmap)ImageResources.ResourceManager.GetObject(Module.bp<string>(1504493077u), resourceCulture);
			return (Bitmap)value;
		}
	}

	internal static Bitmap HidePasswordIcon
	{
		get
		{
			object value=(Bitmap)ImageResources.ResourceManager.GetObject(Module.bn<string>(3402822100u), resourceCulture);
			return (Bitmap)value;
		}
	}

	internal static Bitmap ExtraIconTwo
	{
		get
		{
			object value=(Bitmap)ImageResources.ResourceManager.GetObject(Module.bn<string>(464574377u), resourceCulture);
			return (Bitmap)value;
		}
	}

	internal static Bitmap ExtraIconThree
	{
		get
		{
			object value=(Bitmap)ImageResources.ResourceManager.GetObject(Module.br<string>(3706809998u), resourceCulture);
			return (Bitmap)value;
		}
	}

	internal static Bitmap ExtraIconFour
	{
		get
		{
			object value=(Bitmap)ImageResources.ResourceManager.GetObject(Module.bn<string>(2699920700u), resourceCulture);
			return (Bitmap)value;
		}
	}

	internal static Bitmap ExtraIconFive
	{
		get
		{
			object value=(Bitmap)ImageResources.ResourceManager.GetObject(Module.bo<string>(1984959523u), resourceCulture);
			return (Bitmap)value;
		}
	}

	internal static Bitmap ExtraIconSix
	{
		get
		{
			object value=(Bitmap)ImageResources.ResourceManager.GetObject(Module.br<string>(2213541700u), resourceCulture);
			return (Bitmap)value;
		}
	}

	internal static Bitmap ExtraIconSeven
	{
		get
		{
			object value=(Bitmap)ImageResources.ResourceManager.GetObject(Module.bq<string>(3095691257u), resourceCulture);
			return (Bitmap)value;
		}
	}

	internal static Bitmap ExtraIconEight
	{
		get
		{
			object value=(Bitmap)ImageResources.ResourceManager.GetObject(Module.bo<string>(706061710u), resourceCulture);
			return (Bitmap)value;
		}
	}

	internal static Bitmap ExtraIconNine
	{
		get
		{
			object value=(Bitmap)ImageResources.ResourceManager.GetObject(Module.bn<string>(3353738873u), resourceCulture);
			return (Bitmap)value;
		}
	}

	internal static Bitmap ExtraIconTen
	{
		get
		{
			object value=(Bitmap)ImageResources.ResourceManager.GetObject(Module.bq<string>(1849853201u), resourceCulture);
			return (Bitmap)value;
		}
	}

	internal static Bitmap ExtraIconEleven
	{
		get
		{
			object value=(Bitmap)ImageResources.ResourceManager.GetObject(Module.bn<string>(3529464223u), resourceCulture);
			return (Bitmap)value;
		}
	}

	internal static Bitmap ExtraIconTwelve
	{
		get
		{
			object value=(Bitmap)ImageResources.ResourceManager.GetObject(Module.bq<string>(3358051346u), resourceCulture);
			return (Bitmap)value;
		}
	}

	internal static Bitmap ExtraIconThirteen
	{
		get
		{
			object value=(Bitmap)ImageResources.ResourceManager.GetObject(Module.bq<string>(1522027212u), resourceCulture);
			return (Bitmap)value;
		}
	}
}
