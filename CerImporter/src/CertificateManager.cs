/*
 * Loads a password-protected PFX into a Windows certificate store, optionally gated on a product
 * key held in a certificate extension. Both ImportPfx overloads lead into ImportPfxImpl, which
 * checks administrator rights for machine stores and matches the key with CheckCerOidExtensions.
 * It then optionally removes earlier certificates carrying the same key, adds the new one, grants
 * read access to its private key when run as administrator, and can add a self-signed root. A
 * failure inside the import prints to a console from ShowConsole, waits for a key press and
 * rethrows.
 */
using System;
using Microsoft.Win32.SafeHandles;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

static class CertificateManager
{
    /// <summary>
    /// The extension OID passed down by the seven-argument ImportPfx; certificates are matched and
    /// removed by this extension.
    /// </summary>
    const string _OID = "2.7.186.13";

    private static readonly int CERT_SYSTEM_STORE_LOCATION_SHIFT = 16;
    private static readonly uint CERT_SYSTEM_STORE_CURRENT_USER_ID = 1;
    private static readonly uint CERT_SYSTEM_STORE_LOCAL_MACHINE_ID = 2;
    private static readonly uint CERT_STORE_DELETE_FLAG = 0x00000010;
    /// <summary>
    /// The location ID goes in the high word of the flags: current user is 1 &lt;&lt; 16 = 0x10000,
    /// local machine 2 &lt;&lt; 16 = 0x20000.
    /// </summary>
    private static readonly uint CERT_SYSTEM_STORE_CURRENT_USER = CERT_SYSTEM_STORE_CURRENT_USER_ID << CERT_SYSTEM_STORE_LOCATION_SHIFT;
    private static readonly uint CERT_SYSTEM_STORE_LOCAL_MACHINE = CERT_SYSTEM_STORE_LOCAL_MACHINE_ID << CERT_SYSTEM_STORE_LOCATION_SHIFT;

    /// <summary>
    /// Layout read by CheckCerOidExtensions for a SEQUENCE wrapping a UTF8String: outer tag at byte
    /// 0, string tag at byte 2, string length at byte 3, text from byte 4.
    /// </summary>
    private const int _SequenceTag = 0x30;
    private const int _SequenceHeaderSize = 4;

    /// <summary>
    /// Layout for a bare UTF8String: tag at byte 0, length at byte 1, text from byte 2.
    /// </summary>
    private const int _UTF8StringTag = 0x0C;
    private const int _StringHeaderSize = 2;


    [DllImport("crypt32.dll", CharSet = CharSet.Unicode)]
    static extern bool CertUnregisterSystemStore([MarshalAs(UnmanagedType.LPWStr)] string systemStore, uint flags);

