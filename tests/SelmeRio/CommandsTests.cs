/*
 * Drives the main window's update, rates, licence, settings and help commands against the program
 * shared by the App collection. The two download tests build a temporary folder laid out as the
 * update provider reads it and open a host over it on the port of the configured provider URI.
 * They then subscribe to the AppUpdater event that reports the outcome and wait on a
 * ManualResetEventSlim, because the download finishes on another thread. Each test unhooks its
 * handler, aborts the host and deletes its files in finally, since every test in the collection
 * shares the program's state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using LordaLia.SelmeRio;
using LordaLia.SelmeRio.Update;
using LordaLia.SelmeRio.View;
using LordaLia.Update.Client;
using Xunit;

namespace SelmeRio.Tests.SelmeRio
{
    /// <summary>
    /// The main window's other commands: updates, rates, licence, settings, help. The update menus
    /// are gated on the Update module's licence, which the tests leave in force; they call what the
    /// menus call.
    /// </summary>
    [Collection("App")]
    public class CommandsTests
    {
        /// <summary>
        /// Receives the collection's AppFixture but keeps nothing from it; the tests reach the
        /// program through the static App members.
        /// </summary>
        public CommandsTests(AppFixture fixture)
        {
        }

        /// <summary>The update-provider stand-in over a folder, on the address the program's settings name.</summary>
        static ServiceHost OpenUpdateProvider(string store) => AppUpdateProviderHost.Program.Open(store, new Uri(App.AppCnf.AppUpdateProviderUri).Port);

        [Fact]
        public void AppUpdate_DownloadsTheNewerVersionAndKeepsItForInstall()
        {
            // The GUID suffix gives each run its own store, so a folder left by an earlier run is
            // never served.
            var store = Path.Combine(Path.GetTempPath(), "update_store_" + Guid.NewGuid().ToString("N"));
            // A Copy package is offered within the program's own major.minor version.
            var cur = App.AppInfo.ProductPackageVersion;
            var version = new Version(cur.Major, cur.Minor, cur.Build + 1, 0).ToString();
            // The provider's layout is Apps, then the product key, then a folder named by the
            // version, which holds the descriptor and the package files.
            var dir = Directory.CreateDirectory(Path.Combine(store, "Apps", App.AppInfo.ProductKey, version)).FullName;
            // The descriptor repeats the product key and the same version string as its folder.
            File.WriteAllText(Path.Combine(dir, "AppUpdateInfo.dat"),
                $"<AppUpdateInfo><AppId>{App.AppInfo.ProductKey}</AppId><AppVersion>{version}</AppVersion><InstallationType>2</InstallationType>" +
                $"<StartupFile></StartupFile><AdminRequired>False</AdminRequired><DateCreated>2025-01-15</DateCreated><Description>Version {version}</Description></AppUpdateInfo>");
            // The readme holds just the version string, which the check on the update form looks
            // for at the end.
            File.WriteAllText(Path.Combine(dir, "Readme.txt"), version);
            var host = OpenUpdateProvider(store);
            var done = new ManualResetEventSlim();
            UpdateResult result = null;
            // The result is stored before the event is set, so it is filled in by the time Wait
            // returns on the test thread.
            EventHandler<UpdateResult> handler = (s, e) => { result = e; done.Set(); };
            // Subscribed before the request starts, so a quick reply can't fire before anyone
            // listens.
            App.MngSrv.AppUpdater.UpdateInfoReceived += handler;
            try
            {
                // The call only starts the check; its outcome comes later through the handler.
                Assert.True(App.MngSrv.AppUpdater.GetUpdateAsync(false, "Test"));
                // Waits at most 60000 ms, one minute; false means no result arrived in that time.
                Assert.True(done.Wait(60000));
                Assert.Equal(UpdateReceivingResultEnum.Ok, result.Error);
                // After an Ok result the saved update found for install must carry exactly the
                // offered version.
                var saved = App.MngSrv.AppUpdater.FindSavedAllowableUpdate();
                Assert.Equal(new Version(version), saved.AppVersion);
                using (var frm = new fAppUpdate(saved))
                    Assert.Contains(version, frm.Controls.OfType<TextBox>().Single().Text);
            }
            finally
            {
                App.MngSrv.AppUpdater.UpdateInfoReceived -= handler;
                // The downloaded package sits under RootAppUpdateFolder, Downloads, the product
                // key and Ver_ plus the version; deleting it keeps later runs from finding it
                // already saved.
                var downloaded = Path.Combine(App.AppCnf.RootAppUpdateFolder, "Downloads", App.AppInfo.ProductKey, "Ver_" + version);
                if (Directory.Exists(downloaded))
                    Directory.Delete(downloaded, true);
                // Abort closes the WCF host at once, without waiting for open calls to finish.
                host.Abort();
                Directory.Delete(store, true);
            }
        }

        [Fact]
        public void RatesUpdate_DownloadsTheRatesAndInstallsThemIntoTheUserFile()
        {
            var store = Path.Combine(Path.GetTempPath(), "rates_store_" + Guid.NewGuid().ToString("N"));
            // Rate files are served from Files/CurrencyRate in the store.
            var ratesDir = Directory.CreateDirectory(Path.Combine(store, "Files", "CurrencyRate")).FullName;
            // The first two currencies in the list give one rate pair, from the first to the
            // second.
            var cur = App.VmCurrencyRate.Currencies.Take(2).ToList();
            var onDate = DateTime.Today.AddDays(1);
            // CountryId becomes 0 when the first currency has no country.
            var rates = new List<RateItem> { new RateItem { CountryId = cur[0].Country?.CountryId ?? 0, OnDate = DateTime.Today, CurrencyFromId = cur[0].CurrencyId, CurrencyToId = cur[1].CurrencyId, ValueFrom = 1, ValueTo = 41.25m, RateType = 1 } };
            var file = Path.Combine(ratesDir, "rates.xml");
            using (var stream = File.Create(file))
                new XmlSerializer(typeof(List<RateItem>)).Serialize(stream, rates);
            // The file's write time, set to tomorrow, is what the last-update date must become
            // after install, while the rate itself is dated today.
            File.SetLastWriteTime(file, onDate);
            var host = OpenUpdateProvider(store);
            var done = new ManualResetEventSlim();
            FileResult result = null;
            EventHandler<FileResult> handler = (s, e) => { result = e; done.Set(); };
            App.MngSrv.AppUpdater.FileInfoReceived += handler;
            try
            {
                // Starts the same download the rates command starts; the result arrives through
                // FileInfoReceived.
                AppView.RatesGetNewUpdate("Test", false);
                Assert.True(done.Wait(60000));
                // Both flags must hold; if not, the provider's error message becomes the failure
                // text.
                Assert.True(result.NewerVersion && result.Saved, result.ErrorMessage);
                AppView.RatesUpdateInstall(false);
                // Comparing only the date part ignores any time of day in the stored value.
                Assert.Equal(onDate, App.VmCurrencyRate.GetDateLastUpdateRates().Date);
                // The installed rate must appear among the first currency's rates, pointing at the
                // second currency with value 41.25.
                Assert.Contains(App.VmCurrencyRate.GetCurrencyRate(cur[0]), p => p.ValueTo == 41.25m && p.CurrencyTo.CurrencyId == cur[1].CurrencyId);
            }
            finally
            {
                App.MngSrv.AppUpdater.FileInfoReceived -= handler;
                host.Abort();
                Directory.Delete(store, true);
            }
        }

        [Fact]
        public void Licence_AKeyFileThatIsNoValidKeyIsRefusedAndTheModulesStayInDemo()
        {
            var key = Path.Combine(Path.GetTempPath(), "licence_" + Guid.NewGuid().ToString("N") + ".key");
            // Plain text, so the .key file can't be read as a licence key.
            File.WriteAllText(key, "not a licence key");
            try
            {
                // A key file that doesn't parse gives a non-zero code.
                Assert.NotEqual(0, App.AppLicenseProv.LicenseInstall(key, "pwd"));
                // any other file goes to CerImporter, which refuses what is no certificate
                File.Move(key, Path.ChangeExtension(key, ".pfx"));
                // Under the .pfx name the same text must give a negative code.
                Assert.True(App.AppLicenseProv.LicenseInstall(Path.ChangeExtension(key, ".pfx"), "pwd") < 0);
            }
            finally
            {
                // File.Delete doesn't throw for a missing file, so both names can be deleted
                // whichever one is left.
                File.Delete(key);
                File.Delete(Path.ChangeExtension(key, ".pfx"));
            }
            // Neither attempt may load a licence: the Update module stays unlicensed and the about
            // form shows the demo text.
            Assert.Null(App.AppLicenseProv.AppLic);
            Assert.False(App.MngModules.IsLicensed(LordaLia.SelmeRio.Modules.ModulesTypeEnum.Update));
            using (var frm = new fAboutLicense())
                Assert.Contains(CodeMsg.fAboutLicense_Demo, frm.Controls.Find("lblTariff", true).Single().Text);
        }

        [Fact]
        public void Settings_AChangeSavedByTheSettingsFormIsKeptAfterReload()
        {
            // Kept so the setting can be put back for the tests that follow.
            bool old = App.AppCnf.ExitConfirmation;
            try
            {
                using (var frm = new fAppSetting())
                {
                    // Shown so the form runs its load code before it is closed.
                    frm.Show();
                    // The flag is changed while the form is open, and the form is closed with OK,
                    // which is expected to save it.
                    App.AppCnf.ExitConfirmation = !old;
                    frm.DialogResult = DialogResult.OK;
                    frm.Close();
                }
                // ReloadAll reads the settings back from storage, so the check passes only if the
                // OK close saved them.
                App.AppCnf.ReloadAll();
                Assert.Equal(!old, App.AppCnf.ExitConfirmation);
            }
            finally
            {
                // Restored and saved again so the shared configuration is left as it was found.
                App.AppCnf.ExitConfirmation = old;
                App.AppCnf.SaveAll();
            }
        }

        [Fact]
        public void Help_TheShippedLicenceDocumentOpensUnderItsTitle()
        {
            // The shipped document beside the (shadow-copied) program, where HelpManager looks for it.
            var shipped = Path.Combine(App.AppInfo.PathName, "License_uk.pdf");
            // File.Copy throws when the target exists, so the copy happens only when the file is
            // missing.
            if (!File.Exists(shipped))
                File.Copy(Path.Combine(AppFixture.ExeFolder, "License_uk.pdf"), shipped);
            HelpManager.ShowAppDoc(HelpManager.DocTypeEnum.LicenseDoc);
            // Single fails if no viewer opened or if more than one is open.
            var frm = Application.OpenForms.OfType<fPdfView>().Single();
            try
            {
                Assert.Equal(CodeMsg.fPdfView_TitleLicense, frm.Text);
                Assert.Contains("Licence agreement", frm.Controls.OfType<TextBox>().Single().Text);
            }
            finally
            {
                // Closed in finally, so a failed check doesn't leave the form in OpenForms for
                // later tests.
                frm.Close();
            }
        }
    }
}
