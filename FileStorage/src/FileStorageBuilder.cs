/*
 * Writes a directory tree into one storage file and reads it back as a DirectoryItem tree plus a
 * reader over the file bytes. The header holds four version ints (offsets 0-15), the header size
 * (16), the storage type (20), the data-area offset (24), the listing offset as a long (28) and
 * the root name. BuildStorage writes the header with placeholders, appends every non-empty file's
 * bytes through WriteFiles and the listing through WriteDirectoryItem, then seeks back to fill in
 * the offsets. GetStorageContext checks the header, loads the data area and rebuilds the tree
 * through ReadDirectoryItem; the factories choose a subclass by storage type.
 */
using System;
using System.IO;
using System.Text;

namespace FileStorage
{
    internal class FileStorageBuilder
    {
        internal const string StorageFileExtension = ".frs";
        /// <summary>
        /// Counts the bytes from offset 20 up to the data area, so it excludes the version ints and
        /// this field itself; BuildStorage computes it and GetStorageContext overwrites it with the
        /// stored value.
        /// </summary>
        protected int _headerSize = 0;
        /// <summary>
        /// Absolute start of the data area; WriteFiles stores each file's range relative to it, so
        /// it must be set before WriteFiles runs.
        /// </summary>
        private int _filesLocation = 0;
        private long _fatLocation = 0;

        /// <summary>
        /// InMemory maps to this class, and Zipped and Frugal map to their subclasses; any other
        /// value returns null with errorMsg set. The version argument plays no part in the choice.
        /// </summary>
        internal static FileStorageBuilder FileStorageBuiderFactory(Version version, StorageItemType type, out string errorMsg)
        {
            FileStorageBuilder builder = null;
            errorMsg = String.Empty;
            switch (type)
            {
                case StorageItemType.InMemory:
                    builder = new FileStorageBuilder();
                    break;
                case StorageItemType.Zipped:
                    builder = new FileStorageBuilderZipped();
                    break;
                case StorageItemType.Frugal:
                    builder = new FileStorageBuilderFrugal();
                    break;
                default:
                    errorMsg = "FileStorageBuiderFactory: Can't create the builder. Unknown the storage type.";
                    break;
            }
            return builder;
        }

