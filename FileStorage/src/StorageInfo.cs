/*
 * A read-only summary of an opened storage: file path, version, type, state, directory and file
 * counts, total file data size and SizeFAT. Private setters fix every value at construction;
 * StorageItem builds it once while open and caches it, so State reports the state at that moment.
 */
using System;

namespace FileStorage
{
  public class StorageInfo
  {
    protected StorageInfo()
    {
    }


    public StorageInfo(string storageFile,
                       Version version,
                       StorageItemType storageType,
                       StorageState state, 
                       int directoriesCount,
                       int filesCount,
                       long sizeFiles,
                       long sizeFAT)
    {
      StorageFile = storageFile;
      Version = version;
      StorageType = storageType;
      State = state;
      DirectoriesCount = directoriesCount;
      FilesCount = filesCount;
      SizeFiles = sizeFiles;
      SizeFAT = sizeFAT;
    }


    public string StorageFile
    {
      get;
      private set;
    }


    public Version Version
    {
      get;
      private set;
    }


    public StorageItemType StorageType
    {
      get;
      private set;
    }


    public int DirectoriesCount
    {
      get;
      private set;
    }


    public int FilesCount
    {
      get;
      private set;
    }


    public long SizeFiles
    {
      get;
      private set;
    }


    public long SizeFAT
    {
      get;
      private set;
    }

    
    public StorageState State
    {
      get;
      private set;
    }
  }
}
