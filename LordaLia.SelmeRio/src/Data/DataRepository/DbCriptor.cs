/*
 * Reads a database password out of an encrypted file. GetDbPassword first checks that a path and a
 * non-empty key are set, then reads chunk 0 of that file with the key and decodes the entry stored
 * under key 0 as UTF-8 text.
 */
using System.Text;

using LordaLia.Crypt;

namespace LordaLia.SelmeRio.Data.DataRepository
{
    internal class DbCriptor:IDbCriptor
    {
        private readonly string _dbPath;
        private readonly byte[] _encryptKey;

        private DbCriptor() { }

        public DbCriptor(string dbPath, byte[] encryptKey)
        {
            _dbPath = dbPath;
            _encryptKey = encryptKey;
        }

        public string GetDbPassword()
        {
            if (string.IsNullOrWhiteSpace(_dbPath) || _encryptKey == null || _encryptKey.Length == 0)
                return null;
            return GetDbPasswordImp(_dbPath, _encryptKey);
        }

        protected string GetDbPasswordImp(string dbPath, byte[] encryptKey)
        {
            string pwd = null;
            try
            {
                FileCryptorReaderClient reader = new FileCryptorReaderClient();
                var chank0 = reader.GeChunks(dbPath, 0, encryptKey);
                if (chank0 != null && chank0.TryGetValue(0, out var res))
                    pwd = Encoding.UTF8.GetString(res);
            }
            catch { }

            // Every exception while reading is swallowed, so a missing file, a wrong key and an
            // absent entry all come back as null.
            return pwd;
        }
    }
}
