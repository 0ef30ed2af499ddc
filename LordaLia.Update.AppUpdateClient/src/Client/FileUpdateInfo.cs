using System;

namespace LordaLia.Update.Client
{
    /// <summary>
    /// A file of a file group saved in the download folder.
    /// </summary>
    public class FileUpdateInfo
    {
        public FileUpdateInfo(DateTime fileDate, bool saved, string fileId, string filePath)
        {
            FileDate = fileDate;
            Saved = saved;
            FileId = fileId;
            FilePath = filePath;
        }

        public DateTime FileDate { get; }
        public bool Saved { get; }
        public string FileId { get; }
        public string FilePath { get; }
        public string ErrorMessage { get; set; }
    }
}