        /// <summary>
        /// Reads only the head of an existing file: the four version ints, then skips the header
        /// size and takes the type at offset 20. Any open or read failure is caught and leaves null
        /// with the exception's message.
        /// </summary>
        internal static FileStorageBuilder FileStorageBuiderFactory(string storageFilePath, out string errorMsg)
        {
            FileStorageBuilder builder = null;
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
                        storageReader.ReadInt32(); //Header size will skip
                        storageType = (StorageItemType)storageReader.ReadInt32();
                    }
                }
                builder = FileStorageBuiderFactory(storageVersion, storageType, out errorMsg);
            }
            catch (Exception e)
            {
                errorMsg = e.Message;
            }
            return builder;
        }

        /// <summary>
        /// The only version this builder writes and the only one GetStorageContext accepts.
        /// </summary>
        protected Version _version = new Version(1, 0, 0, 0);
        /// <summary>
        /// Written at offset 20 on build and required to match on read; each subclass constructor
        /// replaces it.
        /// </summary>
        protected StorageItemType _storageType = StorageItemType.InMemory;
        protected string _rootDirectoryName = String.Empty;


        internal FileStorageBuilder() { }

        public Version Version { get { return _version; } }
        public StorageItemType StorageType { get { return _storageType; } }


        #region Create

        /// <summary>
        /// Packs the directory at sourcePath into a file named after that directory plus .frs
        /// inside targetPath, replacing any existing file and creating targetPath if needed. Blank
        /// or missing source paths, files longer than Int32.MaxValue bytes and I/O errors all end
        /// in false with the exception's message.
        /// </summary>
        public virtual bool BuildStorage(string sourcePath, string targetPath, out string message)
        {
            bool result = false;
            message = String.Empty;
            try
            {
                if (String.IsNullOrWhiteSpace(sourcePath))
                {
                    throw new ArgumentException("Source path is wrong.", "sourcePath");
                }
                if (String.IsNullOrWhiteSpace(targetPath))
                {
                    throw new ArgumentException("Target path is wrong.", "targetPath");
                }

                var checkSourecePath = Path.GetFullPath(sourcePath);
                var checkTargetPath = Path.GetFullPath(targetPath);

                if (!Directory.Exists(sourcePath))
                {
                    throw new ArgumentException("Source path is wrong.", "sourcePath");
                }
                if (!Directory.Exists(targetPath))
                {
                    Directory.CreateDirectory(targetPath);
                }

                var rootDirectoryInfo = new DirectoryInfo(sourcePath);
                // BinaryWriter writes strings with a length prefix in this encoding;
                // BinaryReader's default UTF-8 reads them back the same way.
                var enc = new UTF8Encoding();
                _rootDirectoryName = rootDirectoryInfo.Name;
                var fssName = _rootDirectoryName + StorageFileExtension;
                using (FileStream fssStream = new FileStream(Path.Combine(targetPath, fssName), FileMode.Create))
                {
                    using (BinaryWriter fssWriter = new BinaryWriter(fssStream, enc))
                    {
                        fssWriter.Write(_version.Major);
                        fssWriter.Write(_version.Minor);
                        fssWriter.Write(_version.Build);
                        fssWriter.Write(_version.Revision);

                        // The header size, data-area offset and listing offset are placeholders at
                        // this point; their real values are known only after the root name and the
                        // file bytes have been written.
                        fssWriter.Write(_headerSize);
                        fssWriter.Write((int)_storageType);

                        fssWriter.Write(_filesLocation);
                        fssWriter.Write(_fatLocation);

                        fssWriter.Write(_rootDirectoryName);
                        // The root name ends the header, so the position right after it is where
                        // file data starts. Example: the root "data" takes a one-byte length plus
                        // four bytes, ending at 36 + 5 = 41, so filesLocation is 41 and headerSize
                        // is 21.
                        _filesLocation = (int)fssWriter.BaseStream.Position;
                        _headerSize = _filesLocation - 20; //Not include version and header size
                        // Fills in the header: the size at 16, then steps over the type at 20 to
                        // write filesLocation at 24, then returns to the data-area start.
                        fssWriter.BaseStream.Position = 16;
                        fssWriter.Write(_headerSize);
                        fssWriter.BaseStream.Position += 4;
                        fssWriter.Write(_filesLocation);
                        fssWriter.BaseStream.Position = _filesLocation;

                        // The listing is written directly after the last file byte, so its start
                        // is the current position.
                        DirectoryItem dir = WriteFiles(null, rootDirectoryInfo, fssWriter);
                        _fatLocation = fssWriter.BaseStream.Position;
                        WriteDirectoryItem(dir, fssWriter);

                        fssWriter.BaseStream.Position = 28;
                        fssWriter.Write(_fatLocation);

                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                message = e.Message;
            }
            return result;
        }

        #endregion

        #region Read

        /// <summary>
        /// Accepts only a file of this builder's exact version and type, copies the whole data area
        /// into memory for a FileStorageReaderInMemory, and rebuilds the tree from the listing.
        /// sizeFAT is the listing's length, from fatLocation to the end of the file.
        /// </summary>
        public virtual bool GetStorageContext(string storageFilePath, out DirectoryItem root, out IFileStorageReader fsReader, out long sizeFAT, out string errorMsg)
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
                        // The data area must start at a non-negative offset, end within the file
                        // and fit in an int-sized buffer. Example: filesLocation 41 and
                        // fatLocation 1041 pass with a 1000-byte buffer, while fatLocation 30
                        // fails.
                        if (filesLocation < 0 || fatLocation < filesLocation || fatLocation > fileStorage.Length || fatLocation - filesLocation > Int32.MaxValue)
                        {
                            throw new ApplicationException("Storage header is wrong.");
                        }
                        var buffSize = (int)(fatLocation - filesLocation);

                        storageReader.BaseStream.Position = filesLocation;
                        // Reading buffSize bytes leaves the position at fatLocation, where the
                        // listing begins, so the tree is read without a seek.
                        fsReader = new FileStorageReaderInMemory(storageReader.ReadBytes(buffSize));

                        // The root is named after the storage file, not after the stored root
                        // name; posOffset 0 is passed because listing positions are absolute file
                        // offsets in this layout.
                        root = new DirectoryItem(Path.GetFileNameWithoutExtension(storageFilePath), 10, 4)
                        { PosDirEntry = storageReader.BaseStream.Position };
                        ReadDirectoryItem(root, storageReader, 0);
                        sizeFAT = fileStorage.Length - fatLocation;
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

        #region Auxiliary Functions

        /// <summary>
        /// Appends each non-empty file of dInfo to the data area and records it as a FileItem, then
        /// recurses into subdirectories, so a directory's own files come before those of its
        /// subdirectories. Empty files get no entry at all. The new item is linked into parent when
        /// a parent is given; the root call passes null and keeps the returned item.
        /// </summary>
        private DirectoryItem WriteFiles(DirectoryItem parent, DirectoryInfo dInfo, BinaryWriter brw)
        {
            FileInfo[] files = dInfo.GetFiles();
            var dItem = new DirectoryItem(dInfo.Name, dInfo.GetDirectories().Length, files.Length);
            if (parent != null)
            {
                parent.AddDirectory(dItem);
            }
            foreach (FileInfo file in files)
            {
                if (file.Length > Int32.MaxValue)
                {
                    throw new ApplicationException(String.Format("File {0} is very long {1}", file.Name, file.Length));
                }
                if (file.Length > 0)
                {
                    var fItem = new FileItem(file.Name, file.LastWriteTimeUtc, 0);
                    // Ranges are relative to the data-area start and End is inclusive: a 100-byte
                    // file written first gets Begin 0 and End 99.
                    fItem.Begin = brw.BaseStream.Position - _filesLocation;
                    using (FileStream fileStream = file.OpenRead())
                    {
                        int bytesRead = 0;
                        int bytesToRead = (int)fileStream.Length;
                        byte[] buffer = new byte[bytesToRead];
                        // Stream.Read may return fewer bytes than requested, so the loop repeats
                        // until the whole file is read or the stream reports its end.
                        while (bytesToRead > 0)
                        {
                            int n = fileStream.Read(buffer, bytesRead, bytesToRead);
                            if (n == 0)
                                break;
                            bytesRead += n;
                            bytesToRead -= n;
                        }
                        brw.Write(buffer);
                        fItem.End = brw.BaseStream.Position - 1 - _filesLocation;
                    }
                    dItem.Files.Add(fItem);
                }
            }
            foreach (DirectoryInfo dir in dInfo.GetDirectories())
            {
                WriteFiles(dItem, dir, brw);
            }
            return dItem;
        }

        /// <summary>
        /// Writes one listing block: marker 0 and the entry count, then a type-1 record for each
        /// file (name, modification ticks, flags, Begin, End) and a type-2 record for each
        /// subdirectory. Each subdirectory's own block follows the complete parent block, depth
        /// first, so blocks lie in ascending order, which ReadDirectoryItem checks.
        /// </summary>
        private void WriteDirectoryItem(DirectoryItem dItem, BinaryWriter brw)
        {
            byte itemIndetifier = 0;
            brw.Write(itemIndetifier);
            brw.Write(dItem.Files.Count + dItem.Directories.Count);
            itemIndetifier = 1;
            foreach (FileItem file in dItem.Files)
            {
                brw.Write(itemIndetifier);
                brw.Write(file.Name);
                brw.Write(file.ModifiedUtc.Ticks);
                brw.Write(file.Flags);

                brw.Write(file.Begin);
                brw.Write(file.End);
            }
            if (dItem.Directories.Count > 0)
            {
                itemIndetifier = 2;
                foreach (DirectoryItem dir in dItem.Directories)
                {
                    // PosDirEntry first records where this record starts, so the second loop can
                    // find the record's position slot; the value written now is only a
                    // placeholder.
                    dir.PosDirEntry = brw.BaseStream.Position;
                    brw.Write(itemIndetifier);
                    brw.Write(dItem.Directories.Count);
                    brw.Write(dItem.Files.Count);

                    brw.Write(dir.PosDirEntry);
                    brw.Write(dir.Name);
                }
                foreach (DirectoryItem dir in dItem.Directories)
                {
                    var currPos = brw.BaseStream.Position;
                    // The slot sits after the 1-byte marker and two ints, at record start + 9; it
                    // receives the absolute offset where the child's block is about to start.
                    // Example: a record at 5200 has its slot at 5209.
                    brw.BaseStream.Position = dir.PosDirEntry + 1 + 8; //8 bytes is directory count and file count
                    brw.Write(currPos);
                    brw.BaseStream.Position = currPos;
                    WriteDirectoryItem(dir, brw);
                }
            }
        }

        /// <summary>
        /// Fills dItem from the block at the reader's position, then seeks to each subdirectory's
        /// stored position and recurses. posOffset is subtracted from stored positions so that a
        /// stream starting at the listing, rather than at file offset 0, can still resolve them. An
        /// unknown marker or an inconsistent entry throws ApplicationException.
        /// </summary>
        protected void ReadDirectoryItem(DirectoryItem dItem, BinaryReader brd, long posOffset)
        {
            byte itemIndetifier = brd.ReadByte();
            if (itemIndetifier != 0)
            {
                throw new ApplicationException("FAT directory entry is wrong.");
            }
            long itemsCount = brd.ReadInt32();
            for (int i = 0; i < itemsCount; i++)
            {
                itemIndetifier = brd.ReadByte();
                if (itemIndetifier == 1)
                {
                    FileItem fItem = new FileItem(brd.ReadString(), new DateTime(brd.ReadInt64(), DateTimeKind.Utc), brd.ReadUInt32())
                    {
                        Begin = brd.ReadInt64(),
                        End = brd.ReadInt64()
                    };
                    dItem.Files.Add(fItem);
                }
                else if (itemIndetifier == 2)
                {
                    var ditemCount = brd.ReadInt32();
                    var fitemCount = brd.ReadInt32();
                    var pos = brd.ReadInt64();
                    var name = brd.ReadString();
                    if (ditemCount < 0 || fitemCount < 0 || ditemCount > brd.BaseStream.Length || fitemCount > brd.BaseStream.Length)
                    {
                        throw new ApplicationException("FAT directory entry is wrong.");
                    }
                    var dirEntry = new DirectoryItem(name, ditemCount, fitemCount)
                    {
                        PosDirEntry = pos
                    };
                    dItem.AddDirectory(dirEntry);
                }
                else
                {
                    throw new ApplicationException("FAT directory entry is wrong.");
                }
            }
            if (dItem.Directories.Count > 0)
            {
                long nextPos = brd.BaseStream.Position;
                foreach (DirectoryItem dir in dItem.Directories)
                {
                    long dirPos = dir.PosDirEntry - posOffset;
                    // Each child block must start no earlier than where the previous read ended
                    // and must lie inside the stream, so reading only moves forward and a listing
                    // that points back into itself cannot recurse without end.
                    if (dirPos < nextPos || dirPos >= brd.BaseStream.Length)
                    {
                        throw new ApplicationException("FAT directory entry is wrong.");
                    }
                    brd.BaseStream.Position = dirPos;
                    ReadDirectoryItem(dir, brd, posOffset);
                    nextPos = brd.BaseStream.Position;
                }
            }
        }
        #endregion
    }
}
