/*
 * Public description of one stored file, created only inside the assembly. Its byte range stays
 * internal, so callers pass the object back to get a stream.
 */
using System;


namespace FileStorage
{
  public class StorageFileInfo
  {
    private long _begin;
    private long _end;
    private string _fullName = string.Empty;
    private DateTime _creationTimeUtc = DateTime.MinValue;
    private string _storageName = string.Empty;

    protected StorageFileInfo()
    {
    }


    internal StorageFileInfo(string storageName, string fullName, DateTime creationTimeUtc, long begin, long end)
    {
      _storageName = storageName;
      _fullName = fullName;
      _creationTimeUtc = creationTimeUtc;
      _begin = begin;
      _end = end;
    }


    public string StorageName => _storageName;


    public string FullName => _fullName;


    public DateTime CreationTimeUtc => _creationTimeUtc;


    internal long Begin => _begin;


    internal long End => _end;


    /// <summary>
    /// End is inclusive, so Begin 100 and End 149 give a Length of 50.
    /// </summary>
    public long Length => _end - _begin + 1;
  }
}
