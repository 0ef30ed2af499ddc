using System;
using System.IO;
using LordaLia.SelmeRio;
using Xunit;

namespace SelmeRio.Tests.SelmeRio
{
    /// <summary>
    /// Starts the program once for the tests of SelmeRio, through its own start path (App.StartApp,
    /// App.StartAppContinue), with the user's folders in a temporary home where the user data file
    /// is installed, as the installer does.
    /// </summary>
    public sealed class AppFixture
    {
        public static readonly string ConfigHome = Path.Combine(Path.GetTempPath(), "selmerio_tests_" + Guid.NewGuid().ToString("N"));

        public static string UserFolder => Path.Combine(ConfigHome, "LordaLia", "SelmeRio");

        public static string ExeFolder => AppDomain.CurrentDomain.BaseDirectory;

        public AppFixture()
        {
            ShadowCopySetup.Ensure();
            if (App.AppInfo != null)
                return;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigHome);
            // The settings' user.config (Mono: the local application data folder) goes there too.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", ConfigHome);
            Directory.CreateDirectory(UserFolder);
            File.Copy(Path.Combine(ExeFolder, "Data", "SelmeRio.user"), Path.Combine(UserFolder, "SelmeRio.user"));
            // fMain's add-in menu area, which the views register in; here it has no menu to show in.
            AppView.MainAddInMenu = new LordaLia.SelmeRio.View.AddInMenuManager(null, null);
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
