/*
 * Holds the description of an update as a set of properties, reads it from an XML file with
 * GetUpdateInfo and writes it back with ToXDocument or SaveXDocument. The setters of the values
 * that GetHash covers clear the Singed flag. ToXDocument with sign set puts the SHA-1 hash from
 * GetHash in a comment before the root element and sets the flag again. IsEmpty, IsInfo and
 * IsInfoOnly classify an instance by its file list. ToString and ToStringInstallationType build a
 * Russian text summary for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace LordaLia.Update.Client
{
    /// <summary>
    /// The info file AppUpdateInfo.dat of an update: written by the update client (LordaLia.Update.AppUpdateClient) beside the
    /// downloaded files, read back by it and by AppCopyUpdater, which compiles this same file.
    /// </summary>
    public class AppUpdateInfo
    {
        /// <summary>
        /// Kept in InstallationType as a plain int, so a file may carry values outside these four,
        /// which ToStringInstallationType shows with its default text.
        /// </summary>
        public enum InstallationTypeEnum
        {
            Full, // Полная установка, доустановка
            Patch, // Только ПАТЧ
            Copy, // Полная установка с заменой изменённых файлов
            FullCopy // Полная установка
        }

        public static AppUpdateInfo GetUpdateInfo(string path)
        {
            AppUpdateInfo updateInfo = null;
            try
            {
                XDocument xDocUpdateInfo;
                XElement xeAppUpdateInfo;
                if (!string.IsNullOrWhiteSpace(path) && File.Exists(path))
                {
                    xDocUpdateInfo = XDocument.Load(path);
                    // Finds the first comment node of the document, the place where ToXDocument
                    // puts the hash when signing.
                    XNode xnComment = xDocUpdateInfo.Nodes().FirstOrDefault(
                        (p) =>
                        {
                            return p.NodeType == XmlNodeType.Comment;
                        });
                    xeAppUpdateInfo = xDocUpdateInfo.Root;
                    updateInfo = new AppUpdateInfo();
                    XElement xeItem;
                    xeItem = xeAppUpdateInfo.Element("AppId");
                    updateInfo.AppId = xeItem == null ? string.Empty : xeItem.Value;
                    xeItem = xeAppUpdateInfo.Element("AppVersion");
                    updateInfo.AppVersion = new Version(xeItem == null ? "0.0.0.0" : xeItem.Value);
                    // Без элемента - копирование, как всегда устанавливает данная версия апдейтера
                    xeItem = xeAppUpdateInfo.Element("InstallationType");
                    // Expects the numeric enum value that ToXDocument writes, for example "1" for
                    // Patch; a name such as "Patch" makes int.Parse throw.
                    updateInfo.InstallationType = xeItem == null ? (int)InstallationTypeEnum.Copy : int.Parse(xeItem.Value);
                    xeItem = xeAppUpdateInfo.Element("StartupFile");
                    updateInfo.StartupFile = xeItem == null ? string.Empty : xeItem.Value;
                    xeItem = xeAppUpdateInfo.Element("StartupFileParams");
                    // Parameters are stored joined by '#', so "a#b" gives {"a", "b"}; without the
                    // element the array stays null and ToXDocument then leaves the element out.
                    updateInfo.StartupFileParams = xeItem?.Value.Split('#');
                    xeItem = xeAppUpdateInfo.Element("DateCreated");
                    // The text must match yyyy-MM-dd exactly, so a month or day without its
                    // leading zero throws.
                    updateInfo.DateCreated = DateTime.ParseExact(xeItem == null ? "2000-01-01" : xeItem.Value, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    xeItem = xeAppUpdateInfo.Element("Description");
                    updateInfo.Description = xeItem == null ? string.Empty : xeItem.Value;
                    xeItem = xeAppUpdateInfo.Element("Tag");
                    updateInfo.Tag = xeItem == null ? string.Empty : xeItem.Value;
                    xeItem = xeAppUpdateInfo.Element("Size");
                    updateInfo.Size = xeItem == null ? 0 : long.Parse(xeItem.Value);
                    xeItem = xeAppUpdateInfo.Element("AdminRequired");
                    // A missing element reads as false, although a new instance otherwise starts
                    // with AdminRequired true.
                    updateInfo.AdminRequired = xeItem != null && bool.Parse(xeItem.Value);
                    xeItem = xeAppUpdateInfo.Element("Files");
                    // Without a Files element the list stays null, which IsEmpty reads as no
                    // update; an empty Files element gives an empty list, which IsInfo reads as
                    // description only.
                    updateInfo.Files = xeItem?.Elements("File").Select(p => p.Value).ToList();
                }
            }
            catch
            {
            }
            return updateInfo;
        }

        public string AppId
        {
            get
            {
                return _appId;
            }
            set
            {
                _appId = value;
                // This setter and the other setters of hashed values clear Singed, so any change
                // after signing marks the instance as no longer matching its hash; only
                // ToXDocument with sign set makes it true again.
                _singed = false;
            }
        }

        public Version AppVersion
        {
            get
            {
                return _appVersion;
            }
            set
            {
                _appVersion = value;
                _singed = false;
            }
        }

        public int InstallationType
        {
            get
            {
                return _installationType;
            }
            set
            {
                _installationType = value;
                _singed = false;
            }
        }

        public string StartupFile
        {
            get
            {
                return _startupFile;
            }
            set
            {
                // Leaves Singed unchanged; StartupFile is not among the values that GetHash
                // covers, and neither are StartupFileParams and Size.
                _startupFile = value;
            }
        }

        public string[] StartupFileParams
        {
            get
            {
                return _startupFileParams;
            }
            set
            {
                _startupFileParams = value;
            }
        }

        public bool AdminRequired
        {
            get
            {
                return _adminRequired;
            }
            set
            {
                _adminRequired = value;
                _singed = false;
            }
        }

        public DateTime DateCreated
        {
            get
            {
                return _dateCreated;
            }
            set
            {
                _dateCreated = value;
                _singed = false;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                _singed = false;
            }
        }

        public string Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
                _singed = false;
            }
        }

        public long Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }

        /// <summary>
        /// Read-only: true only after ToXDocument(true) and until a hashed value changes; a new or
        /// loaded instance reports false.
        /// </summary>
        public bool Singed
        {
            get
            {
                return _singed;
            }
        }

        public List<string> Files
        {
            get
            {
                return _files;
            }
            set
            {
                _files = value;
                _singed = false;
            }
        }

        /// <summary>
        /// Builds the elements in a fixed order. XElement skips null content, so StartupFileParams
        /// is left out when null. _appVersion must not be null, or its ToString throws, and _files
        /// must not be null, or Select throws.
        /// </summary>
        public XDocument ToXDocument(bool sign)
        {
            XDocument xDocUpdateInfo;
            XElement xeAppUpdateInfo;
            xeAppUpdateInfo = new XElement("AppUpdateInfo",
                new XElement("AppId", _appId),
                new XElement("AppVersion", _appVersion.ToString()),
                new XElement("InstallationType", ((int)_installationType).ToString()),
                new XElement("StartupFile", _startupFile),
                _startupFileParams == null ? null : new XElement("StartupFileParams", string.Join("#", _startupFileParams)),
                new XElement("AdminRequired", _adminRequired.ToString()),
                new XElement("DateCreated", _dateCreated.ToString("yyyy-MM-dd"), System.Globalization.CultureInfo.InvariantCulture),
                new XElement("Description", _description),
                new XElement("Tag", _tag),
                new XElement("Size", _size),
                new XElement("Files", _files.Select(
                    (p) =>
                    {
                        return new XElement("File", p);
                    })));
            if (sign)
            {
                // The hash comment goes before the root element, where GetUpdateInfo looks for the
                // first comment node.
                xDocUpdateInfo = new XDocument(new XComment(GetHash()),
                    xeAppUpdateInfo);
                _singed = true;
            }
            else
            {
                xDocUpdateInfo = new XDocument(xeAppUpdateInfo);
            }
            return xDocUpdateInfo;
        }

        /// <summary>
        /// True for both a null list and an empty one, so it covers IsEmpty and IsInfo together;
        /// ToString uses it to report whether files were downloaded.
        /// </summary>
        public bool IsInfoOnly()
        {
            return _files == null || _files.Count == 0;
        }

        /// <summary>
        /// No update: the answer carried no file list at all.
        /// </summary>
        public bool IsEmpty()
        {
            return _files == null;
        }

        /// <summary>
        /// Only the description of an update, its files not downloaded.
        /// </summary>
        public bool IsInfo()
        {
            return IsEmpty() == false && _files.Count == 0;
        }

        public void SaveXDocument(bool sign, string path)
        {
            // Overwrites any existing file at path; with sign true this also sets Singed.
            ToXDocument(sign).Save(path);
        }

        /// <summary>
        /// Concatenates the hashed values with no separator, computes SHA-1 over the UTF-8 bytes
        /// and returns them as 20 hex pairs joined by hyphens, 59 characters in all.
        /// </summary>
        public string GetHash()
        {
            StringBuilder sb;
            sb = new StringBuilder();
            sb.Append(_appId);
            sb.Append(_appVersion.ToString());
            sb.Append((int)_installationType);
            sb.Append(this.AdminRequired);
            // Only the date is formatted, so the time of day in DateCreated does not change the
            // hash.
            sb.Append(_dateCreated.ToString("yyyy-MM-dd"));
            sb.Append(_description);
            sb.Append(_tag);
            // _size не вкл., т.к. размер обновлений будет рассчитываться на клиенте
            if (_files != null && _files.Count > 0)
            {
                _files.ForEach(
                    (p) =>
                    {
                        sb.Append(p);
                    });
            }
            string strHash = null;
            using (SHA1Managed sha1 = new SHA1Managed())
            {
                strHash = BitConverter.ToString(sha1.ComputeHash(
                    Encoding.UTF8.GetBytes(sb.ToString())));
            }
            return strHash;
        }

        /// <summary>
        /// Builds tab-aligned lines of version, description, downloaded ("Да" when the file list
        /// has entries, "Нет" otherwise), creation date as dd.MM.yy and installation type, then the
        /// administrator warning only when AdminRequired is true.
        /// </summary>
        public override string ToString()
        {
            string sbFileCount = IsInfoOnly() ?
                "Нет" : "Да";
            string sbAdminRequired = _adminRequired ?
                "Для установки требуются права Администратора !" : string.Empty;
            return string.Format("Версия\t\t{0}\r\nОписание\t\t{1}\r\nЗагружено\t", _appVersion, _description) +
                string.Format("{0}\r\nСоздано\t\t{1:dd.MM.yy}\r\n", sbFileCount, _dateCreated) +
                "Тип установки\t" + this.ToStringInstallationType() + "\r\n" + sbAdminRequired;
        }

        public string ToStringInstallationType()
        {
            string installationType;
            // Casts the stored int, so Full is 0, Patch 1, Copy 2 and FullCopy 3; any other value
            // reaches the default.
            switch ((InstallationTypeEnum)this.InstallationType)
            {
                case InstallationTypeEnum.Full:
                    installationType = "Полная";
                    break;
                case InstallationTypeEnum.Patch:
                    installationType = "Частичная";
                    break;
                case InstallationTypeEnum.Copy:
                    installationType = "Копирование";
                    break;
                case InstallationTypeEnum.FullCopy:
                    installationType = "Полное копирование";
                    break;
                default:
                    installationType = "Неизвестно";
                    break;
            }
            return installationType;
        }

        #region Fields
        private string _appId;
        private Version _appVersion;
        private int _installationType;
        private string _startupFile;
        private string[] _startupFileParams;
        /// <summary>
        /// A new instance starts with AdminRequired true; GetUpdateInfo sets it to false when the
        /// element is missing.
        /// </summary>
        private bool _adminRequired = true;
        private DateTime _dateCreated;
        private string _description;
        private string _tag;
        private long _size;
        /// <summary>
        /// Set only by ToXDocument with sign true, and cleared by the setters of hashed values.
        /// </summary>
        private bool _singed;
        private List<string> _files;

        #endregion Fields
    }
}
