using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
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
			if (ImageResources.resourceMan == null)
			{
				ImageResources.resourceMan = ImageResources.CreateResourceManager("Windows_Repair_Toolbox.ImageResources", ImageResources.GetAssembly(ImageResources.GetTypeFromHandle(typeof(ImageResources).TypeHandle)));
			}
			return ImageResources.resourceMan;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	internal static CultureInfo Culture
	{
		get
		{
			return ImageResources.resourceCulture;
		}
		set
		{
			ImageResources.resourceCulture = value;
		}
	}

	internal static Bitmap ResourceBitmap01 => (Bitmap)ImageResources.GetResourceObject(ImageResources.ResourceManager, "_1", ImageResources.resourceCulture);

	internal static Bitmap ResourceBitmap02 => (Bitmap)ImageResources.GetResourceObject(ImageResources.ResourceManager, "_2", ImageResources.resourceCulture);

	internal static Bitmap ResourceBitmap03 => (Bitmap)ImageResources.GetResourceObject(ImageResources.ResourceManager, "_3", ImageResources.resourceCulture);

	internal static Bitmap ResourceBitmap04 => (Bitmap)ImageResources.GetResourceObject(ImageResources.ResourceManager, "_4", ImageResources.resourceCulture);

	internal static Bitmap ResourceBitmap05 => (Bitmap)ImageResources.GetResourceObject(ImageResources.ResourceManager, "baikal_help", ImageResources.resourceCulture);

	internal static Bitmap ResourceBitmap06 => (Bitmap)ImageResources.GetResourceObject(ImageResources.ResourceManager, "baikal_segment", ImageResources.resourceCulture);

	internal static Bitmap ResourceBitmap07 => (Bitmap)ImageResources.GetResourceObject(ImageResources.ResourceManager, "basic", ImageResources.resourceCulture);

	internal static Bitmap ResourceBitmap08 => (Bitmap)ImageResources.GetResourceObject(ImageResources.ResourceManager, "bootrec_fatboot", ImageResources.resourceCulture);

	internal static Bitmap ResourceBitmap09 => (Bitmap)ImageResources.GetResourceObject(ImageResources.ResourceManager, "cat", ImageResources.resourceCulture);

	internal static Bitmap ResourceBitmap10 => (Bitmap)ImageResources.GetResourceObject(ImageResources.ResourceManager, "cheatsheet", ImageResources.resourceCulture);

	internal static Bitmap ResourceBitmap11 => (Bitmap)ImageResources.GetResourceObject(ImageResources.ResourceManager, "chopstick", ImageResources.resourceCulture);

	internal static Bitmap ResourceBitmap12 => (Bitmap)ImageResources.GetResourceObject(ImageResources.ResourceManager, "classic", ImageResources.resourceCulture);

	internal static Bitmap ResourceBitmap13 => (Bitmap)ImageResources.GetResourceObject(ImageResources.ResourceManager, "cloud", ImageResources.resourceCulture);

	internal static Bitmap ResourceBitmap14 => (Bitmap)ImageResources.GetResourceObject(ImageResources.ResourceManager, "copy_all", ImageResources.resourceCulture);

	internal static Bitmap ResourceBitmap15 => (Bitmap)ImageResources.GetResourceObject(ImageResources.ResourceManager, "diskpart", ImageResources.resourceCulture);

	internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
	{
		return Type.GetTypeFromHandle(handle);
	}

	internal static Assembly GetAssembly(Type type)
	{
		return type.Assembly;
	}

	internal static ResourceManager CreateResourceManager(string baseName, Assembly assembly)
	{
		return new ResourceManager(baseName, assembly);
	}

	internal static object GetResourceObject(ResourceManager manager, string name, CultureInfo culture)
	{
		return manager.GetObject(name, culture);
	}
}
