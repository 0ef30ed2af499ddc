/*
 * Runs the update client against an update-provider host opened inside the test process. The
 * constructor fills a store folder with one Copy version, one file in a CurrencyRate group and a
 * tariff module info file. It then picks a free loopback port and opens the host on it over the
 * store; Dispose aborts the host and deletes everything. Tests drive ClientUpdater through update
 * queries (sync and async), downloads saved under the client root, file groups, tariff module
 * info, and a full install. That install runs a compiled program which hands the saved update to
 * the copy updater.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using LordaLia.Update.AppUpdateClient;
using LordaLia.Update.AppUpdateProviderContracts;
using LordaLia.Update.Client;
using Microsoft.CSharp;
using Xunit;

namespace SelmeRio.Tests.AppUpdate
{
    /// <summary>
    /// The update client against the update-provider stand-in (stubs/AppUpdateProvider), which
    /// each test opens on a free loopback port over a folder it fills.
    /// </summary>
    public class AppUpdateClientTests : IDisposable
    {
        const string AppId = "SELMERIO";
        readonly string _dir = Path.Combine(Path.GetTempPath(), "upd_" + Guid.NewGuid().ToString("N"));
        readonly ServiceHost _host;
        readonly string _uri;

        string Store => Path.Combine(_dir, "store");
        string Root => Path.Combine(_dir, "client");
        string Downloads => Path.Combine(Root, "Downloads", AppId);

        public AppUpdateClientTests()
        {
            // The first version carries only Readme.txt, which is not an .exe, so its StartupFile
            // stays empty.
            AddVersion("2.0.1.0", InstallationType.Copy, "Readme.txt");
            Directory.CreateDirectory(Path.Combine(Store, "Files", "CurrencyRate"));
            var rates = Path.Combine(Store, "Files", "CurrencyRate", "rates.xml");
            File.WriteAllText(rates, "<Rates />");
            // The fixed write time gives the group file a known date, later than the date
            // GetFileGroup is later called with, so the file counts as newer.
            File.SetLastWriteTimeUtc(rates, new DateTime(2025, 2, 1, 10, 0, 0, DateTimeKind.Utc));
            // GetTariffModuleInfo_ReturnsServerVersion reads back these three values: version
            // attribute, created time and element text.
            File.WriteAllText(Path.Combine(Store, "TariffModuleInfo.xml"), "<TariffModuleInfo Version=\"3.1.0.0\" Created=\"2025-01-10T08:00:00Z\">Tariff module 3.1</TariffModuleInfo>");

            // Binding port 0 makes the OS choose a free port. The listener is stopped at once so
            // the host can bind that same port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _host = AppUpdateProviderHost.Program.Open(Store, port);
            // The host's first base address becomes the URI every client in the test connects to.
            _uri = _host.BaseAddresses[0].ToString();
        }

        public void Dispose()
        {
            // Abort rather than Close, because one test closes the host itself before Dispose
            // runs.
            _host.Abort();
            Directory.Delete(_dir, true);
        }

        /// <summary>One version on the server: its AppUpdateInfo.dat as the update's publisher writes it, and its files.</summary>
        void AddVersion(string version, int installationType, params string[] files)
        {
            // Each version lives in Apps/<AppId>/<version>; the folder name and the AppVersion
            // element carry the same version string.
            var dir = Directory.CreateDirectory(Path.Combine(Store, "Apps", AppId, version)).FullName;
            // The first .exe among the files becomes StartupFile; the install test uses this to
            // make AppCopyUpdater.exe the program that applies the update.
            var startupFile = files.FirstOrDefault(p => p.EndsWith(".exe"));
            File.WriteAllText(Path.Combine(dir, "AppUpdateInfo.dat"),
                $"<AppUpdateInfo><AppId>{AppId}</AppId><AppVersion>{version}</AppVersion><InstallationType>{installationType}</InstallationType>" +
                $"<StartupFile>{startupFile}</StartupFile><AdminRequired>False</AdminRequired><DateCreated>2025-01-15</DateCreated><Description>Version {version}</Description></AppUpdateInfo>");
            foreach (var file in files)
            {
                var source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
                if (File.Exists(source))
                    File.Copy(source, Path.Combine(dir, file));
                else
                    File.WriteAllText(Path.Combine(dir, file), file + " " + version);
            }
        }

        /// <summary>
        /// Each call makes a fresh client rooted at Root; its downloads land under
        /// Root/Downloads/&lt;AppId&gt;.
        /// </summary>
        ClientUpdater Client() => new ClientUpdater(null, Root, false, _uri);

        /// <summary>
        /// ClientId is fixed; only the reported app version changes from call to call.
        /// </summary>
        static ClientUpdateInfo Info(string version) => new ClientUpdateInfo { AppId = AppId, AppVersion = new Version(version), ClientId = "TEST" };

        [Fact]
        public void GetUpdate_ReportsNewerVersionUpToDateOrCommunicationError()
        {
            using (var client = Client())
            {
                // With true, only information comes back: the result is Ok, IsInfo holds and
                // nothing is downloaded.
                var newer = client.GetUpdate(Info("2.0.0.0"), true);
                Assert.Equal(UpdateReceivingResultEnum.Ok, newer.Error);
                Assert.Equal(new Version("2.0.1.0"), newer.UpdateInfo.AppVersion);
                Assert.True(newer.UpdateInfo.IsInfo());

                // A client already on the stored version gets Ok with an empty UpdateInfo, not an
                // error.
                var upToDate = client.GetUpdate(Info("2.0.1.0"), true);
                Assert.Equal(UpdateReceivingResultEnum.Ok, upToDate.Error);
                Assert.True(upToDate.UpdateInfo.IsEmpty());

                // A Copy update needs the client's major.minor; an older client is told so.
                Assert.Equal(UpdateReceivingResultEnum.CurrentCodeVersionIsLow, client.GetUpdate(Info("1.5.0.0"), true).Error);
            }
            // Once the host is closed, the same call returns ErrorCommunication instead of
            // throwing.
            _host.Close();
            using (var client = Client())
                Assert.Equal(UpdateReceivingResultEnum.ErrorCommunication, client.GetUpdate(Info("2.0.0.0"), true).Error);
        }

        [Fact]
        public void GetUpdateAsync_RaisesGetUpdateComplete()
        {
            using (var client = Client())
            using (var done = new ManualResetEventSlim())
            {
                UpdateResult result = null;
                // The handler may run on another thread; it stores the result and sets done to
                // release the wait below.
                client.GetUpdateComplete += (s, e) => { result = e; done.Set(); };

                // True means the request was started. The third argument comes back as UserData in
                // the event.
                Assert.True(client.GetUpdateAsync(Info("2.0.0.0"), true, "View"));

                // The wait is bounded, so a lost event fails the test instead of hanging it.
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
                Assert.Equal(UpdateReceivingResultEnum.Ok, result.Error);
                Assert.Equal("View", result.UserData);
                Assert.Equal(new Version("2.0.1.0"), result.UpdateInfo.AppVersion);
            }
        }

        [Fact]
        public void DownloadedUpdateAndFileGroup_AreSavedFoundAndCleared()
        {
            using (var client = Client())
            {
                // With false the update is downloaded, and its files land in Ver_<version> under
                // Downloads.
                var update = client.GetUpdate(Info("2.0.0.0"), false);
                Assert.Equal(UpdateReceivingResultEnum.Ok, update.Error);
                Assert.False(update.UpdateInfo.IsInfo());
                Assert.Equal("Readme.txt 2.0.1.0", File.ReadAllText(Path.Combine(Downloads, "Ver_2.0.1.0", "Readme.txt")));

                // The server has nothing newer than the download, so the saved update is reported.
                var again = client.GetUpdate(Info("2.0.0.0"), true);
                Assert.Equal(new Version("2.0.1.0"), again.UpdateInfo.AppVersion);
                Assert.False(again.UpdateInfo.IsEmpty());

                // The client passes a file date earlier than the server file's, so the group
                // counts as newer and is saved locally.
                var rates = client.GetFileGroup(Info("2.0.0.0"), false, new DateTime(2025, 1, 1), "CurrencyRate");
                Assert.True(rates.Saved && rates.NewerVersion);
                Assert.Equal("<Rates />", File.ReadAllText(client.GetSavedFileInfo(AppId, "CurrencyRate").FilePath));
                // Asking again with the returned FileDate finds nothing newer.
                Assert.False(client.GetFileGroup(Info("2.0.0.0"), false, rates.FileDate, "CurrencyRate").NewerVersion);

                Assert.Equal(new Version("2.0.1.0"), client.FindSavedAllowableUpdate(AppId, new Version("2.0.0.0")).AppVersion);
                Assert.Null(client.FindSavedAllowableUpdate(AppId, new Version("1.5.0.0")));

                // After clearing, the lookup returns null and the version folder is gone from
                // disk.
                client.ClearUpdateStorage(AppId, null);
                Assert.Null(client.FindSavedAllowableUpdate(AppId, new Version("2.0.0.0")));
                Assert.False(Directory.Exists(Path.Combine(Downloads, "Ver_2.0.1.0")));
            }
        }

        [Fact]
        public void GetTariffModuleInfo_ReturnsServerVersion()
        {
            using (var client = Client())
            {
                var info = client.GetTariffModuleInfo(Info("2.0.0.0"));
                Assert.Equal(UpdateReceivingResultEnum.Ok, info.Error);
                Assert.Equal(new Version("3.1.0.0"), info.Version);
                Assert.Equal("Tariff module 3.1", info.VersionDescription);
                // The comparison is made in UTC, so the check does not depend on the machine's
                // time zone.
                Assert.Equal(new DateTime(2025, 1, 10, 8, 0, 0, DateTimeKind.Utc), info.VersionCreationDate.ToUniversalTime());
            }
        }

        /// <summary>
        /// The Copy update carries AppCopyUpdater as its StartupFile. A program (compiled here,
        /// as SelmeRio does at start) installs the saved update: AppCopyUpdater copies the files into the app
        /// and data folders and restarts the program (a window: needs a display).
        /// </summary>
        [Fact]
        public void InstallUpdate_CopyUpdateGoesThroughAppCopyUpdater()
        {
            // A second, newer Copy version whose startup file is the built AppCopyUpdater.exe,
            // plus a text file that is checked after the install.
            AddVersion("2.0.2.0", InstallationType.Copy, "AppCopyUpdater.exe", "Tool.txt");
            var app = Directory.CreateDirectory(Path.Combine(_dir, "app")).FullName;
            var data = Directory.CreateDirectory(Path.Combine(_dir, "data")).FullName;
            var restarted = Path.Combine(_dir, "restarted.txt");
            using (var client = Client())
                Assert.Equal(UpdateReceivingResultEnum.Ok, client.GetUpdate(Info("2.0.0.0"), false).Error);

            // The program is placed beside the test assembly, in the application folder where the
            // referenced client assemblies can be loaded at run time.
            var program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "upd_" + Guid.NewGuid().ToString("N") + ".exe");
            try
            {
                // P has two modes. Without arguments it writes restarted.txt, marking the restart
                // after install. With the client root, AppId, version, app folder and data folder,
                // it finds the saved update allowed for that version and installs it. It writes
                // any error to stdout and exits 1 on failure.
                var compiled = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters(
                    new[] { "System.dll", typeof(ClientUpdater).Assembly.Location, typeof(ClientUpdateInfo).Assembly.Location }) { GenerateExecutable = true, OutputAssembly = program },
                    "class P { static int Main(string[] a) { if (a.Length == 0) { System.IO.File.WriteAllText(@\"" + restarted + "\", \"restarted\"); return 0; }" +
                    " var c = new LordaLia.Update.AppUpdateClient.ClientUpdater(null, a[0], false, \"\"); string e;" +
                    " var r = c.InstallUpdate(c.FindSavedAllowableUpdate(a[1], new System.Version(a[2])), a[3], a[4], out e); System.Console.Write(e); return r ? 0 : 1; } }");
                Assert.False(compiled.Errors.HasErrors);

                // The folder arguments are quoted because temp paths may contain spaces.
                using (var process = Process.Start(new ProcessStartInfo(program, $"\"{Root}\" {AppId} 2.0.0.0 \"{app}\" \"{data}\"") { UseShellExecute = false, RedirectStandardOutput = true }))
                {
                    // Stdout is read to the end before WaitForExit, so a full output pipe cannot
                    // block the child process.
                    var error = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    Assert.True(process.ExitCode == 0, error);
                }
                // The restart happens after P has exited, so the test polls every 200 ms for up to
                // 60 s for restarted.txt.
                var watch = Stopwatch.StartNew();
                while (!File.Exists(restarted) && watch.Elapsed < TimeSpan.FromSeconds(60))
                    Thread.Sleep(200);
            }
            finally
            {
                // Deleting in finally means a failed assert leaves no compiled program behind.
                File.Delete(program);
            }
            Assert.True(File.Exists(restarted));
            // The app folder gets the version's files, while AppUpdateInfo.dat goes to the data
            // folder.
            Assert.Equal("Tool.txt 2.0.2.0", File.ReadAllText(Path.Combine(app, "Tool.txt")));
            Assert.True(File.Exists(Path.Combine(app, "AppCopyUpdater.exe")));
            Assert.Contains("<AppVersion>2.0.2.0</AppVersion>", File.ReadAllText(Path.Combine(data, "AppUpdateInfo.dat")));

            // The staging copy stays where AppCopyUpdater's clean-up (cmd.exe) can't run.
            foreach (var staging in Directory.GetDirectories(Path.GetTempPath()).Where(p => File.Exists(Path.Combine(p, "Tool.txt"))
                && File.ReadAllText(Path.Combine(p, "Tool.txt")) == "Tool.txt 2.0.2.0"))
                Directory.Delete(staging, true);
        }
    }
}
