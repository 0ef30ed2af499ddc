/*
 * Reads storage files of the Frugal type, which share the layout FileStorageBuilder writes because
 * building is inherited unchanged apart from the type stored at offset 20. Unlike the base reader,
 * it loads only the listing and gives FileStorageReaderFrugal the file path plus the data area's
 * start and length, instead of copying the file bytes into memory.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace FileStorage
{
    internal class FileStorageBuilderFrugal : FileStorageBuilder
    {
        internal FileStorageBuilderFrugal()
            : base()
        {
            // Setting the type here makes the inherited BuildStorage write Frugal into the header
            // and makes GetStorageContext require it.
            _storageType = StorageItemType.Frugal;
        }
        
        #region Read

        public override bool GetStorageContext(string storageFilePath, out DirectoryItem root, out IFileStorageReader fsReader, out long sizeFAT, out string errorMsg)
        {
            bool result = false;
            root = null;
            sizeFAT = 0;
            fsReader = null;
            errorMsg = String.Empty;
            int filesLocation = 0;
            long fatLocation = 0;
            int filesLength = 0;
            try
            {
                Version storageVersion;
                StorageItemType storageType;
                using (FileStream fileStorage = new FileStream(storageFilePath, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader storageReader = new BinaryReader(fileStorage))
                    {
                        storageVersion = new Version(storageReader.ReadInt32(), storageReader.ReadInt32(), storageReader.ReadInt32(), storageReader.ReadInt32());
                        if (_version != storageVersion)
                        {
                            throw new ArgumentException(String.Format("Version {0} does not suppoted by this builder.", storageVersion.ToString()));
                        }
                        _headerSize = storageReader.ReadInt32();
                        storageType = (StorageItemType)storageReader.ReadInt32();
                        if (_storageType != storageType)
                        {
                            throw new ArgumentException(String.Format("Type {0} does not suppoted by this builder.", storageType));
                        }
                        filesLocation = storageReader.ReadInt32();
                        fatLocation = storageReader.ReadInt64();
                        if (filesLocation < 0 || fatLocation < filesLocation || fatLocation > fileStorage.Length || fatLocation - filesLocation > Int32.MaxValue)
                        {
                            throw new ApplicationException("Storage header is wrong.");
                        }
                        filesLength = (int)(fatLocation - filesLocation);

                        // No file bytes are read, so the reader seeks straight past the data area
                        // to the listing.
                        storageReader.BaseStream.Position = fatLocation;
                        root = new DirectoryItem(Path.GetFileNameWithoutExtension(storageFilePath), 10, 4)
                        { PosDirEntry = storageReader.BaseStream.Position };
                        // Listing positions are absolute offsets in the uncompressed file, so no
                        // offset correction is needed.
                        ReadDirectoryItem(root, storageReader, 0);
                        sizeFAT = fileStorage.Length - fatLocation;
                    }
                }
                // The reader is created only after the file has been closed and receives just the
                // path and the data area's range.
                fsReader = new FileStorageReaderFrugal(storageFilePath, filesLocation, filesLength);
                result = true;
            }
            catch (Exception e)
            {
                errorMsg = e.Message;
            }
            return result;
        }

        #endregion
    }
}
