using System.Drawing;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System;

[DebuggerNonUserCode]
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
internal class Resources2
{
	private static global::System.Resources.ResourceManager resourceMan;

	private static global::System.Globalization.CultureInfo resourceCulture;

	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
	internal static global::System.Resources.ResourceManager ResourceManager
	{
		get
		{
			if (resourceMan == null)
			{
				resourceMan = CreateResourceManager(Module.bn<string>(884384821u), GetAssembly(GetTypeOf(typeof(Resources2).TypeHandle)));
			}
			return resourceMan;
		}
	}

	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
	internal static global::System.Globalization.CultureInfo Culture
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

	internal static Bitmap Image01 => (Bitmap)GetResourceObject(ResourceManager, Module.bm<string>(2150753639u), resourceCulture);

	internal static Bitmap RevealImage => (Bitmap)GetResourceObject(ResourceManager, Module.bl<string>(2967031575u), resourceCulture);

	internal static Bitmap RevealPressedImage => (Bitmap)GetResourceObject(ResourceManager, Module.bo<string>(3406669926u), resourceCulture);

	internal static Bitmap Image04 => (Bitmap)GetResourceObject(ResourceManager, Module.bn<string>(127728091u), resourceCulture);

	internal static Bitmap Image05 => (Bitmap)GetResourceObject(ResourceManager, Module.bl<string>(723561577u), resourceCulture);

	internal static Bitmap Image06 => (Bitmap)GetResourceObject(ResourceManager, Module.bo<string>(910119966u), resourceCulture);

	internal static Bitmap Image07 => (Bitmap)GetResourceObject(ResourceManager, Module.bm<string>(4272949528u), resourceCulture);

	internal static Bitmap Image08 => (Bitmap)GetResourceObject(ResourceManager, Module.bo<string>(2641511954u), resourceCulture);

	internal static Bitmap Image09 => (Bitmap)GetResourceObject(ResourceManager, Module.bp<string>(2659320014u), resourceCulture);

	internal static Bitmap Image10 => (Bitmap)GetResourceObject(ResourceManager, Module.bo<string>(3282405781u), resourceCulture);

	internal static Bitmap Image11 => (Bitmap)GetResourceObject(ResourceManager, Module.bp<string>(3228156267u), resourceCulture);

	internal static Bitmap Image12 => (Bitmap)GetResourceObject(ResourceManager, Module.bp<string>(2210515062u), resourceCulture);

	internal static Bitmap Image13 => (Bitmap)GetResourceObject(ResourceManager, Module.bn<string>(4170476477u), resourceCulture);

	internal static Bitmap Image14 => (Bitmap)GetResourceObject(ResourceManager, Module.bl<string>(3992780224u), resourceCulture);

	internal static Bitmap Image15 => (Bitmap)GetResourceObject(ResourceManager, Module.bm<string>(2447504651u), resourceCulture);

	internal Resources2()
	{
	}

	internal static global::System.Type GetTypeOf(global::System.RuntimeTypeHandle handle)
	{
		return global::System.Type.GetTypeFromHandle(handle);
	}

	internal static global::System.Reflection.Assembly GetAssembly(global::System.Type type)
	{
		return type.Assembly;
	}

	internal static global::System.Resources.ResourceManager CreateResourceManager(string baseName, global::System.Reflection.Assembly assembly)
	{
		return new global::System.Resources.ResourceManager(baseName, assembly);
	}

	internal static object GetResourceObject(global::System.Resources.ResourceManager manager, string name, global::System.Globalization.CultureInfo culture)
	{
		return manager.GetObject(name, culture);
	}
}