    [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
    public static extern IntPtr GetStdHandle(int nStdHandle);

    [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
    public static extern int AllocConsole();

    private const int STD_OUTPUT_HANDLE = -11;
    private const int MY_CODE_PAGE = 1251;


    /// <summary>
    ///  Delete a store.
    /// </summary>
    /// <param name="storeName">Store Name.</param>
    /// <param name="location">Location of the store: LocalMachine or CurrentUser.</param>
    /// <returns>True if store was deleted, false otherwise.</returns>
    public static bool StoreDelete(string storeName, System.Security.Cryptography.X509Certificates.StoreLocation location)
    {
        // Only the two system locations map to a flag, so with the delete flag the current-user
        // call passes 0x10010. Any other StoreLocation returns false without calling crypt32.
        if (location == StoreLocation.CurrentUser)
        {
            return CertUnregisterSystemStore(storeName, CERT_STORE_DELETE_FLAG | CERT_SYSTEM_STORE_CURRENT_USER);
        }
        else if (location == StoreLocation.LocalMachine)
        {
            return CertUnregisterSystemStore(storeName, CERT_STORE_DELETE_FLAG | CERT_SYSTEM_STORE_LOCAL_MACHINE);
        }

        return false;
    }

    /// <summary>
    ///     Import a pfx file to a store.
    /// </summary>
    /// <param name="fileName">The PFX filename.</param>
    /// <param name="password">The password of the PFX file.</param>
    /// <param name="storeLocation">The store location to import to.</param>
    /// <param name="storeName">The store name to import to.</param>
    /// <param name="isAddAuthority">True if you add the first authority in the cert chain to your root authority</param>
    public static void ImportPfx(string fileName, string password, StoreLocation storeLocation, string storeName, bool isAddAuthority)
    {
        ImportPfxImpl(fileName, password, storeLocation, storeName, isAddAuthority, false, null, null);
    }

    public static void ImportPfx(string fileName, string password, StoreLocation storeLocation, string storeName, bool isAddAuthority, bool isClear, string productKey)
    {
        // Checked before anything else, so a blank key throws without opening a store or showing
        // the console.
        if (string.IsNullOrWhiteSpace(productKey))
        {
            throw new ArgumentException("Parameter not set!", nameof(productKey));
        }

        ImportPfxImpl(fileName, password, storeLocation, storeName, isAddAuthority, isClear, _OID, productKey);
    }

    private static void ImportPfxImpl(string fileName, string password, StoreLocation storeLocation, string storeName, bool isAddAuthority, bool isClear, string OID, string productKey)
    {
        X509Store store = null;
        X509Store authorityStore = null;

        try {
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());

            // Writing to a LocalMachine store requires the Administrator role; the check runs
            // before the PFX is loaded.
            if (storeLocation == StoreLocation.LocalMachine && !principal.IsInRole(WindowsBuiltInRole.Administrator)) {
                throw new ApplicationException("This application must be run as administrator.");
            }

            // True only on the five-argument path, where OID and key are both null; then the
            // product key check is skipped.
            bool isClearOrKey = string.IsNullOrWhiteSpace(OID) && string.IsNullOrWhiteSpace(productKey);

            // PersistKeySet keeps the private key after the certificate object is released, and
            // the key set (user or machine) follows the target location.
            X509KeyStorageFlags flags = X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet;
            flags |= storeLocation == StoreLocation.CurrentUser ? X509KeyStorageFlags.UserKeySet : X509KeyStorageFlags.MachineKeySet;

            X509Certificate2 certificate = new X509Certificate2(fileName, password, flags);

            if (isClearOrKey || CheckCerOidExtensions(certificate, OID, productKey, out string errorStr)) {
                store = new X509Store(storeName, storeLocation);
                store.Open(OpenFlags.ReadWrite);

                if (isClear) {
                    X509Certificate2Collection collectionRemove = new X509Certificate2Collection();

                    // FindByExtension narrows to certificates carrying the OID, then only those
                    // whose value matches this product key are removed. This runs before Add, so a
                    // copy of the new certificate already in the store is removed and then added
                    // back.
                    X509Certificate2Enumerator enumRemove = store.Certificates.Find(X509FindType.FindByExtension, OID, false).GetEnumerator();
                    while (enumRemove.MoveNext()) {
                        X509Certificate2 tempCert = enumRemove.Current;
                        if (CheckCerOidExtensions(tempCert, OID, productKey, out errorStr)) {
                            collectionRemove.Add(tempCert);
                        }
                    }

                    store.RemoveRange(collectionRemove);
                }

                store.Add(certificate);

                if (principal.IsInRole(WindowsBuiltInRole.Administrator)) {
                    SetKeyPermissionEveryone(certificate);
                }

                if (isAddAuthority) {
                    X509Certificate2Collection importCertColl = new X509Certificate2Collection();
                    // The PFX is read again as a collection to reach the chain certificates, which
                    // the single X509Certificate2 above does not expose.
                    importCertColl.Import(fileName, password, flags);

                    authorityStore = new X509Store(StoreName.Root, storeLocation);
                    authorityStore.Open(OpenFlags.ReadWrite | OpenFlags.MaxAllowed);

                    X509Certificate2Enumerator enumAuth = importCertColl.GetEnumerator();
                    while (enumAuth.MoveNext()) {
                        X509Certificate2 tempCert = enumAuth.Current;
                        // A self-signed certificate has Issuer equal to Subject; the first one not
                        // already in Root by thumbprint is added and the loop stops, so at most
                        // one root is added per import.
                        if (tempCert.Issuer == tempCert.Subject && authorityStore.Certificates.Find(X509FindType.FindByThumbprint, tempCert.Thumbprint, false).Count == 0) {
                            authorityStore.Add(tempCert);
                            break;
                        }
                    }
                }
            } else {
                throw new ArgumentException(errorStr);
            }
        } catch (Exception e) {
            // ReadKey blocks until the user presses a key; then throw rethrows the original
            // exception, which Main turns into exit code -4.
            ShowConsole();

            Console.WriteLine("ERROR...");
            Console.WriteLine(e.Message);
            Console.WriteLine("Press any key for exit...");
            Console.ReadKey();
            throw;
        } finally {
            store?.Close();
            authorityStore?.Close();
        }
    }

    /// <summary>
    /// Finds the first extension whose OID equals OID and compares its value with appKey, ignoring
    /// case. errMsg starts as the missing-OID message and is cleared on a match, so the result is
    /// true only when such an extension exists and its value equals the key.
    /// </summary>
    private static bool CheckCerOidExtensions(X509Certificate2 cert, string OID, string appKey, out string errMsg)
    {
        errMsg = "Certificate missing OID!\r\n";

        X509ExtensionEnumerator enumerator = cert.Extensions.GetEnumerator();

        while (enumerator.MoveNext()) {
            X509Extension ext = enumerator.Current;

            if (ext.Oid.Value == OID) {
                errMsg = string.Empty;

                if (ext.RawData == null) {
                    errMsg = "Certificate missing OID RawData!\r\n";
                    break;
                }

                // Example: RawData 30 05 0C 03 'a' 'b' 'c' has 0x30 at byte 0 and 0x0C at byte 2,
                // so three bytes from offset 4 give "abc", which matches key "ABC".
                if (ext.RawData.Length > _SequenceHeaderSize && ext.RawData[0] == _SequenceTag && ext.RawData[2] == _UTF8StringTag) {
                    if (Encoding.UTF8.GetString(ext.RawData, _SequenceHeaderSize, ext.RawData[3]).ToUpperInvariant() != appKey.ToUpperInvariant()) {
                        errMsg = "SequenceTag. Wrong certificate product key!\r\n";
                    }

                    break;
                }

                // Example: 0C 03 'a' 'b' 'c' reads the length 3 from byte 1 and the text from byte
                // 2.
                if (ext.RawData.Length > _StringHeaderSize && ext.RawData[0] == _UTF8StringTag) {
                    if (Encoding.UTF8.GetString(ext.RawData, _StringHeaderSize, ext.RawData[1]).ToUpperInvariant() != appKey.ToUpperInvariant()) {
                        errMsg = "UTF8StringTag. Wrong certificate product key!\r\n";
                    }

                    break;
                }

                // Neither tag layout matched, so the whole raw value is compared as text.
                if (Encoding.UTF8.GetString(ext.RawData, 0, ext.RawData.Length).ToUpperInvariant() != appKey.ToUpperInvariant()) {
                    errMsg = "TextTag. Wrong certificate product key!\r\n";
                }

                break;
            }
        }

        return string.IsNullOrWhiteSpace(errMsg);
    }

    private static void SetKeyPermissionEveryone(X509Certificate2 certificate)
    {
        // Key container ACLs exist only on Windows.
        if (Environment.OSVersion.Platform != PlatformID.Win32NT) {
            return;
        }

        // Only keys held by a CryptoAPI RSA provider are handled; for any other key type nothing
        // changes.
        RSACryptoServiceProvider privateKey = certificate.PrivateKey as RSACryptoServiceProvider;

        if (privateKey != null) {
            CspKeyContainerInfo keyInfo = privateKey.CspKeyContainerInfo;

            // Reopens the same key container in the machine key store, carrying its current
            // security descriptor so a rule can be added to it.
            CspParameters csp = new CspParameters(keyInfo.ProviderType, keyInfo.ProviderName, keyInfo.KeyContainerName) {
                Flags = CspProviderFlags.UseMachineKeyStore,
                CryptoKeySecurity = keyInfo.CryptoKeySecurity
            };


            var domainSid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

            csp.CryptoKeySecurity.AddAccessRule(new CryptoKeyAccessRule(domainSid, CryptoKeyRights.GenericRead, AccessControlType.Allow));

            // Constructing the provider with CryptoKeySecurity set writes the modified descriptor
            // to the container; the instance itself is disposed at once.
            using (new RSACryptoServiceProvider(csp)) {
            }
        }
    }


    private static void ShowConsole()
    {
        AllocConsole();
        // Console output is sent to the handle of the console just allocated, written in code page
        // MY_CODE_PAGE and flushed on every write, so text appears before ReadKey blocks.
        FileStream fileStream = new FileStream(new SafeFileHandle(GetStdHandle(STD_OUTPUT_HANDLE), true), FileAccess.Write);
        Encoding encoding = Encoding.GetEncoding(MY_CODE_PAGE);
        StreamWriter standardOutput = new StreamWriter(fileStream, encoding) {
            AutoFlush = true
        };

        Console.SetOut(standardOutput);
        Console.OutputEncoding = encoding;
    }
}
