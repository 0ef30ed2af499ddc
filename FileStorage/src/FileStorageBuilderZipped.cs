/*
 * Keeps the header as plain bytes and stores the data area and the listing gzip-compressed.
 * Building first writes the normal uncompressed file through the base class, then copies the
 * header unchanged into a temporary file, compresses everything after it into the same file, and
 * copies the result over the original. The header offsets still describe the uncompressed layout,
 * so reading decompresses the data area into memory for the reader and the rest into a separate
 * listing stream whose positions are shifted by fatLocation.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace FileStorage
{
    internal class FileStorageBuilderZipped : FileStorageBuilder
    {
        internal FileStorageBuilderZipped()
            : base()
        {
            _storageType = StorageItemType.Zipped;
        }

        #region Create

        /// <summary>
        /// The compression pass runs only after a successful base build, which has already written
        /// an uncompressed file at the same path.
        /// </summary>
        public override bool BuildStorage(string sourcePath, string targetPath, out string message)
        {
            var result = base.BuildStorage(sourcePath, targetPath, out message);
            if (result)
            {
                try
                {
                    var rootDirectoryInfo = new DirectoryInfo(sourcePath);
                    _rootDirectoryName = rootDirectoryInfo.Name;
                    var fssPath = Path.Combine(targetPath, _rootDirectoryName + StorageFileExtension);
                    // The temporary file sits beside the target, so data.frs becomes data.frstmp.
                    var tmpFileName = fssPath + "tmp";
                    using (FileStream fssStream = new FileStream(fssPath, FileMode.Open))
                    {
                        using (BinaryReader fssReader = new BinaryReader(fssStream, Encoding.UTF8))
                        {
                            using (FileStream fcsStream = new FileStream(tmpFileName, FileMode.Create))
                            {
                                using (GZipStream fcsGZip = new GZipStream(fcsStream, CompressionMode.Compress, false))
                                {
                                    // Offset 24 holds the data-area start, which is also the
                                    // header length, so exactly the header is read; reading it
                                    // leaves the stream at the start of the data area.
                                    fssStream.Position = 24;
                                    var fileOffset = fssReader.ReadInt32();
                                    fssStream.Position = 0;
                                    var buffer = fssReader.ReadBytes(fileOffset);
                                    for (int i = 0; i < buffer.Length; i++)
                                    {
                                        // The header bytes go straight to the temporary file
                                        // before the gzip stream writes anything, so they come
                                        // before the compressed data.
                                        fcsStream.WriteByte(buffer[i]);
                                    }
                                    // File bytes and listing together become a single gzip stream,
                                    // running from the data-area start to the end of the file.
                                    fssStream.CopyTo(fcsGZip);
                                }
                            }
                        }
                    }
                    FileInfo tmpFssName = new FileInfo(tmpFileName);
                    // The temporary file replaces the original by copying over it, then is
                    // deleted.
                    tmpFssName.CopyTo(fssPath, true);
                    tmpFssName.Delete();
                }
                catch (Exception e)
                {
                    message = e.Message;
                    result = false;
                }
            }
            return result;
        }

        #endregion

        #region Read

        /// <summary>
        /// Checks version, type and header the way the base reader does, then decompresses the data
        /// area into a byte array for FileStorageReaderInMemory and the listing into its own
        /// stream. Here sizeFAT is the decompressed listing size, not a length on disk.
        /// </summary>
        public override bool GetStorageContext(string storageFilePath, out DirectoryItem root, out IFileStorageReader fsReader, out long sizeFAT, out string errorMsg)
        {
            bool result = false;
            root = null;
            sizeFAT = 0;
            fsReader = null;
            errorMsg = String.Empty;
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
                        var filesLocation = storageReader.ReadInt32();
                        var fatLocation = storageReader.ReadInt64();
                        // fatLocation is an offset in the uncompressed layout and may exceed the
                        // compressed file's length, so only filesLocation is checked against that
                        // length.
                        if (filesLocation < 0 || filesLocation > fileStorage.Length || fatLocation < filesLocation || fatLocation - filesLocation > Int32.MaxValue)
                        {
                            throw new ApplicationException("Storage header is wrong.");
                        }

                        fileStorage.Position = filesLocation;
                        using (GZipStream fcs = new GZipStream(fileStorage, CompressionMode.Decompress))
                        {
                            // This capacity is only an initial size; the stream grows as the
                            // listing is copied into it.
                            using (MemoryStream filesUnzip = new MemoryStream((int)(fatLocation * 0.02)))
                            {
                                using (BinaryReader filesReader = new BinaryReader(filesUnzip))
                                {
                                    var buffSize = (int)(fatLocation - filesLocation);
                                    byte[] buffer;
                                    using (MemoryStream filesData = new MemoryStream())
                                    {
                                        byte[] chunk = new byte[81920];
                                        int bytesRead = 0;
                                        // Reads from a GZipStream may return fewer bytes than
                                        // requested, so chunks are read until buffSize
                                        // decompressed bytes are gathered; if the stream ends
                                        // first, the buffer is shorter than buffSize.
                                        while (bytesRead < buffSize)
                                        {
                                            int n = fcs.Read(chunk, 0, Math.Min(chunk.Length, buffSize - bytesRead));
                                            if (n == 0)
                                                break;
                                            filesData.Write(chunk, 0, n);
                                            bytesRead += n;
                                        }
                                        buffer = filesData.ToArray();
                                    }
                                    fsReader = new FileStorageReaderInMemory(buffer);

                                    // Whatever remains after the data area is the listing; it is
                                    // copied in and rewound before parsing.
                                    fcs.CopyTo(filesUnzip);
                                    sizeFAT = filesUnzip.Length;
                                    filesUnzip.Position = 0;

                                    root = new DirectoryItem(Path.GetFileNameWithoutExtension(storageFilePath), 10, 4)
                                    { PosDirEntry = fatLocation };
                                    // Position 0 of filesUnzip corresponds to file offset
                                    // fatLocation, so passing fatLocation as posOffset turns
                                    // stored positions into stream positions. Example: with
                                    // fatLocation 5000, a block written at 5230 is read at 230.
                                    ReadDirectoryItem(root, filesReader, fatLocation);
                                }
                            }
                        }
                        result = true;
                    }
                }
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
