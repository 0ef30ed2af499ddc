/*
 * Runs CerImporter.exe as a separate process against PFX files built on the fly with the openssl
 * command-line tool. It checks both the importer's exit codes and what ends up in the current
 * user's certificate stores. MakePfx creates a self-signed certificate, with or without the key
 * extension, and packs it with a password. Run starts the importer directly or through mono, and
 * returns its exit code as a signed byte. The import test removes the certificate from the My and
 * Root stores in a finally block, so no imported certificate is left behind after the test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Xunit;

namespace SelmeRio.Tests.CerImporter
{
    public class CerImporterTests
    {
        const string Oid = "2.7.186.13";
        const string TestKey = "CERTEST";

        // A self-signed PFX made by openssl; with a key, it carries the OID as a UTF8String, as the importer reads it.
        static string MakePfx(string key, string pwd)
        {
            var dir = Path.Combine(Path.GetTempPath(), "cer_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // With a null key no -addext is passed, so the certificate has no such extension; the
            // refusal test expects that case to end in -4.
            var ext = key == null ? "" : " -addext " + Oid + "=ASN1:UTF8String:" + key;
            Openssl(dir, "req -x509 -newkey rsa:2048 -nodes -keyout k.pem -out c.pem -days 2 -subj /CN=CerImporterTest" + ext);
            Openssl(dir, "pkcs12 -export -inkey k.pem -in c.pem -out c.pfx -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1 -passout pass:" + pwd);
            return Path.Combine(dir, "c.pfx");
        }

        static void Openssl(string dir, string args)
        {
            var psi = new ProcessStartInfo("openssl", args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardError = true };
            using (var p = Process.Start(psi))
            {
                // Standard error is read to its end before WaitForExit, so a full pipe cannot
                // stall openssl while the test waits for it.
                p.StandardError.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }

        // The importer takes Windows paths; MONO_IOMAP maps them here.
        static string WinPath(string path) => path.Replace('/', '\\');

        static int Run(params string[] args)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CerImporter.exe");
            // Mono splits the arguments as a shell does: quoted, the backslashes stay.
            var mono = Type.GetType("Mono.Runtime") != null;
            // Under mono every argument is wrapped in single quotes, e.g. -w=pw1 becomes '-w=pw1',
            // so mono's shell-like splitting keeps backslashes. Without mono the arguments are
            // joined by spaces, unquoted.
            var psi = new ProcessStartInfo(mono ? "mono" : exe, mono ? "'" + exe + "' '" + string.Join("' '", args) + "'" : string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                CreateNoWindow = true,
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var p = Process.Start(psi))
            {
                // Closing standard input right away means any read of input by the importer gets
                // end of stream instead of waiting.
                p.StandardInput.Close();
                // Output is drained before waiting so the child cannot block on a full pipe;
                // WaitForExit then allows up to 60 seconds.
                p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000));
                // The cast recovers negative codes: an exit code of 254 becomes -2 and 252 becomes
                // -4.
                return (sbyte)p.ExitCode; // the exit code is one byte here
            }
        }

        static X509Certificate2Collection FindInUserStore(string thumbprint, StoreName name = StoreName.My)
        {
            using (var store = new X509Store(name, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadOnly);
                return store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
            }
        }

        [Fact]
        public void ImportsAPfxWhoseOidHoldsTheKey()
        {
            var pfx = MakePfx(TestKey, "pw1");
            // The thumbprint is read from the PFX itself, so the stores can be searched and
            // emptied of it afterwards.
            var thumb = new X509Certificate2(pfx, "pw1").Thumbprint;
            try
            {
                // -a also puts the self-signed certificate in the user's Root (Trust) store.
                Assert.Equal(0, Run("-f=" + WinPath(pfx), "-w=pw1", "-n=My", "-k=" + TestKey, "-a", "-c", "-u"));
                Assert.Single(FindInUserStore(thumb));
                Assert.Single(FindInUserStore(thumb, StoreName.Root));
                // without -n the personal store is the one
                Assert.Equal(0, Run("-f=" + WinPath(pfx), "-w=pw1", "-k=" + TestKey, "-u"));
            }
            finally
            {
                // Both stores are opened read-write and every certificate with this thumbprint is
                // removed, even when an assertion above failed.
                foreach (var name in new[] { StoreName.My, StoreName.Root })
                    using (var store = new X509Store(name, StoreLocation.CurrentUser))
                    {
                        store.Open(OpenFlags.ReadWrite);
                        store.RemoveRange(store.Certificates.Find(X509FindType.FindByThumbprint, thumb, false));
                    }
            }
        }

        [Fact]
        public void RefusesBadArgumentsFilesAndCertificates()
        {
            var pfx = MakePfx(null, "pw2");
            var thumb = new X509Certificate2(pfx, "pw2").Thumbprint;
            // Expected codes: -2 for a file that does not exist, -1 for a missing -w password and
            // for the unknown -x switch, and -3 for an empty -n store name.
            Assert.Equal(-2, Run("-f=" + WinPath(pfx + ".missing"), "-w=pw2", "-n=My", "-u"));
            Assert.Equal(-1, Run("-f=" + WinPath(pfx), "-n=My", "-u"));
            Assert.Equal(-1, Run("-f=" + WinPath(pfx), "-w=pw2", "-n=My", "-x"));
            Assert.Equal(-3, Run("-f=" + WinPath(pfx), "-w=pw2", "-n=", "-u"));
            // Without the product's OID, or with a wrong password, nothing is imported.
            Assert.Equal(-4, Run("-f=" + WinPath(pfx), "-w=pw2", "-n=My", "-k=" + TestKey, "-u"));
            Assert.Equal(-4, Run("-f=" + WinPath(MakePfx(TestKey, "pw3")), "-w=wrong", "-n=My", "-k=" + TestKey, "-u"));
            // The extension-less certificate is looked up by thumbprint to confirm that none of
            // the refused runs stored it in My.
            Assert.Empty(FindInUserStore(thumb));
        }
    }
}
