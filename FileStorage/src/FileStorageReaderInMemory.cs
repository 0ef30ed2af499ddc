/*
 * Serves stored files from one byte array holding all file data, and wraps each requested range in
 * a read-only MemoryStream over that same array.
 */
using System.IO;
using System.IO.MemoryMappedFiles;


namespace FileStorage
{
  internal class FileStorageReaderInMemory : IFileStorageReader
  {
    private byte[] _filesBuf;

    protected FileStorageReaderInMemory()
    {
    }


    public FileStorageReaderInMemory(byte[] filesBuf)
    {
      _filesBuf = filesBuf;
    }


    public long SizeFiles => _filesBuf.Length;


    public Stream GetFile(StorageFileInfo fileInfo)
    {
      Stream res = null;
      if(fileInfo != null && fileInfo.Begin <= fileInfo.End && 0 <= fileInfo.Begin && fileInfo.End < _filesBuf.Length)
      {
        // The inclusive range Begin 4 to End 7 becomes a 4-byte stream starting at index 4.
        res = new MemoryStream(_filesBuf, (int)fileInfo.Begin, (int)(fileInfo.End - fileInfo.Begin + 1), false, true);
      }
      return res;
    }


    public void Close()
    {
      _filesBuf = null;
    }
  }
}
