/*
 * Recovers a database file whose data version does not suit the version the application expects.
 * FileRestore searches a Restore folder beside the file for a saved copy tagged with the wanted
 * version and backs up the current file when its version is known. It then copies the saved copy
 * over the file or, when there is none, converts the open database in place. If neither works it
 * copies the installation file. Failures are logged and returned as false rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.Serialization;

namespace LordaLia.SelmeRio.Model.DataModel
{
    internal static class UserDataTools
    {
        /// <summary>
        /// Проверка совместимости версии базы данных с файлом состовов АСУТР
        /// </summary>
        /// <remarks>Если мажорная и минорная версии сопадают с мажорной и минорной версией файла состава то совместимы</remarks>
        public static bool VersionCheck(Db db, Version versionMin) => db.DataVersion != null && versionMin.Major == db.DataVersion.Major && versionMin.Minor == db.DataVersion.Minor;


        /// <summary>
        /// Восстановить фоайл базы данных
        /// </summary>
        public static bool FileRestore(Db db, Version version)
        {

            // Work goes ahead when the connection is closed, whatever the version, or when it is
            // open with a known version that fails VersionCheck. VersionCheck compares only major
            // and minor, so 1.1.5 and 1.1 pass.
            if (db == null || version == null || (db.ConnectionDb.State != ConnectionState.Closed && (db.DataVersion == null || VersionCheck(db, version))))
            {
                return false;
            }

            bool isRestore = false;

            try
            {
                string path = db.PathName;
                string fileName = Path.GetFileName(path);

                var dbFile = new FileInfo(path);
                // The current length goes to FindFileSaved so a saved copy of exactly that size is
                // passed over; a missing file gives 0, which turns the filter off.
                long fileLengthNotEqual = dbFile.Exists ? dbFile.Length : 0;

                // ищем подходящий файл в РЕЗЕРВАХ
                FileInfo fileToRestore = FindFileSaved(path, version, fileLengthNotEqual);

                // The search above runs before DbBackup, so the copy made here is never chosen as
                // the restore source.
                if (db.DataVersion != null)
                {
                    DbBackup(path, db.DataVersion);

                    if (fileToRestore != null)
                    {
                        // закроем соединение с файлом БД, чтобы снять блокирование   
                        db.ConnectionClose();
                        fileToRestore.CopyTo(path, true);

                        App.LogSave(App.AppLoggingEnum.ApplicationWarning, "DbModel_Restore", $"File {fileName} was restored from {fileToRestore.FullName}");                        
                        isRestore = true;

                    }
                    else
                    {
                        // Conversion runs through transactions on db.ConnectionDb, so the
                        // connection is closed only after it returns, whether it succeeded or not.
                        isRestore = ConvertToVersion(db, version);
                        db.ConnectionClose();
                    }
                }
                else
                {
                    // закроем соединение с файлом БД, чтобы снять блокирование
                    db.ConnectionClose();

                    // With no known version the current file gets no backup, and only a saved copy
                    // or the installation file can replace it.
                    if (fileToRestore != null)
                    {
                        fileToRestore.CopyTo(path, true);

                        App.LogSave(App.AppLoggingEnum.ApplicationWarning, "DbModel_Restore", $"File {fileName} was restored from {fileToRestore.FullName}");
                        isRestore = true;
                    }
                }

                //  теперь попробуем файл установки
                if (!isRestore)
                {

                    // Last resort whenever nothing above succeeded, including a failed conversion:
                    // for data.db the source is data.db.inst in App.AppCnf.PathDbFiles. If that
                    // copy throws, the catch below makes the result false.
                    File.Copy(Path.Combine(App.AppCnf.PathDbFiles, $"{fileName}.inst"), path, true);

                    App.LogSave(App.AppLoggingEnum.ApplicationWarning, "DbModel_Restore", $"File {fileName} was restored from {fileName}.inst");
                    isRestore = true;
                }
            }
            catch (Exception ex)
            {
                // An exception reaching here, such as a failed file copy, is logged twice as
                // critical and yields false; the connection may already be closed.
                App.LogSave(App.AppLoggingEnum.ApplicationCritical, "DbModel_Recovery", ex.Message);
                App.LogSave(App.AppLoggingEnum.ApplicationCritical, "DbModel_Recovery", $"File {Path.GetFileName(db.PathName)} is not restored.");

                isRestore = false;
            }

            return isRestore;
        }


        /// <summary>
        /// Создает резерваную копию Базы Данных
        /// </summary>
        private static void DbBackup(string dbPath, Version dbVersion)
        {
            // Errors are only logged, so FileRestore carries on even when no backup was written.
            try
            {
                string dbExt = Path.GetExtension(dbPath);
                string dbName = Path.GetFileNameWithoutExtension(dbPath);
                string dbPathDir = Path.GetDirectoryName(dbPath);

                App.LogSave(App.AppLoggingEnum.ApplicationInfo, "DbModel_Backup", $"File {dbName}{dbExt} start backup");

                string pathSave = Path.Combine(dbPathDir, "Restore");

                if (!Directory.Exists(pathSave))
                {
                    Directory.CreateDirectory(pathSave);
                }

                // Gives name#Ver<version>#<timestamp><ext>, the layout FindFileSaved matches.
                // Matching uses the exact Version.ToString text, so a copy tagged 1.1.0 is not
                // found by a search for 1.1. A null version leaves an empty tag.
                string newFileName = dbName + "#Ver"
                                        + (dbVersion == null ? string.Empty : dbVersion.ToString()) + "#"
                                        + $"{DateTime.Now:yyyy.MM.dd-hh-mm-ss}{dbExt}";

                pathSave = Path.Combine(pathSave, newFileName);
                File.Copy(dbPath, pathSave, true);

                App.LogSave(App.AppLoggingEnum.ApplicationInfo, "DbModel_Backup", $"File {dbName}{dbExt} backuped as {newFileName}");
            }
            catch (Exception ex)
            {
                App.LogSave(App.AppLoggingEnum.ApplicationCritical, "DbModel_Backup", ex.Message);
            }
        }


        /// <summary>
        /// Первый подходящий файл в папке RESTORE по версии
        /// </summary>
        private static FileInfo FindFileSaved(string dbPath, Version version, long notEqualSize)
        {
            FileInfo findFile = null;

            try
            {
                string dbExt = Path.GetExtension(dbPath);
                string dbName = Path.GetFileNameWithoutExtension(dbPath);

                DirectoryInfo dir = new DirectoryInfo(Path.Combine(Path.GetDirectoryName(dbPath), "Restore"));

                if (dir.Exists)
                {
                    // The search uses the requested version, and the newest creation time comes
                    // first, so the latest usable copy wins.
                    List<FileInfo> lstFiles = dir.GetFiles($"{dbName}#Ver{version}#*{dbExt}")
                                                    .OrderByDescending(p => p.CreationTime)
                                                    .ToList();
                    foreach (FileInfo file in lstFiles)
                    {
                        // Example: current file 40960 bytes, matches newest first of 40960 and
                        // 36864 bytes; the first is skipped and the second returned. A
                        // notEqualSize of 0 takes the newest match.
                        if (notEqualSize == 0 || file.Length != notEqualSize)
                        {
                            findFile = file;
                            break;
                        }
                    }
                }
            }
            catch 
            {
                findFile = null;                
            }

            return findFile;
        }






        /// <summary>
        /// Конвертация БД в любую версию по порядку между типовыми версиями
        /// </summary>
        private static bool ConvertToVersion(Db db, Version toVersion)
        {

            if (db == null || db.DataVersion == null)
            {
                return false;
            }

            bool isConvert = false;
            string path = db.PathName;

            try
            {

                App.LogSave(App.AppLoggingEnum.ApplicationInfo, "DbModel_Recovery", $"File {Path.GetFileName(path)} start converting");

                // Only the 1.0.x to 1.1.x step exists; any other pair leaves isConvert false and
                // is logged as a failure.
                if (toVersion.Major == 1 && toVersion.Minor == 1 && db.DataVersion.Major == 1 && db.DataVersion.Minor == 0)
                {
                    isConvert = Convert1m0To1m1(db);
                }

                if (isConvert)
                {
                    App.LogSave(App.AppLoggingEnum.ApplicationInfo, "DbModel_Recovery", $"File {Path.GetFileName(path)} was successfully converted to version {toVersion}");
                }
                else
                {
                    App.LogSave(App.AppLoggingEnum.ApplicationCritical, "DbModel_Recovery", $"File conversion {Path.GetFileName(path)} to version {toVersion} is not successful");
                }
            }
            catch (Exception ex)
            {
                // Exceptions rethrown by Convert1m0To1m1 after its rollback end here and become
                // false.
                App.LogSave(App.AppLoggingEnum.ApplicationCritical, "DbModel_Recovery", ex.Message);
                App.LogSave(App.AppLoggingEnum.ApplicationCritical, "DbModel_Recovery", $"File conversion {Path.GetFileName(path)} to version {toVersion} is not successful");
                isConvert = false;
            }

            return isConvert;
        }



        /// <summary>
        /// Конвертация БД v1.0.x в v1.1.x 
        /// </summary>
        private static bool Convert1m0To1m1(Db db)
        {
            // Inside the outer transaction t, an inner transaction first adds three columns to
            // ConsUser. Every row is then reread, its serialized ConsLight rewritten with culture
            // ru-RU, and the new columns filled from it. Finally DataVersion is set to 1.1 and t
            // committed.
            bool isConvert = false;
            DbTransaction t = null;

            try
            {
                using (t = db.ConnectionDb.BeginTransaction())
                {
                    using (var cmd1 = db.ConnectionDb.CreateCommand())
                    using (var cmd2 = db.ConnectionDb.CreateCommand())
                    {
                        // добавим новые поля
                        using (var t2 = db.ConnectionDb.BeginTransaction())
                        {
                            try
                            {
                                // The columns must exist before the update below writes them; a
                                // failure rolls back t2 and rethrows to the outer catch.
                                cmd2.CommandText = "ALTER TABLE ConsUser ADD COLUMN CultureInfoName TEXT(10)";
                                cmd2.ExecuteNonQuery();

                                cmd2.CommandText = "ALTER TABLE ConsUser ADD COLUMN DispatchKey TEXT(50) COLLATE RTRIM";
                                cmd2.ExecuteNonQuery();

                                cmd2.CommandText = "ALTER TABLE ConsUser ADD COLUMN FormationPlan INT NOT NULL ON CONFLICT FAIL DEFAULT 0";
                                cmd2.ExecuteNonQuery();
                                t2.Commit();
                            }
                            catch (Exception)
                            {
                                if (t2 != null)
                                {
                                    t2.Rollback();
                                }

                                throw;
                            }
                        }

                        // заполним новые поля
                        ConsLight consLight = null;
                        byte[] consLightArray = null;

                        // Four unnamed placeholders, in the order SerObject, CultureInfoName,
                        // DispatchKey, FormationPlan, match by index the four parameters on cmd1.
                        // The trailing rowid= lets each row id be appended.
                        string s = Db.GetUpdateStringUnnamed("ConsUser", new[] { "SerObject", "CultureInfoName", "DispatchKey", "FormationPlan" }, "rowid=");
                        Db.SetParameters(cmd1, 4);

                        cmd2.CommandText = "SELECT rowid, * FROM ConsUser";
                        using (var r = cmd2.ExecuteReader())
                        {
                            while (r.Read())
                            {
                                // This cast sits outside the per-row try, so a row whose SerObject
                                // is not a byte array aborts the whole conversion through the
                                // outer catch.
                                var serObject = (byte[])r["SerObject"];
                                try
                                {
                                    using (MemoryStream ms = new MemoryStream(serObject, false))
                                    {
                                        consLight = (ConsLight)new System.Runtime.Serialization.DataContractSerializer(typeof(ConsLight)).ReadObject(ms);
                                    }

                                    consLight.CultureName = "ru-RU";

                                    using (MemoryStream ms = new MemoryStream())
                                    {
                                        new System.Runtime.Serialization.DataContractSerializer(typeof(ConsLight)).WriteObject(ms, consLight);
                                        consLightArray = ms.ToArray();
                                    }


                                    cmd1.CommandText = $"{s}{(long)r["rowid"]}";
                                    cmd1.Parameters[0].Value = consLightArray;
                                    cmd1.Parameters[1].Value = "ru-RU";
                                    cmd1.Parameters[2].Value = consLight.Dispatch.DispatchKey;
                                    cmd1.Parameters[3].Value = consLight.RouteHeader.TypeFormation.Value;
                                    cmd1.ExecuteNonQuery();
                                }
                                catch
                                {
                                    // A failure for one row, in deserializing, reading Dispatch or
                                    // RouteHeader, or updating, skips only that row; its new
                                    // columns keep their defaults, FormationPlan being 0.
                                    continue;
                                }
                            }
                        }

                        // The result depends only on writing DataVersion, and t is committed even
                        // if that write reports false.
                        isConvert = Db.SetPropertyValue(db.ConnectionDb, "DataVersion", new Version(1, 1).ToString());
                        t.Commit();
                    }
                }
            }
            catch 
            {
                // Any error rolls back the outer transaction and rethrows to ConvertToVersion.
                if (t != null)
                {
                    t.Rollback();
                }

                throw;
            }

            return isConvert;
        }






    }
}
