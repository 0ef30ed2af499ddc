using System;
using System.IO;
using System.Data.SQLite;
using System.Runtime.InteropServices;
using LordaLia.SelmeRio;

namespace SelmeRio.Tests.SelmeRio
{
    /// <summary>
    /// The test runner loads shadow copies of the assemblies, where what stands beside the
    /// originals is not found: the Data folder (AppInfo looks beside SelmeRio.exe) and the native
    /// SQLite (System.Data.SQLite looks for it by name). Done once, before the first test that uses the program.
    /// </summary>
    internal static class ShadowCopySetup
    {
        [DllImport("libc")]
        private static extern int symlink(string target, string linkPath);

        internal static void Ensure()
        {
        }

        static ShadowCopySetup()
        {
            if (Type.GetType("Mono.Runtime") == null)
                return;
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            foreach (var (asm, name) in new[] { (typeof(App).Assembly, "Data"), (typeof(SQLiteConnection).Assembly, "libe_sqlite3.so") })
            {
                var target = Path.Combine(Path.GetDirectoryName(asm.Location), name);
                if (!File.Exists(target) && !Directory.Exists(target))
                    symlink(Path.Combine(bin, name), target);
            }
        }
    }
}
