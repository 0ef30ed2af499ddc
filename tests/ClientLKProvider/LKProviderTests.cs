/*
 * Tests LKProvider's licence-key calls: GetLicenseKey reads a key file with a password,
 * LicenseKeyInstall takes a source file, its password and a new password, and LicenseKeyRemove
 * deletes the installed key. Key files are written to the temp folder with the provider's own
 * EncryptData. The install and remove tests use a fresh random product name, so the folder
 * ApplicationData/LordaLia/product starts empty, and they delete that folder at the end. Each test
 * expects a result code: 0 for success, -2 for empty arguments, -3 for a missing file and -4 for a
 * file that holds no key.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ClientLKProvider;
using Xunit;

namespace SelmeRio.Tests.ClientLKProvider
{
    // In the App collection: its fixture moves XDG_CONFIG_HOME, and with it ApplicationData, when it starts.
    [Collection("App")]
    public class LKProviderTests
    {
        static string TempFile(byte[] data)
        {
            // A new Guid in each name keeps test files from clashing, even when runs overlap.
            var path = Path.Combine(Path.GetTempPath(), "lk_" + Guid.NewGuid().ToString("N") + ".key");
            File.WriteAllBytes(path, data);
            return path;
        }

        // Decrypts with the right password, but holds no licence key.
        static string NotAKeyFile(string pwd)
        {
            var provider = (LKProvider)LKProvider.GetProvider("SELMERIOTEST");
            // Unlike the key built in FirstLicenseKeyInstallMakesTheFolderAndSucceeds, these 120
            // bytes carry no LicenseKey.Signature prefix.
            return TempFile(provider.EncryptData(pwd, Encoding.UTF8.GetBytes(new string('A', 120))));
        }

        [Fact]
        public void GetLicenseKeyWithoutAndWithAWrongFile()
        {
            var provider = LKProvider.GetProvider("SELMERIOTEST");
            // A path named by a new Guid never exists, so this is the missing-file case.
            var missing = provider.GetLicenseKey("pwd", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".key"));
            Assert.Equal(-3, missing.result);
            Assert.Null(missing.license);

            var wrong = provider.GetLicenseKey("pwd", NotAKeyFile("pwd"));
            Assert.Equal(-4, wrong.result);
            Assert.Null(wrong.license);
        }

        [Fact]
        public void LicenseKeyInstallRefusesEmptyArgumentsAndAWrongFile()
        {
            var provider = LKProvider.GetProvider("SELMERIOTEST");
            Assert.Equal(-2, provider.LicenseKeyInstall("", "pwd", "pwd").result);
            // A password of a single space counts as empty, just as "" does for the path.
            Assert.Equal(-2, provider.LicenseKeyInstall("x.key", " ", "pwd").result);
            Assert.Equal(-3, provider.LicenseKeyInstall(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".key"), "pwd", "pwd").result);
            // The source password matches the one used to encrypt, so the failure comes from the
            // contents and not from the password.
            Assert.Equal(-4, provider.LicenseKeyInstall(NotAKeyFile("src"), "src", "target").result);
        }

        [Fact]
        public void FirstLicenseKeyInstallMakesTheFolderAndSucceeds()
        {
            // A made-up key for a made-up product, in the layout LicenseKey.TryParse reads.
            var product = "T" + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpperInvariant();
            var provider = (LKProvider)LKProvider.GetProvider(product);
            provider.AllUsers = false;
            // Layout: "1.0", the 11-character product padded to 15 (4 spaces), the 36-character
            // Guid with hyphens, a start date and an end date as dd.MM.yyyy, then the subject.
            var text = "1.0" + product.PadRight(15) + Guid.NewGuid().ToString() + "01.01.2020" + "31.12.2099" + "Test subject";
            var source = TempFile(provider.EncryptData("src", LicenseKey.Signature.Concat(Encoding.UTF8.GetBytes(text)).ToArray()));
            var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LordaLia", product);
            try
            {
                Assert.Equal(0, provider.LicenseKeyInstall(source, "src", "target").result);
                // Reading back with only "target" succeeds, so the install stored the key under
                // the new password at its default place.
                Assert.Equal(0, provider.GetLicenseKey("target").result);
            }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void LicenseKeyRemoveDeletesTheFileAtTheKeyPath()
        {
            var product = "T" + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpperInvariant();
            var provider = LKProvider.GetProvider(product);
            provider.AllUsers = false;
            // The key is expected at ApplicationData/LordaLia/product/product.key once AllUsers is
            // false.
            var keyPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LordaLia", product, product + ".key");
            Directory.CreateDirectory(Path.GetDirectoryName(keyPath));
            // Three junk bytes are enough, because removal succeeds without the file holding a
            // valid key.
            File.WriteAllBytes(keyPath, new byte[] { 1, 2, 3 });
            try
            {
                Assert.Equal(0, provider.LicenseKeyRemove().result);
                Assert.False(File.Exists(keyPath));
                // Once removed, reading reports -3, as for a file that was never there.
                Assert.Equal(-3, provider.GetLicenseKey("pwd").result);
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(keyPath), true);
            }
        }
    }
}
