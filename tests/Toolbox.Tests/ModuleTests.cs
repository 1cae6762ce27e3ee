using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

namespace Toolbox.Tests
{
    /// <summary>Module (002): the string getters and the resolver of embedded libraries.</summary>
    public class ModuleTests
    {
        [Fact]
        public void GettersReturnTheSettingOrThePlaceholder()
        {
            Repo.WriteStrings(new Dictionary<uint, string> { [386787313u] = "setup.dat", [7u] = "a=b" });
            Assert.Equal("setup.dat", Module.bu<string>(386787313u));
            Assert.Equal("a=b", Module.ResolvePath<string>(7u));
            Assert.Equal("<string 3565257387>", Module.bs<string>(3565257387u));
            Repo.WriteStrings(new Dictionary<uint, string>());
        }

        [Fact]
        public void ResolverLoadsALibraryThatTheBuildEmbedded()
        {
            Assembly program = typeof(Module).Assembly;
            Assert.Contains("Vitevic.EmbeddedAssembly.DotNetZip.dll", program.GetManifestResourceNames());
            MethodInfo resolve = typeof(Module).GetMethod("OnResolveAssembly", BindingFlags.NonPublic | BindingFlags.Static);
            var args = new ResolveEventArgs("DotNetZip, Version=1.16.0.0, Culture=neutral, PublicKeyToken=null");
            var first = (Assembly)resolve.Invoke(null, new object[] { null, args });
            Assert.Equal("DotNetZip", first.GetName().Name);
            Assert.Same(first, resolve.Invoke(null, new object[] { null, args }));
            Assert.Null(resolve.Invoke(null, new object[] { null, new ResolveEventArgs("Nothing.Here") }));
        }
    }
}
