using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Linq;

namespace BribeRel
{
    public class FileLogger : IDisposable, IBribeRel
    {
        private readonly string _pathFileName = string.Empty;
        private string _lastErrorMessage = string.Empty;
        private readonly object _lockObj = new object();
        private readonly Int64 _maxLength;
        private UInt32 _logFlags;
        private StreamWriter _fs;

        /// <summary> 
        /// Конструктор. Создает потокобезопасный файл-логгер с максимальным размером 1 Мбайт.
        /// </summary>
        /// <param name="logFilePath">Путь к файлу-логу</param>
        public FileLogger(String logFilePath)
        : this(logFilePath, UInt32.MaxValue)
        {
        }

        /// <summary> 
        /// Конструктор. Создает потокобезопасный файл-логгер.
        /// </summary>
        /// <param name="logFilePath">Путь к файлу-логу</param>
        /// <param name="maxFileLength">Максимальный размер файла при превышении которого файл переименовывается в .bak</param>
        public FileLogger(String logFilePath, Int64 maxFileLength)
        : this(logFilePath, UInt32.MaxValue, maxFileLength)
        {
        }

        /// <summary> 
        /// Конструктор. Создает потокобезопасный файл-логгер с максимальным размером 1 Мбайт.
        /// </summary>
        /// <param name="logFilePath">Путь к файлу-логу</param>
        /// <param name="flags">Флаги</param>
        public FileLogger(String logFilePath, UInt32 flags)
        : this(logFilePath, flags, 1024000)
        {
        }

        /// <summary> 
        /// Конструктор. Создает потокобезопасный файл-логгер.
        /// </summary>
        /// <param name="logFilePath">Путь к файлу-логу</param>
        /// <param name="flags">Флаги определяют, какие сообщения должны записываться в лог.</param>
        /// <param name="maxFileLength">Максимальный размер файла при превышении которого файл переименовывается в .bak</param>
        public FileLogger(String logFilePath, UInt32 flags, Int64 maxFileLength)
        {
            _pathFileName = Path.GetFullPath(logFilePath);
            _logFlags = flags;
            _maxLength = maxFileLength > 0 ? maxFileLength : 1024000; // по умолчанию 1 Мбайт

            try
            {
                String folder = Path.GetDirectoryName(_pathFileName);
                if (!Directory.Exists(folder))
                {
                    CreateFolder(folder);
                }

                // create file and size it as needed
                if (File.Exists(_pathFileName))
                {
                    SetFileAccessToEveryoneAsNeeded(_pathFileName);
                    if (CreateBackupAsNeeded(_pathFileName, null))
                    {
                        CreateFile(_pathFileName);
                    }
                }
                else
                {
                    CreateFile(_pathFileName);
                }


                // Create the file.
                _fs = new StreamWriter(new FileStream(_pathFileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite, 1024));
            }
            catch (Exception ex)
            {
                _lastErrorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Флаги определяют, какие сообщения должны записываться в лог.
        /// </summary>
        public UInt32 LogFlags
        {
            get { return _logFlags; }
            set { _logFlags = value; }
        }

        /// <summary>
        /// Если ошибок нет, то пустая строка. Иначе - описание последней ошибки.
        /// </summary>
        public string LastErrorMessage
        {
            get { return _lastErrorMessage; }
        }

        /// <summary>
        /// Записать в лог сообщение с указанным типом в соответствии с флагами, указанными в конструкторе.
        /// Каждая запись начинается с информации о дате записи в формате: [dd.mm.yyyy hh:mm:ss]
        /// После даты идет символ табуляции и само сообщение.
        /// </summary>
        /// <param name="flag">Флаг и тип сообщения. На уровне класса не проверяются пересечения.</param>
        /// <param name="message">Сообщение</param>
        public void Save(uint flag, string message)
        {
            var tmp = string.Format("{0:dd.MM.yyyy HH:mm:ss}\t{1}" + "\r\n", DateTime.Now, message);
            lock (_lockObj)
            {
                if ((flag & _logFlags) != 0)
                {
                    SaveImp(tmp);
                }
            }
        }

        /// <summary>
        /// Записать в лог сообщение без указания типа. Принудительно записывается в лог.
        /// Каждая запись начинается с информации о дате записи в формате: [dd.mm.yyyy hh:mm:ss]
        /// После даты идет символ табуляции и само сообщение.
        /// </summary>
        /// <param name="message">Сообщение</param>
        public void Save(string message)
        {
            var tmp = string.Format("{0:dd.MM.yyyy HH:mm:ss}\t{1}" + "\r\n", DateTime.Now, message);
            lock (_lockObj)
            {
                SaveImp(tmp);
            }
        }

        /// <summary>
        /// Закрывает файл лога.
        /// </summary>
        public void Dispose()
        {
            _fs?.Close();
        }

        private void SaveImp(string message)
        {
            try
            {
                _lastErrorMessage = string.Empty;
                if (CreateBackupAsNeeded(_pathFileName, _fs))
                {
                    CreateFile(_pathFileName);
                }
                // A writer closed by the rotation or by an earlier failure is opened again.
                if (_fs?.BaseStream == null)
                {
                    _fs = new StreamWriter(new FileStream(_pathFileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite, 1024));
                }

                _fs.Write(message);
                _fs.Flush();
            }
            catch (Exception ex)
            {
                _lastErrorMessage = ex.Message;
                Dispose();
            }
        }

        private void CreateFolder(string path)
        {
            // create log folder
            Directory.CreateDirectory(path);

            // The following part adds access for all users (folder ACLs exist only on Windows)
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;
            var everyone = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null)
                                                  , FileSystemRights.FullControl
                                                  , InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit
                                                  , PropagationFlags.NoPropagateInherit
                                                  , AccessControlType.Allow);

            var s = Directory.GetAccessControl(path);
            s.AddAccessRule(everyone);
            Directory.SetAccessControl(path, s);
        }

        private void CreateFile(string pathFileName)
        {
            using (File.Create(pathFileName))
            { }
            SetFileAccessToEveryoneAsNeeded(pathFileName);
        }

        private bool CreateBackupAsNeeded(string pathFileName, StreamWriter fs)
        {
            var fileInfo = new FileInfo(_pathFileName);
            if (fileInfo.Length > _maxLength)
            {
                try
                {
                    if (fs != null)
                    {
                        fs.Flush();
                        fs.Close();
                    }
                    fileInfo.MoveTo(_pathFileName + "_" + DateTime.Now.ToString("yyyy.MM.dd_HH-mm-ss") + ".bak");
                }
                catch (Exception ex)
                {
                    _lastErrorMessage = ex.Message;
                    return false;
                }

                return true;
            }

            return false;
        }

        private void SetFileAccessToEveryoneAsNeeded(string pathFileName)
        {
            // set file access for Everyone (file ACLs exist only on Windows)
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;
            var everyone = File.GetAccessControl(pathFileName, AccessControlSections.Access)
                                            .GetAccessRules(true, true, typeof(SecurityIdentifier))
                                            .Cast<FileSystemAccessRule>().FirstOrDefault(p => p.IdentityReference.Value == "S-1-1-0");

            if (everyone == null || everyone.AccessControlType != AccessControlType.Allow || !everyone.FileSystemRights.HasFlag(FileSystemRights.FullControl))
            {
                var f = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null)
                                                        , FileSystemRights.FullControl
                                                        , AccessControlType.Allow);

                var s = File.GetAccessControl(pathFileName);
                s.AddAccessRule(f);
                File.SetAccessControl(pathFileName, s);
            }
        }
    }
}
