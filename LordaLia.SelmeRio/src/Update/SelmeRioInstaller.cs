using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using LordaLia.Update.AppUpdateClient;
using LordaLia.Update.Client;

namespace LordaLia.SelmeRio.Update
{
    /// <summary>
    /// The update client's installer with this program's folders: application updates are kept under
    /// the update root, data files (rates) under the files root; executables must be signed.
    /// </summary>
    internal class SelmeRioInstaller : Installer
    {
        public SelmeRioInstaller(string updateAppRootFolder, string updateFilesRootFolder)
            : base(updateAppRootFolder, updateFilesRootFolder, true, new MsgLocalizer())
        {
        }

        /// <summary>
        /// The saved "CurrencyRate" file holds the rates as a serialized list of RateItem; they replace
        /// the downloaded rates of the user file, dated by the file's date.
        /// </summary>
        public override bool InstallFile(FileUpdateInfo info)
        {
            if (info == null || !File.Exists(info.FilePath))
                return false;
            try
            {
                List<RateItem> rates;
                using (var stream = File.OpenRead(info.FilePath))
                    rates = (List<RateItem>)new XmlSerializer(typeof(List<RateItem>)).Deserialize(stream);
                return App.VmCurrencyRate.InstallRatesUpdate(info.FileDate, rates);
            }
            catch (System.Exception ex)
            {
                App.LogSave(AppLoggingEnum.ApplicationWarning, "SelmeRioInstaller_InstallFile", ex.Message);
                return false;
            }
        }
    }
}
