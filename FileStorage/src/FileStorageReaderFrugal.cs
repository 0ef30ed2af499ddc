/*
 * Reads stored files directly from the storage file through a read-only memory map and hands out
 * one view stream per file; file positions are relative to _posBegin, where the file data starts.
 */
using System.IO;
using System.IO.MemoryMappedFiles;


namespace FileStorage
{
  internal class FileStorageReaderFrugal : IFileStorageReader
  {
    private MemoryMappedFile _mapFile;
    private long _posBegin;
    private long _sizeFiles;

    protected FileStorageReaderFrugal()
    {
    }


    public FileStorageReaderFrugal(string storageFilePath, long posBegin, long sizeFiles)
    {
      _posBegin = posBegin;
      _sizeFiles = sizeFiles;
      _mapFile = MemoryMappedFile.CreateFromFile(storageFilePath, FileMode.Open, null, 0, MemoryMappedFileAccess.Read);
    }


    public long SizeFiles => _sizeFiles;


    public Stream GetFile(StorageFileInfo fileInfo)
    {
      Stream res = null;
      // Begin and End are inclusive, so Begin 0 and End 9 with _posBegin 64 give a 10-byte view at
      // offset 64; any out-of-range or reversed pair yields null.
      if(fileInfo != null && fileInfo.Begin <= fileInfo.End && 0 <= fileInfo.Begin && fileInfo.End < _sizeFiles)
      {
        res = _mapFile.CreateViewStream(fileInfo.Begin + _posBegin, fileInfo.Length, MemoryMappedFileAccess.Read);
      }
      return res;
    }


    public void Close()
    {
      if(_mapFile != null)
      {
        _mapFile.Dispose();
        _mapFile = null;
      }
    }
  }
}
