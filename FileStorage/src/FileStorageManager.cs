/*
 * Presents a directory of storage files as one tree of paths. Open loads each storage file found
 * directly in that directory as a StorageItem, and each lookup takes a path under the directory
 * and forwards it to an item. Paths are made absolute, lower-cased and compared against the
 * storage directory with a trailing separator. With more than two items, lookups route by the
 * first folder name; otherwise each item is asked in turn. Close drops the items and resets state
 * so Open can run again; the static CreateFileStorage builds a new storage file through a builder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FileStorage
{
    public class FileStorageManager : IFileStorage, IDisposable
    {

        //For now: does not select a storages version
        public static bool CreateFileStorage(string rootDirectory, string targetDirectory, Version version, StorageItemType type, out string message)
        {
            bool result = false;
            message = String.Empty;
            // BuildStorage leaves message empty on success, so a successful call returns only the
            // success text; on failure the message comes from the factory or the build.
            var builder = FileStorageBuilder.FileStorageBuiderFactory(version, type, out message);
            if (builder != null)
            {
                if (builder.BuildStorage(rootDirectory, targetDirectory, out message))
                {
                    message += "FileStorage creates succsessfuly.";
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Set by Open only when every item reports the same type; Close resets it to Unknown.
        /// </summary>
        private StorageItemType _storageType;
        private StorageState _state;

        /// <summary>
        /// Absolute path ending in a separator; its lower-case copy is the prefix that every lookup
        /// path is compared against, which makes the comparisons case-insensitive.
        /// </summary>
        private string _storageDirectory = String.Empty;
        private string _storageNameLower = String.Empty;
        private string _storageDirectoryLower = String.Empty;
        /// <summary>
        /// Messages accumulate one per line until Close clears them.
        /// </summary>
        private string _errorMsg = String.Empty;

        /// <summary>
        /// Holds one entry per storage file found by Open, including any that failed to open;
        /// routing matches entries by StorageNameLower.
        /// </summary>
        private List<IFileStorage> _storageItems = new List<IFileStorage>();
        /// <summary>
        /// The char array feeds Split, while the string form is used for EndsWith checks and
        /// appending.
        /// </summary>
        private char[] _dirSeparator = new char[] { Path.DirectorySeparatorChar };
        private static readonly string _sep = Path.DirectorySeparatorChar.ToString();


        protected FileStorageManager() { }

        /// <summary>
        /// A bad path does not throw: it records the message and sets Error, and Open then returns
        /// false until Close resets the state.
        /// </summary>
        public FileStorageManager(string storageDirectory)
        {
            try
            {
                _storageDirectory = Path.GetFullPath(storageDirectory);
                if (!_storageDirectory.EndsWith(_sep))
                {
                    _storageDirectory += _sep;
                }
                _storageDirectoryLower = _storageDirectory.ToLower();
                // Example on Windows: "C:\Data\Store" becomes "c:\data\store\"; GetDirectoryName
                // drops the trailing separator to give "c:\data\store", and GetFileName yields
                // "store".
                _storageNameLower = Path.GetFileName(Path.GetDirectoryName(_storageDirectoryLower));
            }
            catch (Exception e)
            {
                _errorMsg += e.Message + "\r\n";
                _state = StorageState.Error;
            }
        }

        public List<IFileStorage> StorageItems { get { return _storageItems; } }
        public string StorageDirectory { get { return _storageDirectory; } }
        public string StorageNameLower { get { return _storageNameLower; } }
        public StorageItemType StorageType { get { return _storageType; } }
        public StorageState State { get { return _state; } private set { _state = value; } }
        public string ErrorMsg { get { return _errorMsg; } }

        #region IFileStorageInfo

        /// <summary>
        /// Acts only from the Closed state: an already open manager returns true without
        /// rescanning, and one in Error returns false until Close is called. Files are searched
        /// only at the top level of the directory. An item that fails to open is still kept, and
        /// its failure turns the whole result false.
        /// </summary>
        public bool Open()
        {
            if (_state == StorageState.Closed)
            {
                try
                {
                    _state = StorageState.Opening;
                    var files = Directory.GetFiles(_storageDirectory, @"*" + FileStorageBuilder.StorageFileExtension);
                    foreach (string file in files)
                    {
                        StorageItem storage = new StorageItem(file);
                        if (!storage.Open())
                        {
                            _state = StorageState.Error;
                            _errorMsg += storage.ErrorMsg + "\r\n";
                        }
                        _storageItems.Add(storage);
                    }
                    if (_state == StorageState.Opening)
                    {
                        _state = StorageState.Open;
                    }
                    // A mixed set leaves _storageType unchanged, which is Unknown after a Close.
                    if ((_storageItems.Count > 0) && _storageItems.All(p => (p.StorageType == _storageItems[0].StorageType)))
                    {
                        _storageType = _storageItems[0].StorageType;
                    }
                }
                catch (Exception e)
                {
                    _errorMsg += e.Message + "\r\n";
                    _state = StorageState.Error;
                }
            }
            return (_state == StorageState.Open);
        }

        /// <summary>
        /// Does nothing if already Closed; otherwise closes and drops every item and clears the
        /// messages, so a later Open rescans from scratch. gcCollect additionally forces a full
        /// garbage collection.
        /// </summary>
        public void Close(bool gcCollect = false)
        {
            if (_state != StorageState.Closed)
            {
                _storageItems.ForEach(p => { p.Close(); });
                _state = StorageState.Closed;
                _errorMsg = String.Empty;
                _storageItems.Clear();
                _storageType = StorageItemType.Unknown;
                if (gcCollect)
                {
                    GC.Collect();
                }
            }
        }

        /// <summary>
        /// Returns true when there are no items, or when every item reports itself empty.
        /// </summary>
        public bool IsEmpty()
        {
            if (_storageItems.Count > 0)
            {
                return _storageItems.All(p => (p.IsEmpty()));
            }
            return true;
        }

        /// <summary>
        /// Returns an empty list unless the manager is Open; otherwise it concatenates every item's
        /// entries.
        /// </summary>
        public List<StorageInfo> GetStorageInfo()
        {
            List<StorageInfo> res = new List<StorageInfo>(_storageItems.Count);
            if (_state == StorageState.Open)
            {
                _storageItems.ForEach(p => { res.AddRange(p.GetStorageInfo()); });
            }
            return res;
        }

        /// <summary>
        /// Only paths under the storage directory are considered. With three or more items, the
        /// first folder below the storage directory selects the item whose StorageNameLower
        /// matches; with two or fewer, each item is asked in order until one returns a result.
        /// Example: with storage "c:\store\" and file "C:\Store\Docs\a.txt", the remainder is
        /// "docs\", so the item named "docs" receives the original-case full path.
        /// </summary>
        public StorageFileInfo GetFileInfo(string filePath)
        {
            StorageFileInfo finfo = null;
            if (!String.IsNullOrWhiteSpace(filePath))
            {
                filePath = Path.GetFullPath(filePath);
                string fpath = Path.GetDirectoryName(filePath).ToLower();
                if (!fpath.EndsWith(_sep))
                {
                    fpath += _sep;
                }
                if (fpath.StartsWith(_storageDirectoryLower))
                {
                    if (_storageItems.Count > 2)
                    {
                        fpath = fpath.Substring(_storageDirectoryLower.Length);
                        string[] drs = fpath.Split(_dirSeparator, StringSplitOptions.RemoveEmptyEntries);
                        // A file lying directly in the storage directory leaves no folder name, so
                        // routing finds no item in this branch.
                        var fstorage = drs.Length == 0 ? null : _storageItems.FirstOrDefault(p => p.StorageNameLower == drs[0]);
                        if (fstorage != null)
                        {
                            finfo = fstorage.GetFileInfo(filePath);
                        }
                    }
                    else
                    {
                        foreach (var fstorage in _storageItems)
                        {
                            finfo = fstorage.GetFileInfo(filePath);
                            if (finfo != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return finfo;
        }

        /// <summary>
        /// For the storage directory itself, this concatenates each item's full listing, taken from
        /// the item's own StorageDirectory; a deeper path is routed as in GetFileInfo. A blank or
        /// outside path gives an empty array. The fallback loop stops at the first non-empty
        /// result; otherwise it keeps the last item's result, which may be empty or null.
        /// </summary>
        public StorageFileInfo[] GetFilesInfo(string dirPath, SearchOption option)
        {
            StorageFileInfo[] res = new StorageFileInfo[0];
            if (!String.IsNullOrWhiteSpace(dirPath))
            {
                dirPath = Path.GetFullPath(dirPath);
                string fpath = dirPath.ToLower();
                if (!fpath.EndsWith(_sep))
                {
                    fpath += _sep;
                }
                if (_storageDirectoryLower == fpath)
                {
                    List<StorageFileInfo> list = new List<StorageFileInfo>();
                    foreach (var fstorage in _storageItems)
                    {
                        var finfo = fstorage.GetFilesInfo(fstorage.StorageDirectory, option);
                        if (finfo != null)
                        {
                            list.AddRange(finfo);
                        }
                    }
                    res = list.ToArray();
                }
                else if (fpath.StartsWith(_storageDirectoryLower))
                {
                    if (_storageItems.Count > 2)
                    {
                        fpath = fpath.Substring(_storageDirectoryLower.Length);
                        string[] drs = fpath.Split(_dirSeparator, StringSplitOptions.RemoveEmptyEntries);
                        var fstorage = drs.Length == 0 ? null : _storageItems.FirstOrDefault(p => p.StorageNameLower == drs[0]);
                        if (fstorage != null)
                        {
                            res = fstorage.GetFilesInfo(dirPath, option);
                        }
                    }
                    else
                    {
                        foreach (var fstorage in _storageItems)
                        {
                            res = fstorage.GetFilesInfo(dirPath, option);
                            if (res != null && res.Length > 0)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Routes exactly like the overload without an extension, passing fileExtension through to
        /// each item.
        /// </summary>
        public StorageFileInfo[] GetFilesInfo(string dirPath, string fileExtension, SearchOption option)
        {
            StorageFileInfo[] res = new StorageFileInfo[0];
            if (!String.IsNullOrWhiteSpace(dirPath))
            {
                dirPath = Path.GetFullPath(dirPath);
                string fpath = dirPath.ToLower();
                if (!fpath.EndsWith(_sep))
                {
                    fpath += _sep;
                }
                if (_storageDirectoryLower == fpath)
                {
                    List<StorageFileInfo> list = new List<StorageFileInfo>();
                    foreach (var fstorage in _storageItems)
                    {
                        var finfo = fstorage.GetFilesInfo(fstorage.StorageDirectory, fileExtension, option);
                        if (finfo != null)
                        {
                            list.AddRange(finfo);
                        }
                    }
                    res = list.ToArray();
                }
                else if (fpath.StartsWith(_storageDirectoryLower))
                {
                    if (_storageItems.Count > 2)
                    {
                        fpath = fpath.Substring(_storageDirectoryLower.Length);
                        string[] drs = fpath.Split(_dirSeparator, StringSplitOptions.RemoveEmptyEntries);
                        var fstorage = drs.Length == 0 ? null : _storageItems.FirstOrDefault(p => p.StorageNameLower == drs[0]);
                        if (fstorage != null)
                        {
                            res = fstorage.GetFilesInfo(dirPath, fileExtension, option);
                        }
                    }
                    else
                    {
                        foreach (var fstorage in _storageItems)
                        {
                            res = fstorage.GetFilesInfo(dirPath, fileExtension, option);
                            if (res != null && res.Length > 0)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Routes like GetFilesInfo, but returns null rather than an empty array for a blank or
        /// outside path, and its fallback loop stops at the first non-null result even when that
        /// result is empty.
        /// </summary>
        public string[] GetFiles(string dirPath, SearchOption option)
        {
            string[] res = null;
            if (!String.IsNullOrWhiteSpace(dirPath))
            {
                dirPath = Path.GetFullPath(dirPath);
                string fpath = dirPath.ToLower();
                if (!fpath.EndsWith(_sep))
                {
                    fpath += _sep;
                }
                if (_storageDirectoryLower == fpath)
                {
                    List<string> list = new List<string>();
                    foreach (var fstorage in _storageItems)
                    {
                        var finfo = fstorage.GetFiles(fstorage.StorageDirectory, option);
                        if (finfo != null)
                        {
                            list.AddRange(finfo);
                        }
                    }
                    res = list.ToArray();
                }
                else if (fpath.StartsWith(_storageDirectoryLower))
                {
                    if (_storageItems.Count > 2)
                    {
                        fpath = fpath.Substring(_storageDirectoryLower.Length);
                        string[] drs = fpath.Split(_dirSeparator, StringSplitOptions.RemoveEmptyEntries);
                        var fstorage = drs.Length == 0 ? null : _storageItems.FirstOrDefault(p => p.StorageNameLower == drs[0]);
                        if (fstorage != null)
                        {
                            res = fstorage.GetFiles(dirPath, option);
                        }
                    }
                    else
                    {
                        foreach (var fstorage in _storageItems)
                        {
                            res = fstorage.GetFiles(dirPath, option);
                            if (res != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Chooses the item by exact comparison of fileInfo.StorageName with StorageNameLower, so
        /// the name must already be lower case; returns null when no item matches.
        /// </summary>
        public Stream GetFile(StorageFileInfo fileInfo)
        {
            Stream fstream = null;
            if (fileInfo != null)
            {
                var storageItem = _storageItems.FirstOrDefault(p => p.StorageNameLower == fileInfo.StorageName);
                if (storageItem != null)
                {
                    fstream = storageItem.GetFile(fileInfo);
                }
            }
            return fstream;
        }

        /// <summary>
        /// Routes like GetFileInfo and returns the first non-null stream; null covers a blank path,
        /// a path outside the storage directory, and a file that was not found.
        /// </summary>
        public Stream GetFile(string filePath)
        {
            Stream fstream = null;
            if (!String.IsNullOrWhiteSpace(filePath))
            {
                filePath = Path.GetFullPath(filePath);
                string fpath = Path.GetDirectoryName(filePath).ToLower();
                if (!fpath.EndsWith(_sep))
                {
                    fpath += _sep;
                }
                if (fpath.StartsWith(_storageDirectoryLower))
                {
                    if (_storageItems.Count > 2)
                    {
                        fpath = fpath.Substring(_storageDirectoryLower.Length);
                        string[] drs = fpath.Split(_dirSeparator, StringSplitOptions.RemoveEmptyEntries);
                        var storageItem = drs.Length == 0 ? null : _storageItems.FirstOrDefault(p => p.StorageNameLower == drs[0]);
                        if (storageItem != null)
                        {
                            fstream = storageItem.GetFile(filePath);
                        }
                    }
                    else
                    {
                        foreach (var storageItem in _storageItems)
                        {
                            fstream = storageItem.GetFile(filePath);
                            if (fstream != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return fstream;
        }

        /// <summary>
        /// Routes like GetFiles, asking the items for directories instead of files.
        /// </summary>
        public string[] GetDirectories(string dirPath, SearchOption option)
        {
            string[] res = null;
            if (!String.IsNullOrWhiteSpace(dirPath))
            {
                dirPath = Path.GetFullPath(dirPath);
                string fpath = dirPath.ToLower();
                if (!fpath.EndsWith(_sep))
                {
                    fpath += _sep;
                }
                if (_storageDirectoryLower == fpath)
                {
                    List<string> list = new List<string>();
                    foreach (var fstorage in _storageItems)
                    {
                        var finfo = fstorage.GetDirectories(fstorage.StorageDirectory, option);
                        if (finfo != null)
                        {
                            list.AddRange(finfo);
                        }
                    }
                    res = list.ToArray();
                }
                else if (fpath.StartsWith(_storageDirectoryLower))
                {
                    if (_storageItems.Count > 2)
                    {
                        fpath = fpath.Substring(_storageDirectoryLower.Length);
                        string[] drs = fpath.Split(_dirSeparator, StringSplitOptions.RemoveEmptyEntries);
                        var fstorage = drs.Length == 0 ? null : _storageItems.FirstOrDefault(p => p.StorageNameLower == drs[0]);
                        if (fstorage != null)
                        {
                            res = fstorage.GetDirectories(dirPath, option);
                        }
                    }
                    else
                    {
                        foreach (var fstorage in _storageItems)
                        {
                            res = fstorage.GetDirectories(dirPath, option);
                            if (res != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return res;
        }

        #endregion

        public void Dispose()
        {
            // Closes without forcing a garbage collection.
            Close();
        }
    }
}
