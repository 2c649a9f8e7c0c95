/*
 * Runs the installer's Main through reflection inside a fresh temporary working folder. It checks
 * that Main writes the missing library file while an existing one keeps its content.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Tests.TalteVan
{
    public class InstallFTDIDriverTests
    {
        [Fact]
        public void CopiesEachEmbeddedLibraryAndLeavesAnExistingOneAlone()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ftdi" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string old = Environment.CurrentDirectory;
            // Main writes its targets as relative names, so the working folder is switched to the
            // temporary one for the run and restored in finally, before the folder is deleted.
            Environment.CurrentDirectory = dir;
            try
            {
                // On Mono the system folder is "", so the targets are "\ftd2xx64.dll" and "\ftd2xx.dll" here.
                File.WriteAllText(Path.Combine(dir, "\\ftd2xx.dll"), "existing");
                // Main is static and non-public, so it is found through the assembly-qualified
                // type name and invoked with an empty argument array.
                MethodInfo main = Type.GetType("InstallFTDIDriver.Program, InstallFTDIDriver")
                    .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
                main.Invoke(null, new object[] { new string[0] });
                Assert.Contains("64-bit ftd2xx64.dll", File.ReadAllText(Path.Combine(dir, "\\ftd2xx64.dll")));
                Assert.Equal("existing", File.ReadAllText(Path.Combine(dir, "\\ftd2xx.dll")));
            }
            finally
            {
                Environment.CurrentDirectory = old;
                Directory.Delete(dir, true);
            }
        }
    }
}
