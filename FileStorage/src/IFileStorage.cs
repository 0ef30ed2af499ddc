using System;
using System.IO;
using System.Collections.Generic;


namespace FileStorage
{
  /// <summary>
  /// Virtual storage file interface
  /// </summary>
  public interface IFileStorage : IDisposable
  {
    /// <summary>
    /// StorageDirectory root directory
    /// </summary>
    string StorageDirectory
    {
      get;
    }

    /// <summary>
    /// Name of root directory in lower case
    /// </summary>
    string StorageNameLower
    {
      get;
    }

    /// <summary>
    /// Type of StorageItem
    /// </summary>
    StorageItemType StorageType
    {
      get;
    }

    /// <summary>
    /// Get status of FileStorage 
    /// </summary>
    StorageState State
    {
      get;
    }

    /// <summary>
    /// Information on the last error
    /// </summary>
    string ErrorMsg
    {
      get;
    }

    /// <summary>
    /// Open StorageItem
    /// </summary>
    /// <returns>If successful - true, otherwise - false</returns>
    bool Open();

    
    /// <summary>
    /// Close StorageItem
    /// </summary>
    void Close(bool gcCollect = false);


    /// <summary>
    /// Gets a value indicating if FileStorage is empty
    /// </summary>
    /// <returns>ture - empty, false - is not empty</returns>
    bool IsEmpty();


    /// <summary>
    /// Get a list of information about StorageItem
    /// </summary>
    /// <returns>list of StorageItem information</returns>
    List<StorageInfo> GetStorageInfo();


    /// <summary>
    /// Get file information
    /// </summary>
    /// <param name="filePath">File path</param>
    /// <returns>If the file exists - file information otherwise - null</returns>
    StorageFileInfo GetFileInfo(string filePath);

    /// <summary>
    /// Get a list of files in this directory
    /// </summary>
    /// <param name="dirPath">StorageItem directory path</param>
    /// <param name="option">Search option</param>
    /// <returns>Information about files can be empty</returns>
    StorageFileInfo[] GetFilesInfo(string dirPath, SearchOption option);

    /// <summary>
    /// Get a list of files of the specified extension in this directory
    /// </summary>
    /// <param name="dirPath">StorageItem directory path</param>
    /// <param name="fileExtension">Extension of files</param>
    /// <param name="option">Search option</param>
    /// <returns>Information about files can be empty</returns>
    StorageFileInfo[] GetFilesInfo(string dirPath, string fileExtension, SearchOption option);

    /// <summary>
    /// Get a list of file paths in this directory
    /// </summary>
    /// <param name="dirPath">StorageItem directory path</param>
    /// <param name="option">Search option</param>
    /// <returns>file paths can be empty</returns>
    string[] GetFiles(string dirPath, SearchOption option);

    /// <summary>
    /// Create a Stream to work with the file
    /// </summary>
    /// <param name="fileInfo">File information</param>
    /// <returns>Stream otherwise null</returns>
    Stream GetFile(StorageFileInfo fileInfo);

    /// <summary>
    /// Create a Stream to work with the file
    /// </summary>
    /// <param name="filePath">File path</param>
    /// <returns>Stream otherwise null</returns>
    Stream GetFile(string filePath);

    /// <summary>
    /// Get a list of subdirectories in this StorageDirectory
    /// </summary>
    /// <param name="dirPath">StorageItem directory path</param>
    /// <param name="option">Search option</param>
    /// <returns>List of subdirectories can be empty</returns>
    string[] GetDirectories(string dirPath, SearchOption option);
  }
}
