/*
 * A directory tree node that holds its child directories, its files, a parent link and a path
 * relative to the root. StorageItem finds nodes by matching lowercased path segments against
 * NameLower.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;


namespace FileStorage
{
  [Serializable]
  internal class DirectoryItem
  {
    private DirectoryItem _parent;
    private string _name =  string.Empty;
    private string _nameLower = string.Empty;
    private string _directoryPath = string.Empty;
    private List<DirectoryItem> _directories;
    private List<FileItem> _files;
    private long _posDirEntry;

    protected DirectoryItem()
    {
    }


    public DirectoryItem(string name, int dirsCapacity, int filesCapacity)
    {
      _name = name;
      // The lowercased copy lets lookups compare names without regard to case.
      _nameLower = _name.ToLower();
      _directories = new List<DirectoryItem>(dirsCapacity);
      _files = new List<FileItem>(filesCapacity);
    }


    public string Name => _name;


    public string NameLower => _nameLower;


    public DirectoryItem Parent
    {
      get { return _parent; }
      set { _parent = value; }
    }


    public string DirectoryPath
    {
      get { return _directoryPath; }
      set { _directoryPath = value; }
    }


    public long PosDirEntry
    {
      get { return _posDirEntry; }
      set { _posDirEntry = value; }
    }


    public List<DirectoryItem> Directories => _directories;


    public List<FileItem> Files => _files;


    public void AddDirectory(DirectoryItem directory)
    {
      // The child's path is computed from this node's path at the moment of adding and is never
      // refreshed, so a node must be attached before it gets children; under the root, whose path
      // is empty, a child named a gets path a.
      directory.DirectoryPath = System.IO.Path.Combine(_directoryPath, directory.Name);
      directory.Parent = this;
      _directories.Add(directory);
    }


    public int GetFilesCount(SearchOption option)
    {
      int res = _files.Count;
      if(option == System.IO.SearchOption.AllDirectories)
      {
        // Each child's recursive count is added to res inside the lambda, and the value Sum
        // returns is discarded; with 2 files here and subtrees holding 3 and 1, the result is 6.
        _directories.Sum(p => { res += p.GetFilesCount(option); return res; });
      }
      return res;
    }
  }
}
