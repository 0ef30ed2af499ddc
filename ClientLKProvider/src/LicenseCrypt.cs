/*
 * Encrypts and decrypts byte arrays with AES under a password. Each public method first turns the
 * password into a 16-byte key and a 16-byte IV through GetDeriveKey. It then runs the data through
 * a CryptoStream on a fresh Aes instance, synchronously or asynchronously. Nothing is kept between
 * calls, so a blob encrypted with one password string is decrypted by passing that same string.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Security.Cryptography;

namespace ClientLKProvider
{
    class LicenseCrypt
    {
        public byte[] EncryptData(string password, byte[] data)
        {
            var (key, iv) = GetDeriveKey(password);
            return Encrypt(data, key, iv);
        }

        public async Task<byte[]> EncryptDataAsync(string password, byte[] data)
        {
            var (key, iv) = GetDeriveKey(password);
            return await EncryptAsync(data, key, iv).ConfigureAwait(false);
        }

        public byte[] DecryptData(string password, byte[] data)
        {
            var (key, iv) = GetDeriveKey(password);
            var arr = Decrypt(data, key, iv);
            return arr;
        }

        public async Task<byte[]> DecryptDataAsync(string password, byte[] data)
        {
            var (key, iv) = GetDeriveKey(password);
            var res = await DecryptAsync(data, key, iv).ConfigureAwait(false);
            return res;
        }

        /// <summary>
        /// SHA-256 of the password's UTF-16LE bytes gives 32 bytes: the first 16 become the AES-128
        /// key and the last 16 the IV. The same password thus always yields the same key and IV,
        /// which is what lets Decrypt undo Encrypt, and a null password throws from GetBytes.
        /// </summary>
        private (byte[], byte[]) GetDeriveKey(string password)
        {
            var Key = new byte[16];
            var IV = new byte[16];

            using (var mh = new SHA256Managed())
            {
                var hash = mh.ComputeHash(Encoding.Unicode.GetBytes(password));
                Buffer.BlockCopy(hash, 0, Key, 0, 16);
                Buffer.BlockCopy(hash, 16, IV, 0, 16);
                mh.Clear();
            }

            return (Key, IV);
        }

        /// <summary>
        /// Aes.Create defaults to CBC with PKCS7 padding, so output is rounded up to the next
        /// 16-byte block: 88 bytes encrypt to 96, and 96 bytes to 112. FlushFinalBlock must run
        /// before ms.ToArray, or the padded last block is missing from the result.
        /// </summary>
        private byte[] Encrypt(byte[] data, byte[] key, byte[] iv)
        {
            byte[] encrArr;

            using (var aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = iv;

                using (var ms = new MemoryStream())
                {
                    using (var cryptoStream = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(data, 0, data.Length);
                        cryptoStream.FlushFinalBlock();
                        encrArr = ms.ToArray();
                        cryptoStream.Close();
                    }
                }

                // Clear releases the key material held by the Aes object.
                aes.Clear();
            }

            return encrArr;
        }

        private async Task<byte[]> EncryptAsync(byte[] data, byte[] key, byte[] iv)
        {
            byte[] encrArr;

            using (var aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = iv;

                using (var ms = new MemoryStream())
                {
                    using (var cryptoStream = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        await cryptoStream.WriteAsync(data, 0, data.Length).ConfigureAwait(false);
                        cryptoStream.FlushFinalBlock();
                        encrArr = ms.ToArray();
                        cryptoStream.Close();
                    }
                }

                aes.Clear();
            }

            return encrArr;
        }

        /// <summary>
        /// Mirrors Encrypt in write mode: FlushFinalBlock checks and strips the padding. With a
        /// wrong key that check often throws CryptographicException instead of returning bytes, and
        /// the LKProvider callers catch it as -1.
        /// </summary>
        private byte[] Decrypt(byte[] data, byte[] key, byte[] iv)
        {
            var decrypted = new byte[data.Length];

            using (var aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = iv;
                var decr = aes.CreateDecryptor(aes.Key, aes.IV);

                using (var ms = new MemoryStream())
                {
                    using (var cryptoStream = new CryptoStream(ms, decr, CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(data, 0, data.Length);
                        cryptoStream.FlushFinalBlock();
                        decrypted = ms.ToArray();
                        cryptoStream.Close();
                    }
                }

                aes.Clear();
            }

            return decrypted;
        }

        /// <summary>
        /// Reads plaintext through a read-mode CryptoStream into a buffer sized to the ciphertext,
        /// which is enough because the plaintext is never longer. The loop runs until ReadAsync
        /// returns 0, then the buffer is trimmed; 96 ciphertext bytes holding 88 plaintext bytes
        /// leave total at 88.
        /// </summary>
        private async Task<byte[]> DecryptAsync(byte[] data, byte[] key, byte[] iv)
        {
            byte[] decrypted = new byte[data.Length];

            using (var aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = iv;

                var decr = aes.CreateDecryptor(aes.Key, aes.IV);

                using (MemoryStream mStream = new MemoryStream(data))
                {
                    using (var cryptoStream = new CryptoStream(mStream, decr, CryptoStreamMode.Read))
                    {
                        int total = 0;
                        int k;
                        while ((k = await cryptoStream.ReadAsync(decrypted, total, data.Length - total).ConfigureAwait(false)) > 0)
                        {
                            total += k;
                        }
                        Array.Resize(ref decrypted, total);
                        cryptoStream.Clear();
                        cryptoStream.Close();
                    }
                }

                aes.Clear();
            }

            return decrypted;
        }

    }
}
