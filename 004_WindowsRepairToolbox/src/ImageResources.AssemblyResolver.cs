using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
internal class ImageResources
{
	private static System.Resources.ResourceManager resourceMan;
	private static CultureInfo resourceCulture;

	internal ImageResources()
	{
	}

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	internal static System.Resources.ResourceManager ResourceManager
	{
		get
		{
			if (resourceMan == null)
			{
				resourceMan = new System.Resources.ResourceManager(Module.br<string>(3704583977u), typeof(ImageResources).Assembly);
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

	internal static Bitmap Bitmap01
	{
		get
		{
			return (Bitmap)ResourceManager.GetObject(Module.bq<string>(1677475613u), resourceCulture);
		}
	}

	internal static Bitmap PasswordHiddenImage
	{
		get
		{
			return (Bitmap)ResourceManager.GetObject(Module.bn<string>(3568544078u), resourceCulture);
		}
	}

	internal static Bitmap PasswordShownImage
	{
		get
		{
			return (Bitmap)ResourceManager.GetObject(Module.bo<string>(2073973976u), resourceCulture);
		}
	}

	internal static Bitmap Bitmap04
	{
		get
		{
			return (Bitmap)ResourceManager.GetObject(Module.bp<string>(4252886052u), resourceCulture);
		}
	}

	internal static Bitmap Bitmap05
	{
		get
		{
			return (Bitmap)ResourceManager.GetObject(Module.bq<string>(2121718682u), resourceCulture);
		}
	}

	internal static Bitmap Bitmap06
	{
		get
		{
			return (Bitmap)ResourceManager.GetObject(Module.bp<string>(1213082217u), resourceCulture);
		}
	}

	internal static Bitmap Bitmap07
	{
		get
		{
			return (Bitmap)ResourceManager.GetObject(Module.bn<string>(3337538296u), resourceCulture);
		}
	}

	internal static Bitmap Bitmap08
	{
		get
		{
			return (Bitmap)ResourceManager.GetObject(Module.br<string>(3214124892u), resourceCulture);
		}
	}

	internal static Bitmap Bitmap09
	{
		get
		{
			return (Bitmap)ResourceManager.GetObject(Module.bp<string>(2513931559u), resourceCulture);
		}
	}

	internal static Bitmap Bitmap10
	{
		get
		{
			return (Bitmap)ResourceManager.GetObject(Module.bn<string>(2472936701u), resourceCulture);
		}
	}

	internal static Bitmap Bitmap11
	{
		get
		{
			return (Bitmap)ResourceManager.GetObject(Module.br<string>(2172349559u), resourceCulture);
		}
	}

	internal static Bitmap Bitmap12
	{
		get
		{
			return (Bitmap)ResourceManager.GetObject(Module.bo<string>(724723038u), resourceCulture);
		}
	}

	internal static Bitmap Bitmap13
	{
		get
		{
			return (Bitmap)ResourceManager.GetObject(Module.bp<string>(597521090u), resourceCulture);
		}
	}

	internal static Bitmap Bitmap14
	{
		get
		{
			return (Bitmap)ResourceManager.GetObject(Module.br<string>(2161098207u), resourceCulture);
		}
	}

	internal static Bitmap Bitmap15
	{
		get
		{
			return (Bitmap)ResourceManager.GetObject(Module.br<string>(1090169221u), resourceCulture);
		}
	}
}

internal static class EmbeddedAssemblyResolver
{
	private static object nullCacheLock;
	private static Dictionary<string, bool> nullCache;
	private static Dictionary<string, string> assemblyNames;
	private static Dictionary<string, string> symbolNames;
	private static int isAttached;

	static EmbeddedAssemblyResolver()
	{
		nullCacheLock = new object();
		nullCache = new Dictionary<string, bool>();
		assemblyNames = new Dictionary<string, string>();
		symbolNames = new Dictionary<string, string>();
		assemblyNames.Add(Module.bo<string>(2481515073u), Module.bp<string>(2578371099u));
		assemblyNames.Add(Module.bn<string>(3260096609u), Module.bo<string>(1746406207u));
		assemblyNames.Add(Module.bq<string>(3989437662u), Module.bp<string>(2591837210u));
		symbolNames.Add(Module.bq<string>(3955407648u), Module.bq<string>(1392039276u));
		assemblyNames.Add(Module.bp<string>(2199417940u), Module.bo<string>(2032980510u));
		symbolNames.Add(Module.bq<string>(925109531u), Module.bo<string>(965022981u));
		assemblyNames.Add(Module.bq<string>(3955407648u), Module.bo<string>(941885801u));
		assemblyNames.Add(Module.br<string>(64245643u), Module.bo<string>(4021144345u));
		assemblyNames.Add(Module.bo<string>(3262898299u), Module.br<string>(3310786657u));
		assemblyNames.Add(Module.bo<string>(493351238u), Module.br<string>(2910338388u));
		assemblyNames.Add(Module.bp<string>(917322257u), Module.bq<string>(2894918553u));
	}

	private static string CultureToString(CultureInfo culture)
	{
		if (culture == null)
		{
			return "";
		}
		return culture.Name;
	}

	private static Assembly ReadExistingAssembly(AssemblyName requestedName)
	{
		Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

		int i = 0;
		while (i < assemblies.Length)
		{
			Assembly assembly = assemblies[i];
			AssemblyName assemblyName = assembly.GetName();
			if (!string.Equals(assemblyName.Name, requestedName.Name, StringComparison.InvariantCultureIgnoreCase) || !string.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(requestedName.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
			{
				i++;
				continue;
			}
			return assembly;
		}
		return null;
	}

	private static void CopyTo(Stream @in, Stream @out)
	{
		byte[] buffer = new byte[81920];
		int bytesRead;
		while ((bytesRead = @in.Read(buffer, 0, buffer.Length)) != 0)
		{
			@out.Write(buffer, 0, bytesRead);
		}
	}

	private static Stream LoadStream(string resourceName)
	{
		Assembly assembly = Assembly.GetExecutingAssembly();
		if (resourceName.EndsWith(Module.bo<string>(3951732805u)))
		{
			using (Stream stream = assembly.GetManifestResourceStream(resourceName))
			{
				using (DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Decompress))
				{
					MemoryStream memoryStream = new MemoryStream();
					CopyTo(deflateStream, memoryStream);
					memoryStream.Position = 0L;
					return memoryStream;
				}
			}
		}
		return assembly.GetManifestResourceStream(resourceName);
	}

	private static Stream LoadStream(Dictionary<string, string> dict, string name)
	{
		string resourceName;
		if (dict.TryGetValue(name, out resourceName))
		{
			return LoadStream(resourceName);
		}
		return null;
	}

	private static byte[] ReadStream(Stream stream)
	{
		byte[] bytes = new byte[stream.Length];
		stream.Read(bytes, 0, bytes.Length);
		return bytes;
	}

	private static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyResources, Dictionary<string, string> symbolResources, AssemblyName requestedName)
	{
		string resourceKey = requestedName.Name.ToLowerInvariant();
		if (requestedName.CultureInfo != null)
		{
			if (!string.IsNullOrEmpty(requestedName.CultureInfo.Name))
			{
				resourceKey = requestedName.CultureInfo.Name + Module.bp<string>(155460083u) + resourceKey;
			}
		}
		byte[] rawAssembly;
		using (Stream stream = LoadStream(assemblyResources, resourceKey))
		{
			if (stream == null)
			{
				return null;
			}
			rawAssembly = ReadStream(stream);
		}
		using (Stream symbolStream = LoadStream(symbolResources, resourceKey))
		{
			if (symbolStream != null)
			{
				return Assembly.Load(rawAssembly, ReadStream(symbolStream));
			}
		}
		return Assembly.Load(rawAssembly);
	}

	public static Assembly OnAssemblyResolve(object _, ResolveEventArgs args)
	{
		lock (nullCacheLock)
		{
			if (nullCache.ContainsKey(args.Name))
			{
				return null;
			}
		}
		AssemblyName assemblyName = new AssemblyName(args.Name);
		Assembly assembly = ReadExistingAssembly(assemblyName);
		if (assembly != null)
		{
			return assembly;
		}
		assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, assemblyName);
		if (assembly == null)
		{
			lock (nullCacheLock)
			{
				nullCache[args.Name] = true;
			}
			if ((assemblyName.Flags & AssemblyNameFlags.Retargetable) != 0)
			{
				assembly = Assembly.Load(assemblyName);
			}
		}
		return assembly;
	}

	public static void Initialize()
	{
		if (Interlocked.Exchange(ref isAttached, 1) == 1)
		{
			return;
		}
		AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
	}
}

internal class VersionConstants
{
	internal const string AssemblyVersion = "6.8.0.0";
	internal const string ToolVersion = "5.7.0";
}
