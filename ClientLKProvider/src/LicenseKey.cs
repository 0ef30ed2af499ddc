/*
 * Parses and holds the decrypted content of a license file: a fixed byte signature followed by
 * fixed-width UTF-8 text fields. Instances come only from TryParse, which also rejects keys made
 * for another product.
 */
using System;
using System.Text;

namespace ClientLKProvider
{
    public class LicenseKey
    {
        static public byte[] Signature = new byte[] { 0xAA, 0x42, 0xAA, 0x42 };
        public string Version { get; private set; } = "1.0";
        public string ProductKey { get; private set; }  = string.Empty;
        public string LicenseNumber { get; private set; } = string.Empty;
        public string Subject { get; private set; } = string.Empty;

        private LicenseKey() { }

        public DateTime DateFrom { get; private set; }
        public DateTime DateTo { get; private set; }

        static public bool TryParse(string productKey, byte[] keyData, out LicenseKey license)
        {
            license = null;

            try
            {
                int signLength = Signature.Length;
                // The signature (4) plus version (3), product key (15), license number (36) and
                // two dates (10 each) make 78 bytes. The check demands 88, so with single-byte
                // text at least 10 subject characters must follow.
                if (keyData == null || keyData.Length < signLength + 3 + 15 + 36 + 10 + 10 + 10)
                {
                    return false;
                }

                for (int i = 0; i < signLength; i++)
                {
                    if (Signature[i] != keyData[i])
                    {
                        return false;
                    }
                }

                license = new LicenseKey();
                // The text is cut by character offsets, so a multi-byte character can leave it too
                // short; Substring then throws and the empty catch turns that into false.
                string str = Encoding.UTF8.GetString(keyData, signLength, keyData.Length - signLength);
                int pos = 0;
                license.Version = str.Substring(pos, 3);

                if (license.Version == "1.0")
                {
                    pos += 3;
                    license.ProductKey = str.Substring(pos, 15).Trim();
                    // Ordinal, case-sensitive comparison against the field after surrounding
                    // whitespace is trimmed.
                    if (productKey != license.ProductKey)
                    {
                        license = null;
                        return false;
                    }

                    pos += 15;
                    license.LicenseNumber = str.Substring(pos, 36);

                    pos += 36;
                    // Dates must match dd.MM.yyyy exactly, with no surrounding spaces; anything
                    // else throws FormatException and ends in false.
                    license.DateFrom = DateTime.ParseExact(str.Substring(pos, 10), "dd.MM.yyyy",
                        null, System.Globalization.DateTimeStyles.None);

                    pos += 10;
                    license.DateTo = DateTime.ParseExact(str.Substring(pos, 10), "dd.MM.yyyy",
                        null, System.Globalization.DateTimeStyles.None);

                    pos += 10;
                    license.Subject = str.Substring(pos);

                    return true;
                }
            }
            catch { }

            // Reached for any version other than "1.0" and for every caught exception; license is
            // reset so a failed parse never returns a half-filled object.
            license = null;
            return false;
        }
    }
}
