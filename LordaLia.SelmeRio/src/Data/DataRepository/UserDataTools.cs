/*
 * Brings a SQLite data file back to a usable structure when its stored DataVersion differs from
 * the expected one in major or minor part. FileRestore decides whether to act and copies the
 * current file into a "Restore" subfolder. It then replaces the file with the newest backup saved
 * for the target version, or converts it in place (only 1.0 to 1.1 has a converter). As a last
 * resort it copies "<name>.inst" from App.AppCnf.PathDbFiles. Each step is logged through
 * App.LogSave, and errors are logged or swallowed rather than thrown to the caller. Whenever the
 * recovery block runs to its end, the SQLiteDb connection is closed and must be reopened by the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using LordaLia.SelmeRio.Model.Serialization;

namespace LordaLia.SelmeRio.Data.DataRepository
{
    internal static class UserDataTools
    {
        /// <summary>
        /// Возвращает true, если мажорная и минорная части версий совпадают.
        /// </summary>
        public static bool VersionCheck(Version dbVer, Version versionMin)
            => dbVer != null && versionMin.Major == dbVer.Major && versionMin.Minor == dbVer.Minor;

        /// <summary>
        /// Returns true only when a replacement file was put in place or the file was converted,
        /// and false both when no recovery was needed and when it failed. VersionCheck ignores the
        /// build part, so 1.1.7 counts as matching 1.1.0 and no recovery runs.
        /// </summary>
        public static bool FileRestore(SQLiteDb db, Version version)
        {
            if (db == null || version == null)
                return false;

            // Для открытого файла без DataVersion или с той же мажорной и минорной частью, что и у восстанавливаемой версии, 
            // восстановление не выполняется, т.е. в ветке допускается разница только в батч части (третьей части версии).
            // для этих файлов метод будет выходить до объявления переменных, сокращая затраты.

            if (db.Connection.State == System.Data.ConnectionState.Closed || db.DataVersion != null && !VersionCheck(db.DataVersion, version))
            {
                bool result = false;
                string AppLogSource = string.Format("{0}_Recovery_{1}", db.DataContextType, nameof(FileRestore));

                // сначала сохранение файла с битой структурой во внутренней поддиректории с добавлением версии ... все это время блокируется поток
                try
                {
                    var FileName = db.PathName;
                    var ShortFileName = Path.GetFileName(FileName);

                    FileInfo fiDamaged = new FileInfo(FileName);
                    // A missing file gives size 0, which tells FindFileSaved to accept a backup of
                    // any size.
                    long sizeDamageFile = fiDamaged.Exists ? fiDamaged.Length : 0;

                    // находим файл с корректной структурой. 
                    var fiSaved = FindFileSaved(FileName, version, sizeDamageFile);

                    // A database that never opened successfully, or was closed through Close, has
                    // DataVersion null and takes the replace-only branch below.
                    if (db.DataVersion != null)
                    {
                        // скопируем файл для потомков
                        DbBackup(FileName, db.DataVersion);
                        
                        if (fiSaved != null)
                        {
                            // нашли валидный файл
                            db.Close();
                            // The copy happens after Close, so this connection no longer holds the
                            // file; CopyTo overwrites the existing file.
                            fiSaved.CopyTo(FileName, true);
                            App.LogSave(AppLoggingEnum.ApplicationWarning, AppLogSource, $"File {ShortFileName} was restored from {fiSaved.FullName}");
                            result = true;
                        }
                        else
                        {
                            // валидный файл не найден попробуем его сконвертировать
                            result = ConvertToVersion(db, version);
                            db.Close();
                        }
                    }
                    else
                    {
                        // DataVersion неопределено, пробуем просто заменить файл
                        db.Close();

                        if (fiSaved != null)
                        {
                            fiSaved.CopyTo(FileName, true);
                            App.LogSave(AppLoggingEnum.ApplicationWarning, AppLogSource, $"File {ShortFileName} was restored from {fiSaved.FullName}");
                            result = true;
                        }
                    }

                    // Reached when no saved backup was found or conversion failed. The pristine
                    // copy is expected in PathDbFiles under the full file name plus ".inst", e.g.
                    // "data.db.inst" for "data.db". If that copy throws, the catch below logs it
                    // and the method returns false.
                    if (result == false)
                    {
                        // если файла не нашлось и/или файл не конвертировался - последний урок, берем оригинал...
                        File.Copy(Path.Combine(App.AppCnf.PathDbFiles, ShortFileName + ".inst"), FileName, true);
                        App.LogSave(AppLoggingEnum.ApplicationWarning, AppLogSource,
                            $"File {ShortFileName} was restored from {ShortFileName}.inst");
                        result = true;
                    }
                }
                catch (Exception e)
                {
                    App.LogSave(AppLoggingEnum.ApplicationCritical, AppLogSource, e.Message);
                    App.LogSave(AppLoggingEnum.ApplicationCritical, AppLogSource, $"File {Path.GetFileName(db.PathName)} is not restored.");
                    result = false;
                }

                return result;
            }
            return false;
        }

        /// <summary>
        /// Copies the file into a "Restore" folder beside it, creating the folder if missing, as
        /// &lt;name&gt;#Ver&lt;version&gt;#&lt;timestamp&gt;&lt;ext&gt;. For example, data.db at
        /// version 1.0 becomes "data#Ver1.0#&lt;timestamp&gt;.db", and a null version leaves
        /// "#Ver#". Errors are only logged, so a failed backup does not stop recovery.
        /// </summary>
        private static void DbBackup(string dbPath, Version dbVersion)
        {
            string AppLogSource = $"UserData_Recovery_{nameof(DbBackup)}";

            try
            {
                string FileExt = Path.GetExtension(dbPath);
                string FileNameOnly = Path.GetFileNameWithoutExtension(dbPath);

                string path = Path.GetDirectoryName(dbPath);

                App.LogSave(AppLoggingEnum.ApplicationInfo, AppLogSource, "File " + FileNameOnly + FileExt + " start backup");

                string savingPath = Path.Combine(path, "Restore");
                if (!Directory.Exists(savingPath))
                    Directory.CreateDirectory(savingPath);

                // The timestamp is DateTime.Now in yyyy.MM.dd-hh-mm-ss form, where hh is the
                // 12-hour clock. FindFileSaved searches for this same #Ver...# layout.
                string savingName = FileNameOnly + "#Ver" + (dbVersion == null ? string.Empty : dbVersion.ToString()) + "#" + string.Format("{0:yyyy.MM.dd-hh-mm-ss}{1}", DateTime.Now, FileExt);
                savingPath = Path.Combine(savingPath, savingName);

                // скопируем файл для потомков
                File.Copy(dbPath, savingPath, true);

                App.LogSave(AppLoggingEnum.ApplicationInfo, AppLogSource, "File " + FileNameOnly + FileExt + " backuped as " + savingName);
            }
            catch (Exception ex)
            {
                App.LogSave(AppLoggingEnum.ApplicationCritical, AppLogSource, ex.Message);
            }
        }

        /// <summary>
        /// Searches the Restore folder for backups of this file saved under exactly the given
        /// version text. It returns the newest one by creation time whose size differs from
        /// notEqualSize, and a size of 0 turns that filter off. No match, or any exception, gives
        /// null.
        /// </summary>
        private static FileInfo FindFileSaved(string dbPath, Version version, long notEqualSize)
        {
            FileInfo fiSaved = null;
            try
            {
                var FileExt = Path.GetExtension(dbPath);
                var FileNameOnly = Path.GetFileNameWithoutExtension(dbPath);

                DirectoryInfo DI = new DirectoryInfo(Path.Combine(Path.GetDirectoryName(dbPath), "Restore"));

                if (DI.Exists)
                {
                    // The version is matched as text: new Version(1, 1) prints "1.1", so for
                    // data.db the pattern is "data#Ver1.1#*.db", and backups saved as 1.1.0 do not
                    // match.
                    var files = DI.GetFiles($"{FileNameOnly}#Ver{version.ToString()}#*{FileExt}");

                    foreach (FileInfo fi in files.OrderByDescending(p => p.CreationTime).ToList())
                    {
                        // A candidate with the same byte size as the current file is skipped and
                        // the next older one is tried.
                        if (notEqualSize == 0 || fi.Length != notEqualSize)
                        {
                            fiSaved = fi;
                            break;
                        }
                    }
                }
            }
            catch
            {
                fiSaved = null;
            }

            return fiSaved;
        }

        /// <summary>
        /// Dispatches on the source and target major.minor pair. Only 1.0 to 1.1 has a converter,
        /// so any other pair logs a failure and returns false. Exceptions rethrown by the converter
        /// are logged here and become false.
        /// </summary>
        private static bool ConvertToVersion(SQLiteDb db, Version toVersion)
        {
            if (db == null || db.DataVersion == null)
                return false;

            string AppLogSource = $"{db.DataContextType}_Recovery_{nameof(ConvertToVersion)}";
            string DbFile = db.PathName;

            try
            {
                App.LogSave(AppLoggingEnum.ApplicationInfo, AppLogSource, $"File {Path.GetFileName(DbFile)} start converting");

                bool r = false;

                if (toVersion.Major == 1 && toVersion.Minor == 1 && db.DataVersion.Major == 1 && db.DataVersion.Minor == 0)
                {
                    // Перевод 1.0 -> 1.1
                    r = Convert1m0To1m1(db);
                }

                if (r)
                    App.LogSave(AppLoggingEnum.ApplicationInfo, AppLogSource,
                        $"File {Path.GetFileName(DbFile)} was successfully converted to version {toVersion}");
                else
                    App.LogSave(AppLoggingEnum.ApplicationCritical, AppLogSource,
                        $"File conversion {Path.GetFileName(DbFile)} to version {toVersion} is not successful");

                return r;
            }
            catch (Exception ex)
            {
                App.LogSave(AppLoggingEnum.ApplicationCritical, AppLogSource, ex.Message);
                App.LogSave(AppLoggingEnum.ApplicationCritical, AppLogSource,
                    $"File conversion {Path.GetFileName(DbFile)} to version {toVersion} is not successful");
            }
            return false;
        }

        /// <summary>
        /// Adds three new ConsUser columns, rewrites each row's serialized ConsLight and fills the
        /// new columns from it, then records DataVersion 1.1. All of this runs in one outer
        /// transaction on the open connection, and any error rolls it back and is rethrown.
        /// </summary>
        private static bool Convert1m0To1m1(SQLiteDb db)
        {
            bool r = false;
            SQLiteTransaction tran = null;
            try
            {
                using (tran = db.Connection.BeginTransaction())
                {
                    using (var cmdUpd = new SQLiteCommand(db.Connection))
                    {
                        using (var cmdSel = new SQLiteCommand(db.Connection))
                        {
                            // Пространство имен ConsLight (1 шт на 1 маршрут)
                            // В первой версии DataVersion = 1.0 в ConsLight нет свойств CultureName, FormationPlan и DispatchKey
                            // Во второй версии DataVersion = 1.1 в ConsLight добавляются свойства CultureName, FormationPlan и DispatchKey
                            // Переход к новой модели==повышение версии базы.
                            // Для этого достаточно добавить поля, что мы и делаем и десериализовать - сериализовать

                            // обновляем таблицу ConsUser 
                            // открываем здесь транзакцию, что бы она сработала для следующей операции
                            SQLiteTransaction tran2 = null;
                            using (tran2 = db.Connection.BeginTransaction())
                            {
                                try
                                {
                                    // If any of these columns already exists, ALTER TABLE fails,
                                    // the inner transaction rolls back and the exception
                                    // propagates, aborting the whole conversion.
                                    cmdSel.CommandText = $"ALTER TABLE ConsUser ADD COLUMN CultureInfoName TEXT(10)";
                                    cmdSel.ExecuteNonQuery();

                                    cmdSel.CommandText = $"ALTER TABLE ConsUser ADD COLUMN DispatchKey TEXT(50) COLLATE RTRIM";
                                    cmdSel.ExecuteNonQuery();

                                    cmdSel.CommandText = $"ALTER TABLE ConsUser ADD COLUMN FormationPlan INT NOT NULL ON CONFLICT FAIL DEFAULT 0";
                                    cmdSel.ExecuteNonQuery();
                                    
                                    tran2.Commit();
                                }
                                catch (Exception)
                                {
                                    tran2?.Rollback();
                                    throw;
                                }
                            }

                            ConsLight cons = null;
                            byte[] bser = null;
                            // собираем текст для обновления, параметры без имен по порядку полей - 4 шт.
                            string sqlUpd = db.GetUpdateStringUnnamed("ConsUser", new[] { "SerObject","CultureInfoName", "DispatchKey", "FormationPlan" }, "rowid=");
                            // sqlUpd ends in "WHERE rowid=" with no placeholder, and each row
                            // appends its rowid as a literal. For example, rowid 7 gives "UPDATE
                            // ConsUser SET SerObject=?, CultureInfoName=?, DispatchKey=?,
                            // FormationPlan=? WHERE rowid=7", with the four unnamed parameters
                            // filled by position.
                            db.SetParameters(cmdUpd, 4);

                            // SELECT * alone does not return the rowid, which each UPDATE needs.
                            cmdSel.CommandText = $"SELECT rowid, * FROM ConsUser";
                            using (var dr = cmdSel.ExecuteReader())
                            {
                                while (dr.Read())
                                {
                                    // This cast sits outside the per-row try, so a NULL SerObject
                                    // aborts the whole conversion instead of skipping the row.
                                    byte[] bd = (byte[])dr["SerObject"];
                                    // A row whose blob does not deserialize, or whose Dispatch or
                                    // RouteHeader data is missing, is skipped by the catch below.
                                    // It keeps its old SerObject, and the new columns keep their
                                    // defaults, FormationPlan being 0.
                                    try
                                    {
                                        // десериализация 
                                        using (var MS = new MemoryStream(bd, false))
                                        {
                                            cons = (ConsLight)new DataContractSerializer(typeof(ConsLight))
                                                .ReadObject(MS);
                                        }

                                        cons.CultureName = "ru-RU";  // все что было было на русском, ничего иного быть не могло
                                        
                                        // сериализация
                                        using (var MS = new MemoryStream())
                                        {
                                            new DataContractSerializer(typeof(ConsLight))
                                                .WriteObject(MS, cons);
                                            bser = MS.ToArray();
                                        }

                                        cmdUpd.CommandText = sqlUpd + (long)dr["rowid"];
                                        cmdUpd.Parameters[0].Value = bser;
                                        cmdUpd.Parameters[1].Value = "ru-RU";
                                        cmdUpd.Parameters[2].Value = cons.Dispatch.DispatchKey;
                                        cmdUpd.Parameters[3].Value = cons.RouteHeader.TypeFormation.Value;

                                        cmdUpd.ExecuteNonQuery();
                                    }
                                    catch
                                    {
                                        // если бит или не сериализуется - команду не генерим
                                    }
                                }
                            }

                            // new Version(1, 1).ToString() is "1.1". r reflects only this property
                            // write, and the column and row changes are committed whether or not
                            // it succeeded.
                            r = db.SetPropertyValue(db.Connection, "DataVersion", new Version(1, 1).ToString());

                            tran.Commit();
                        }
                    }
                }
            }
            catch
            {
                // Rethrown so that ConvertToVersion logs the message and reports failure.
                tran?.Rollback();
                throw;
            }

            return r;
        }
    }
}
