using System;
using System.IO;
using System.Runtime.InteropServices;
using LordaLia.SelmeRio;
using Xunit;

namespace SelmeRio.Tests.SelmeRio
{
    /// <summary>
    /// Starts the program once for the tests of 012, through its own start path (App.StartApp,
    /// App.StartAppContinue), with the user's folders in a temporary home where the user data file
    /// is installed, as the installer does.
    /// </summary>
    public sealed class AppFixture
    {
        public static readonly string ConfigHome = Path.Combine(Path.GetTempPath(), "selmerio_tests_" + Guid.NewGuid().ToString("N"));

        public static string UserFolder => Path.Combine(ConfigHome, "LordaLia", "SelmeRio");

        public static string ExeFolder => AppDomain.CurrentDomain.BaseDirectory;

        [DllImport("libdl.so.2")]
        static extern IntPtr dlopen(string fileName, int flags);

        public AppFixture()
        {
            if (App.AppInfo != null)
                return;
            // The test runner loads System.Data.SQLite from a shadow copy, where the native SQLite
            // beside the tests is not looked for: load it first, so that it is found by its name.
            if (Type.GetType("Mono.Runtime") != null)
                dlopen(Path.Combine(ExeFolder, "libe_sqlite3.so"), 0x102);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigHome);
            Directory.CreateDirectory(UserFolder);
            File.Copy(Path.Combine(ExeFolder, "Data", "SelmeRio.user"), Path.Combine(UserFolder, "SelmeRio.user"));
            Assert.True(App.StartApp());
            App.StartAppContinue();
            App.SplashCloseAction = null;
            Assert.True(App.IsAppDataLoaded());
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
