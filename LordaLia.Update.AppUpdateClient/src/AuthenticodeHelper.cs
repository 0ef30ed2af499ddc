#region

using System.Collections.Generic;
using System.IO;

#endregion

namespace LordaLia.Update.AppUpdateClient
{
    internal static class AuthenticodeHelper
    {
        /// <summary>
        /// Возвращает true в случае успешной проверки цифровой подписи всех исполняемых файлов каталога версии.
        /// При этом поддируются все форматы файлов, для которых предусмотрено 
        /// Authenticode подписывание, как например: MSCAT, EXE, MSI, CAB, DLL.
        /// Проверка также успешно проходит для OCX-модулей
        /// </summary>
        /// <param name="versionRootFolder">Корневой каталог проверяемой версии</param>
        public static bool VerifyVersionExecutableFilesSign(string versionRootFolder)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(versionRootFolder);
            bool trusted = true;

            // Searches every subdirectory and stops at the first file that fails. An empty folder
            // yields true; a missing folder makes GetFiles throw.
            foreach (FileInfo file in dirInfo.GetFiles("*.*", SearchOption.AllDirectories))
            {
                // Для определенных типов файлов проверяем подпись
                if (_supportedToSignFileExtensions.Contains(file.Extension.ToUpperInvariant()) && !AuthenticodeTools.IsTrusted(file.FullName))
                {
                    trusted = false;
                    break;
                }
            }
            return trusted;
        }

        /// <summary>
        /// Entries are upper case with a leading dot to match file.Extension after
        /// ToUpperInvariant. Files with other extensions, or none, are never checked.
        /// </summary>
        private static readonly List<string> _supportedToSignFileExtensions = new List<string>(12)
        {
            // https://docs.microsoft.com/en-us/previous-versions/windows/desktop/seccrypto/wintrust-data-and-wintrust-info-structures

            ".CAB", // Microsoft Cabinet File

            // Windows Portable Executable files
            ".EXE", // Windows Executable
            ".DLL", // Dynamic Link Library
            ".CAT", // Catalog File
            ".MSI", // Microsoft Windows Installer File
            ".JAR", // Java Archive File
            ".OCX", // Microsoft OLE Control Module

            // PowerShell Files
            ".PS1",
            ".PSM1",
            ".PSD1",
            ".PS1XML",
            ".PSC1",
        };
    }
}
