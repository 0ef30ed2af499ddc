namespace FileStorage
{
  /// <summary>
  /// StorageItem type 
  /// </summary>
  public enum StorageItemType
  {
    /// <summary>
    /// Unknown type
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// StorageItem is completely located in RAM
    /// </summary>
    InMemory,

    /// <summary>
    /// StorageItem files are compressed
    /// </summary>
    Zipped,

    /// <summary>
    /// StorageItem all data stored on disk and read on request
    /// </summary>
    Frugal
  }
}
