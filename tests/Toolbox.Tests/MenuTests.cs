using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Toolbox.Tests
{
    /// <summary>The DISM/sfc (001) and CHKDSK (003) console menus, started as a user starts them.</summary>
    public class MenuTests
    {
        // The stand-in prints "cmd <its arguments>"; its line may follow the menu's prompt.
        private static string[] CmdLines(string output) =>
            Regex.Matches(output, "cmd /K [^\r\n]*").Cast<Match>().Select(match => match.Value.Trim()).OrderBy(line => line).ToArray();

        [Fact]
        public void DismMenuStartsEachCheckAndClosesOnFive()
        {
            var run = Repo.RunMono(Repo.Output("001_DISMAndSFC", "DISMAndSFC.exe"), "1\n2\n3\n4\n5\n");
            Assert.Equal(0, run.ExitCode);
            Assert.Equal(new[]
            {
                "cmd /K DISM /Online /Cleanup-Image /CheckHealth",
                "cmd /K DISM /Online /Cleanup-Image /RestoreHealth",
                "cmd /K DISM /Online /Cleanup-Image /ScanHealth",
                "cmd /K sfc /scannow",
            }, CmdLines(run.Output));
        }

        [Fact]
        public void DismMenuOnlyReprintsOnOtherInput()
        {
            var run = Repo.RunMono(Repo.Output("001_DISMAndSFC", "DISMAndSFC.exe"), "x\n 1\n6\n5\n");
            Assert.Equal(0, run.ExitCode);
            Assert.Empty(CmdLines(run.Output));
            Assert.Equal(5, run.Output.Split('\n').Count(line => line.StartsWith("5. Close")));
        }

        [Fact]
        public void CheckDiskMenuStartsEachCheckAndClosesOnFive()
        {
            var run = Repo.RunMono(Repo.Output("003_CheckDisk", "CheckDisk.exe"), "1\n2\n3\n4\n5\n");
            Assert.Equal(0, run.ExitCode);
            Assert.Equal(new[]
            {
                "cmd /K chkdsk %SystemDrive%",
                "cmd /K chkdsk %SystemDrive% /f",
                "cmd /K chkdsk %SystemDrive% /r",
                "cmd /K chkdsk %SystemDrive% /scan",
            }, CmdLines(run.Output));
        }

        [Fact]
        public void BothMenusEndAtTheEndOfTheirInput()
        {
            foreach (string exe in new[] { Repo.Output("001_DISMAndSFC", "DISMAndSFC.exe"), Repo.Output("003_CheckDisk", "CheckDisk.exe") })
            {
                // One answer that runs nothing, then the input ends.
                var run = Repo.RunMono(exe, "x\n", timeoutMs: 10000);
                Assert.Equal(0, run.ExitCode);
                Assert.Empty(CmdLines(run.Output));
                Assert.Equal(2, run.Output.Split('\n').Count(line => line.StartsWith("5. Close")));
            }
        }
    }
}
