/*
 * Describes one stored file: its name, plus lowercased name and extension for case-insensitive
 * lookups, its modification time, its flags and the inclusive Begin and End byte positions of its
 * data.
 */
using System;
using System.IO;


namespace FileStorage
{
  [Serializable]
  internal class FileItem
  {
    private uint _flags;
    private long _begin;
    private long _end;
    private string _name = string.Empty;
    private string _nameLower = string.Empty;
    private string _extension = string.Empty;
    private DateTime _modifiedUtc = DateTime.MinValue;

    protected FileItem()
    {
    }


    public FileItem(string fileName, DateTime modifiedUtc, uint flag)
    {
      _name = fileName;
      _nameLower = _name.ToLower();
      // Path.GetExtension keeps the leading dot, so a.TXT yields .txt, which matches StorageItem's
      // extension filter that requires the dot.
      _extension = System.IO.Path.GetExtension(_name).ToLower();
      _modifiedUtc = modifiedUtc;
      _flags = flag;
    }


    public string Name => _name;


    public uint Flags => _flags;


    public string NameLover => _nameLower;


    public string Extension => _extension;


    public DateTime ModifiedUtc => _modifiedUtc;


    public long Begin 
    {
      get { return _begin; }
      set { _begin = value; }
    }


    public long End
    {
      get { return _end; }
      set { _end = value; }
    }
  }
}
