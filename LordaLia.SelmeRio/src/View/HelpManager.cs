/*
 * Works out the paths of the bundled documents once, in the static constructor, and opens them or
 * the company's web pages when asked. The help, license and privacy-policy PDFs are picked by the
 * UI language, and the "uk" file is used when the localized one is missing. ShowAppDoc passes the
 * chosen path and a localized title to AppView.PdfDocumentShow. The mail and web methods launch
 * the target through Process.Start and swallow every exception, so a failed launch never reaches
 * the caller.
 */
using System.Diagnostics;
using System.IO;

namespace LordaLia.SelmeRio.View
{
    static class HelpManager
    {
        /// <summary>
        /// Path of tmdoc.chm in the configured database folder. Nothing checks that the file
        /// exists; callers read it only through GetTmdoc.
        /// </summary>
        private static readonly string _normDocFile;
        private static readonly string _helpFile;
        private static readonly string _licenseFile;
        private static readonly string _policyFile;

        /// <summary>
        /// Runs once, before the first use of any member. The culture and paths are read at that
        /// moment, so a later UI culture change does not change the chosen files.
        /// </summary>
        static HelpManager()
        {
            _normDocFile = Path.Combine(App.AppCnf.PathDbFiles, "tmdoc.chm");

            // The two-letter code builds the localized name: "de" gives "SelmeRioHelp_de.pdf". If
            // that file is absent, "SelmeRioHelp_uk.pdf" is used, and the fallback itself is not
            // checked.
            string culture = App.CurrentUICulture.TwoLetterISOLanguageName;
            string path = App.AppInfo.PathName;

            _helpFile = Path.Combine(path, $"SelmeRioHelp_{culture}.pdf");
            if (!File.Exists(_helpFile))
            {
                _helpFile = Path.Combine(path, "SelmeRioHelp_uk.pdf");
            }

            _licenseFile = Path.Combine(path, $"License_{culture}.pdf");
            if (!File.Exists(_licenseFile))
            {
                _licenseFile = Path.Combine(path, "License_uk.pdf");
            }

            _policyFile = Path.Combine(path, $"PrivacyPolicy_{culture}.pdf");
            if (!File.Exists(_policyFile))
            {
                _policyFile = Path.Combine(path, "PrivacyPolicy_uk.pdf");
            }
        }

        /// <summary>
        /// Входящее письмо от ресурсов СП
        /// </summary>
        public static void SendEmail()
        {
            try
            {
                // With no license loaded, proc is empty, so the LicenseName line of the body has
                // no value.
                var lic = App.AppLicenseProv.AppLic;
                string proc = lic == null ? string.Empty : lic.Subject;
                // The body is URL-encoded by hand: %0D%0A starts a new line and %09 is a tab. Each
                // line reads "Name<tabs>value" for the app version, the app and user data
                // versions, and the license subject.
                Process.Start(
                            "mailto:" +
                            App.AppInfo.CompanyEmail +
                            "?Subject=Question on SelmeRio&Body=" + string.Format("%0D%0A%0D%0AAppVersion%09%09{0}", App.AppInfo.ProductPackageVersion) +
                                string.Format("%0D%0ADataVersion%09%09{0}", App.GetDataVersion(Data.DataRepository.DataContextTypeEnum.AppData)) +
                                string.Format("%0D%0AUserDataVersion%09{0}", App.GetDataVersion(Data.DataRepository.DataContextTypeEnum.UserData)) +
                                    "%0D%0ALicenseName%09%09" + proc
                    );
            }
            catch
            {
            }
        }

        /// <summary>
        /// Визит на сайт ресурсов СП
        /// </summary>
        public static void ShowWebCompanyMain()
        {
            try
            {
                Process.Start(App.AppInfo.CompanyUri);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the map-versions page. A failure is ignored, as in the other web methods.
        /// </summary>
        public static void ShowWebCompanyMapVersions()
        {
            try
            {
                Process.Start(App.AppInfo.CompanyMapVersionsUri);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Визит на страницу контактов
        /// </summary>
        public static void ShowWebContacts()
        {
            try
            {
                Process.Start(App.AppInfo.CompanyWebContacts);
            }
            catch
            {
            }
        }

        public enum DocTypeEnum
        {
            HelpDoc, LicenseDoc, PolicyDoc
        }

        /// <summary>
        /// Any value outside the three known members, such as a cast integer, returns without
        /// opening anything.
        /// </summary>
        public static void ShowAppDoc(DocTypeEnum docType)
        {
            string path; string title;
            if (docType == DocTypeEnum.HelpDoc)
            {
                path = _helpFile;
                title = CodeMsg.fPdfView_Help;
            }
            else if (docType == DocTypeEnum.LicenseDoc)
            {
                path = _licenseFile;
                title = CodeMsg.fPdfView_TitleLicense;
            }
            else if (docType == DocTypeEnum.PolicyDoc)
            {
                path = _policyFile;
                title = CodeMsg.fPdfView_TitlePrivacyPolicy;
            }
            else
            {
                return;
            }

            // The path may be the "uk" fallback chosen in the static constructor, while the title
            // always comes from the current localized resources.
            AppView.PdfDocumentShow(path, title);
        }

        /// <summary>
        /// Doc base
        /// </summary>
        /// <returns></returns>
        public static string GetTmdoc()
        {
            // Returns the path fixed in the static constructor, whether or not the file exists.
            return _normDocFile;
        }
    }
}
