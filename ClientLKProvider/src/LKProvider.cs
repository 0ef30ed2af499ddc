/*
 * Installs, removes and reads an encrypted license file for one product key. LicenseKeyInstall
 * decrypts a source file with one password and checks it with LicenseKey.TryParse against the
 * product key. It then encrypts the same plaintext again with a second password and writes it to
 * the path from GetPathFileNameLicense. GetLicenseKey reads that path, or a given one, back with
 * the second password and returns the parsed key. Each result is a tuple whose first item is 0 on
 * success and negative on failure, and exceptions become -1 plus their message.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Security.AccessControl;
using System.Security.Principal;

namespace ClientLKProvider
{
    public interface ILKProvider
    {
        bool AllUsers { get; set; }

        (int result, string err) LicenseKeyInstall(string sourcePathFileName, string sourcePwd, string targetPwd);
        (int result, string err) LicenseKeyRemove();
        (int result, string err, LicenseKey license) GetLicenseKey(string pwd, string pathFileName = null);
    }

    public class LKProvider: ILKProvider
    {
        /// <summary>
        /// This is the only way to get an instance, since the constructor is private, and it
        /// rejects whitespace-only keys as well as null and empty ones. The key becomes part of the
        /// storage path and is compared exactly, case included, with the key inside each license.
        /// </summary>
        static public ILKProvider GetProvider(string productKey)
        {
            if(string.IsNullOrWhiteSpace(productKey))
            {
                throw new ArgumentException($"Argument {nameof(productKey)} is null or empty.");
            }

            return new LKProvider(productKey);
        }

        private readonly string _productKey = null;
        /// <summary>
        /// One LicenseCrypt serves every call; each call derives its own key from the password
        /// passed in.
        /// </summary>
        private readonly LicenseCrypt _crypter = new LicenseCrypt();

        /// <summary>
        /// Defaults to machine-wide storage (CommonApplicationData); false switches to the per-user
        /// ApplicationData folder. The value is read on every path lookup, so changing it between
        /// install and read points at a different file.
        /// </summary>
        public bool AllUsers { get; set; } = true;

        private LKProvider(string productKey)
        {
            _productKey = productKey;
        }

        /// <summary>
        /// Exposes the same encryption that LicenseKeyInstall applies, so bytes encrypted here with
        /// a password can be read by GetLicenseKey with that password if they parse as a license.
        /// </summary>
        public byte[] EncryptData(string password, byte[] data)
        {
            var bytes = _crypter.EncryptData(password, data);
            return bytes;
        }

        public async Task<byte[]> EncryptDataAsync(string password, byte[] data)
        {
            var licData = await _crypter.EncryptDataAsync(password, data).ConfigureAwait(false);
            return licData;
        }

        /// <summary>
        /// Codes: -2 for a blank argument, -3 for a missing source, -4 for content that is not a
        /// license for this product, -5 when encryption returns null, -1 for any exception, 0 once
        /// written. A wrong source password often makes decryption throw on bad padding, which
        /// surfaces as -1 with the exception message rather than -4.
        /// </summary>
        public (int result, string err) LicenseKeyInstall(string sourcePathFileName, string sourcePwd, string targetPwd)
        {
            if(string.IsNullOrWhiteSpace(sourcePathFileName) || string.IsNullOrWhiteSpace(sourcePwd) ||
               string.IsNullOrWhiteSpace(targetPwd))
            {
                return (-2, $"One or more arguments are wrong.");
            }

            try
            {
                if (!File.Exists(sourcePathFileName))
                {
                    return (-3, $"The source file does not exist.");
                }

                byte[] data2 = File.ReadAllBytes(sourcePathFileName);
                byte[] lic = _crypter.DecryptData(sourcePwd, data2);

                if (lic == null || !LicenseKey.TryParse(_productKey, lic, out LicenseKey val))
                {
                    return (-4, $"The source file is wrong.");
                }

                // The validated plaintext itself is encrypted again, so the installed file holds
                // exactly those bytes under the target password.
                byte[] data = _crypter.EncryptData(targetPwd, lic);
                if (data == null)
                {
                    return (-5, $"Inner error.");
                }

                // The directory is created and opened to Everyone only when it does not exist yet,
                // so an existing directory keeps its permissions. WriteAllBytes then overwrites
                // any existing key file.
                string path = Path.GetDirectoryName(GetPathFileNameLicense());
                if(!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                    SetDirAccessToEveryoneAsNeeded(path);
                }

                File.WriteAllBytes(GetPathFileNameLicense(), data);

                return (0, null);
            }
            catch (Exception ex)
            {
                return (-1, ex.Message);
            }
        }

        /// <summary>
        /// Deleting a file that is not there still counts as success (0); only exceptions such as
        /// I/O or permission errors give -1.
        /// </summary>
        public (int result, string err) LicenseKeyRemove()
        {
            string pathFileName = GetPathFileNameLicense();

            try
            {
                if (File.Exists(pathFileName))
                {
                    File.Delete(pathFileName);
                }

                return (0, null);
            }
            catch (Exception ex)
            {
                return (-1, ex.Message);
            }
        }

        /// <summary>
        /// Passing pathFileName reads that file instead of the installed one. A null pwd throws
        /// inside key derivation and ends in -1, and a wrong one ends in -1 or -4, never in a
        /// partly filled license.
        /// </summary>
        public (int result, string err, LicenseKey license) GetLicenseKey(string pwd, string pathFileName = null)
        {
            try
            {
                string filePath = pathFileName ?? GetPathFileNameLicense();
                if(!File.Exists(filePath))
                {
                    return (-3, "The license key does not exist.", null);
                }

                var data = File.ReadAllBytes(filePath);
                var lic = _crypter.DecryptData(pwd, data);

                if(lic == null || !LicenseKey.TryParse(_productKey, lic, out LicenseKey license))
                {
                    return (-4, "The license key is wronge.", null);
                }

                return (0, null, license);
            }
            catch(Exception ex)
            {
                return (-1, ex.Message, null);
            }
        }

        /// <summary>
        /// Builds folder, a fixed folder name, productKey, then productKey + ".key"; for example
        /// productKey "ABC" with AllUsers true ends in ABC\ABC.key under CommonApplicationData.
        /// Being virtual, a subclass can redirect where the key is stored.
        /// </summary>
        protected virtual string GetPathFileNameLicense()
        {
            string val = Environment.GetFolderPath(this.AllUsers ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.ApplicationData);
            return Path.Combine(val, "LordaLia", this._productKey, this._productKey + ".key");
        }

        /// <summary>
        /// Grants Everyone full control, inherited by subfolders and files, so a key written here
        /// under one account can later be replaced or deleted under another.
        /// </summary>
        private void SetDirAccessToEveryoneAsNeeded(string dirPath)
        {
            // folder ACLs exist only on Windows
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;
            DirectoryInfo dirInfo = new DirectoryInfo(dirPath);
            DirectorySecurity security = dirInfo.GetAccessControl();

            // Everyone
            var sid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

            //получить список правил для доступа для Everyone
            AuthorizationRuleCollection acl = security.GetAccessRules(true, true, typeof(SecurityIdentifier));

            // проверить правило добавлено?
            bool found = acl.Cast<FileSystemAccessRule>().Any(rule =>
                rule.IdentityReference.Value == sid.Value &&
                rule.AccessControlType == AccessControlType.Allow &&
                rule.FileSystemRights.HasFlag(FileSystemRights.FullControl));

            // Rules are read including inherited ones, so a directory that already inherits an
            // Everyone full-control allow rule is left unchanged.
            if(!found)
            {
                security.AddAccessRule(new FileSystemAccessRule(
                        new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                        FileSystemRights.FullControl,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.None,
                        AccessControlType.Allow));

                dirInfo.SetAccessControl(security);
            }
        }

    }
}
