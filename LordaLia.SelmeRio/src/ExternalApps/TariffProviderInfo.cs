/*
 * Describes the tariff helper app: its executable name comes from the application configuration,
 * and its folder comes from the HomePath value of its HKEY_LOCAL_MACHINE registry key. A missing
 * key or any registry error leaves the path as the base class set it, a null value gives an empty
 * string, and Refresh runs last.
 */
using System;

using Microsoft.Win32;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.ExternalApps
{
    class TariffProviderInfo : ExternalAppInfo
    {
        public TariffProviderInfo()
        {
            _appFileName = App.AppCnf.TariffProviderHostFileName;

            try
            {
                using (var tPGmKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\LordaLia\\TariffProvider"))
                {
                    if (tPGmKey != null)
                        _appPath = (String)(tPGmKey.GetValue("HomePath")) ?? String.Empty;
                }
            }
            catch
            {
            }

            Refresh();
        }

        public override string AppKey
        {
            get { return "TariffProvider"; }
        }

        public override string AppName
        {
            get { return CodeMsg.Cl_ExternalAppInfo_Host + "TariffProvider"; }
        }
    }
}
