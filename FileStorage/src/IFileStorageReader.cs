using System.IO;


namespace FileStorage
{
  /// <summary>
  /// File storage interface
  /// </summary>
  internal interface IFileStorageReader
  {
    /// <summary>
    /// Get size of all files in bytes
    /// </summary>
    long SizeFiles
    {
      get;
    }

    /// <summary>
    /// Get a stream to read file
    /// </summary>
    /// <param name="fileInfo">file information</param>
    /// <returns>If successful - a stream, otherwise - a null</returns>
    Stream GetFile(StorageFileInfo fileInfo);

    /// <summary>
    /// Close FileStorage
    /// </summary>
    void Close();

  }
}
