using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;


namespace FileStorage
{
  /// <summary>
  /// Opens one storage file and exposes its tree through paths that look like real disk paths under
  /// the folder holding that file.
  /// </summary>
  public class StorageItem : IFileStorage
  {
    #region Private Members
    private Version _version;
    private string _storageFile = string.Empty;
    private string _storageDirectory = string.Empty;
    private StorageInfo _storageInfo;
    private StorageItemType _storageType = StorageItemType.InMemory;
    private long _sizeFAT;
    private StorageState _state;
    private DirectoryItem _root;
    private IFileStorageReader _fReader;
    private string _errorMsg = string.Empty;
    private char[] _dirSeparator = new char[] { Path.DirectorySeparatorChar };
    private string _rootDirectoryLower = string.Empty;
    #endregion


    #region Constructors
    /// <summary>
    /// Protected constructor
    /// </summary>
    protected StorageItem()
    {}


    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="storageFilePath">StorageFile path</param>
    public StorageItem(string storageFilePath)
    {
      _storageFile = Path.GetFullPath(storageFilePath);

      string rootDir = Path.GetDirectoryName(_storageFile);
      // Virtual root path: the storage file's folder plus its name without extension, with a
      // trailing separator.
      _storageDirectory = Path.Combine(rootDir, Path.GetFileNameWithoutExtension(_storageFile)) + Path.DirectorySeparatorChar;
      // Path prefixes are compared by StartsWith, so the folder must end in a separator.
      if(!rootDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
      {
        rootDir += Path.DirectorySeparatorChar;
      }
      // Lookups lower-case the incoming path, so the prefix is kept lower-case too.
      _rootDirectoryLower = rootDir.ToLower();
    }
    #endregion


    #region Public Properties
    /// <summary>
    /// StorageFile path
    /// </summary>
    public string StorageFile => _storageFile;

    /// <summary>
    /// StorageFile version
    /// </summary>
    public Version Version => _version;


    /// <summary>
    /// Root directory of StorageItem
    /// </summary>
    public string StorageDirectory => _storageDirectory;

    /// <summary>
    /// Name of root directory in lower case
    /// </summary>
    public string StorageNameLower => _root == null ? "Unknown" : _root.NameLower;

    /// <summary>
    /// Type of StorageItem
    /// </summary>
    public StorageItemType StorageType => _storageType;

    /// <summary>
    /// Get status of StorageItem
    /// </summary>
    public StorageState State => _state;

    /// <summary>
    /// Information on the last error
    /// </summary>
    public string ErrorMsg => _errorMsg;
    #endregion


    #region Public Methods
    /// <summary>
    /// Open StorageItem
    /// </summary>
    /// <returns>If successful - true, otherwise - false</returns>
    public bool Open()
    {
      // Only a closed item opens; an item in the Error state stays there until Close resets it.
      if(_state == StorageState.Closed)
      {
        _state = StorageState.Opening;
        _errorMsg = string.Empty;
        // Any failure leaves the reason in ErrorMsg.
        var storageBuilder = FileStorageBuilder.FileStorageBuiderFactory(_storageFile, out _errorMsg);
        if(storageBuilder == null)
        {
          _state = StorageState.Error;
        }
        else
        {
          _version = storageBuilder.Version;
          _storageType = storageBuilder.StorageType;

          // Fills the tree, the reader and the table size together; on failure the state becomes
          // Error.
          if(storageBuilder.GetStorageContext(_storageFile, out _root, out _fReader, out _sizeFAT, out _errorMsg))
          {
            _state = StorageState.Open;
          }
          else
          {
            _state = StorageState.Error;
          }
        }
      }
      return _state == StorageState.Open;
    }


    /// <summary>
    /// Close StorageItem
    /// </summary>
    public void Close(bool gcCollect = false)
    {
      // Error and Opening states are reset to Closed here as well.
      if(_state != StorageState.Closed)
      {
        _root = null;
        _errorMsg = string.Empty;
        _state = StorageState.Closed;
        if(_fReader != null)
        {
          _fReader.Close();
          _fReader = null;

          // Collection is only forced when a reader was actually released.
          if(gcCollect)
          {
            GC.Collect();
          }
        }
      }
    }


    /// <summary>
    /// Determines whether there are files in the StorageItem
    /// </summary>
    /// <returns>If the StorageItem has at least one file, then is true, otherwise - false</returns>
    public bool IsEmpty()
    {
      return _root == null || _root.GetFilesCount(SearchOption.AllDirectories) == 0;
    }


    /// <summary>
    /// Get a list of information about StorageItem
    /// </summary>
    /// <returns>list of StorageItem information</returns>
    public List<StorageInfo> GetStorageInfo()
    {
      // The snapshot is built once and reused on later calls; before the first open it is null and
      // the list holds one null entry.
      if(_state == StorageState.Open && _storageInfo == null)
      {
        _storageInfo = new StorageInfo(_storageFile,
                                       _version,
                                       _storageType,
                                       _state,
                                       EnumerateAllDirectory(_root).Count(),
                                       _root.GetFilesCount(SearchOption.AllDirectories),
                                       _fReader.SizeFiles,
                                       _sizeFAT);
      }
      return new List<StorageInfo>() { _storageInfo };
    }


    /// <summary>
    /// Get file information
    /// </summary>
    /// <param name="filePath">File path</param>
    /// <returns>If the file exists - file information otherwise - null</returns>
    public StorageFileInfo GetFileInfo(string filePath)
    {
      StorageFileInfo res = null;
      if(!string.IsNullOrWhiteSpace(filePath))
      {
        // The directory part must resolve under the virtual root; name matching ignores case.
        string path = Path.GetDirectoryName(filePath);
        string fName = Path.GetFileName(filePath).ToLower();
        DirectoryItem dir = GetDirectoryItem(path);
        if(dir != null)
        {
          FileItem fRes = dir.Files.FirstOrDefault(p =>
          {
            return p.NameLover == fName;
          });
          if(fRes != null)
          {
            // Keeps the caller's path as FullName rather than rebuilding it.
            res = new StorageFileInfo(_root.NameLower, filePath, fRes.ModifiedUtc, fRes.Begin, fRes.End);
          }
        }
      }
      return res;
    }


    /// <summary>
    /// Get a list of files in this directory
    /// </summary>
    /// <param name="dirPath">StorageItem directory path</param>
    /// <param name="option">Search option</param>
    /// <returns>Information about files can be empty</returns>
    public StorageFileInfo[] GetFilesInfo(string dirPath, SearchOption option)
    {
      StorageFileInfo[] res = new StorageFileInfo[0];
      DirectoryItem dir = GetDirectoryItem(dirPath);
      if(dir != null)
      {
        var enRes = dir.Files.Select(p => new StorageFileInfo(_root.NameLower, Path.Combine(_storageDirectory, dir.DirectoryPath, p.Name), p.ModifiedUtc, p.Begin, p.End));
        if(option == SearchOption.TopDirectoryOnly)
        {
          res = enRes.ToArray();
        }
        else
        {
          // Capacity is the recursive file count, so the list fills without growing.
          List<StorageFileInfo> list = new List<StorageFileInfo>(dir.GetFilesCount(option));
          list.AddRange(enRes);
          // Subfolders come depth first, each listing its own files after those of the starting
          // folder.
          foreach(var item in EnumerateAllDirectory(dir))
          {
            enRes = item.Files.Select(p => new StorageFileInfo(_root.NameLower, Path.Combine(_storageDirectory, item.DirectoryPath, p.Name), p.ModifiedUtc, p.Begin, p.End));
            list.AddRange(enRes);
          }
          res = list.ToArray();
        }
      }
      return res;
    }


    /// <summary>
    /// Get a list of files of the specified extension in this directory
    /// </summary>
    /// <param name="dirPath">StorageItem directory path</param>
    /// <param name="fileExtension">Extension of files</param>
    /// <param name="option">Search option</param>
    /// <returns>Information about files can be empty</returns>
    public StorageFileInfo[] GetFilesInfo(string dirPath, string fileExtension, SearchOption option)
    {
      StorageFileInfo[] res = new StorageFileInfo[0];
      // The extension must start with a dot; ".TXT" and ".txt" match the same files.
      if(!string.IsNullOrWhiteSpace(fileExtension) && fileExtension[0] == '.')
      {
        DirectoryItem dir = GetDirectoryItem(dirPath);
        if(dir != null)
        {
          string ext = fileExtension.ToLower();
          var enRes = dir.Files.Where(x => x.Extension == ext).Select(p => new StorageFileInfo(_root.NameLower, Path.Combine(_storageDirectory, dir.DirectoryPath, p.Name), p.ModifiedUtc, p.Begin, p.End));
          if(option == SearchOption.TopDirectoryOnly)
          {
            res = enRes.ToArray();
          }
          else
          {
            // Capacity counts every file, not only matching ones, so it may be larger than needed.
            List<StorageFileInfo> list = new List<StorageFileInfo>(dir.GetFilesCount(option));
            list.AddRange(enRes);
            foreach(var item in EnumerateAllDirectory(dir))
            {
              enRes = item.Files.Where(x => x.Extension == ext).Select(p => new StorageFileInfo(_root.NameLower, Path.Combine(_storageDirectory, item.DirectoryPath, p.Name), p.ModifiedUtc, p.Begin, p.End));
              list.AddRange(enRes);
            }
            res = list.ToArray();
          }
        }
      }
      return res;
    }


    /// <summary>
    /// Get a list of files in this directory
    /// </summary>
    /// <param name="dirPath">StorageItem directory path</param>
    /// <param name="option">Search option</param>
    /// <returns>Information about files can be empty</returns>
    public string[] GetFiles(string dirPath, SearchOption option)
    {
      // Returns null, not an empty array, when the folder is not found or the item is not open.
      string[] res = null;
      DirectoryItem dir = GetDirectoryItem(dirPath);
      if(dir != null)
      {
        var enRes = dir.Files.Select(p => Path.Combine(_storageDirectory, dir.DirectoryPath, p.Name));
        if(option == SearchOption.TopDirectoryOnly)
        {
          res = enRes.ToArray();
        }
        else
        {
          List<string> list = new List<string>(dir.GetFilesCount(option));
          list.AddRange(enRes);
          foreach(var item in EnumerateAllDirectory(dir))
          {
            if(item.Files.Count > 0)
            {
              list.AddRange(item.Files.Select(p => Path.Combine(_storageDirectory, item.DirectoryPath, p.Name)));
            }
          }
          res = list.ToArray();
        }
      }
      return res;
    }


    /// <summary>
    /// Create a Stream to work with the file
    /// </summary>
    /// <param name="fileInfo">File information</param>
    /// <returns>Stream otherwise null</returns>
    public Stream GetFile(StorageFileInfo fileInfo)
    {
      Stream res = null;
      if(_state == StorageState.Open)
      {
        // Returns null unless the item is open; the reader checks the offsets.
        res = _fReader.GetFile(fileInfo);
      }
      return res;
    }


    /// <summary>
    /// Create a Stream to work with the file
    /// </summary>
    /// <param name="filePath">File path</param>
    /// <returns>Stream otherwise null</returns>
    public Stream GetFile(string filePath)
    {
      Stream res = null;
      // Yields null when closed, so the reader is only used while open.
      var fInfo = GetFileInfo(filePath);
      if(fInfo != null)
      {
        res = _fReader.GetFile(fInfo);
      }
      return res;
    }


    /// <summary>
    /// Get a list of subdirectories in this StorageDirectory
    /// </summary>
    /// <param name="dirPath">StorageItem directory path</param>
    /// <param name="option">Search option</param>
    /// <returns>List of subdirectories can be empty</returns>
    public string[] GetDirectories(string dirPath, SearchOption option)
    {
      string[] res = null;
      DirectoryItem dir = GetDirectoryItem(dirPath);
      if(dir != null)
      {
        var enRes = dir.Directories.Select(p => Path.Combine(_storageDirectory, dir.DirectoryPath, p.Name));
        if(option == SearchOption.TopDirectoryOnly)
        {
          res = enRes.ToArray();
        }
        else
        {
          // Fixed starting capacity; the list grows as needed.
          List<string> list = new List<string>(100);
          list.AddRange(enRes);
          foreach(var item in EnumerateAllDirectory(dir))
          {
            list.AddRange(item.Directories.Select(p => Path.Combine(_storageDirectory, item.DirectoryPath, p.Name)));
          }
          res = list.ToArray();
        }
      }
      return res;
    }
    #endregion 


    #region IDispose
    /// <summary>
    /// Free resource of StorageItem
    /// </summary>
    public void Dispose()
    {
      Close(false);
    }
    #endregion


    #region Private methodds
    /// <summary>
    /// Find directory by path
    /// </summary>
    /// <param name="dirPath">Directory path</param>
    /// <returns>If found, returns the directory item otherwise returns null</returns>
    private DirectoryItem GetDirectoryItem(string dirPath)
    {
      DirectoryItem res = null;
      // Relative paths resolve against the process working folder.
      dirPath = Path.GetFullPath(dirPath);
      string[] pItems = GetPathItems(dirPath);
      // The first path part must be the root name in lower case.
      if(pItems != null && pItems.Length > 0 && pItems[0] == _root.NameLower)
      {
        if(pItems.Length == 1)
        {
          res = _root;
        }
        else
        {
          res = GetDirectoryItem(_root, pItems, 1);
        }
      }
      return res;
    }


    private DirectoryItem GetDirectoryItem(DirectoryItem item, string[] pItems, int curInd)
    {
      DirectoryItem res = null;

      // Walks one path part per call; names match in lower case.
      item = item.Directories.FirstOrDefault(p => p.NameLower == pItems[curInd]);
      if(item != null)
      {
        // Advances to the next part and stops when none are left.
        if(pItems.Length == ++curInd)
        {
          res = item;
        }
        else
        {
          res = GetDirectoryItem(item, pItems, curInd);
        }
      }
      return res;
    }


    private string[] GetPathItems(string dirPath)
    {
      string[] res = null;
      // Returns null while the item is not open, which turns every lookup into not found.
      if(_state == StorageState.Open)
      {
        if(!string.IsNullOrWhiteSpace(dirPath))
        {
          string strPath = dirPath.ToLower();
          // Example: root folder "c:\data\" and path "c:\data\pack\a" leave "pack\a", split into
          // "pack" and "a".
          if(strPath.StartsWith(_rootDirectoryLower))
          {
            strPath = strPath.Substring(_rootDirectoryLower.Length);
            // Only a prefix check, so "packx" passes here and fails the exact compare later.
            if(!string.IsNullOrEmpty(strPath) && strPath.StartsWith(_root.NameLower))
            {
              res = strPath.Split(_dirSeparator, StringSplitOptions.RemoveEmptyEntries);
            }
          }
        }
      }
      return res;
    }


    /// <summary>
    /// Yields every folder below the given one, depth first, excluding the given one itself.
    /// </summary>
    private IEnumerable<DirectoryItem> EnumerateAllDirectory(DirectoryItem first)
    {
      foreach(var item in first.Directories)
      {
        yield return item;

        foreach(var p in EnumerateAllDirectory(item))
        {
          yield return p;
        }
      }
    }
    #endregion
  }
}
