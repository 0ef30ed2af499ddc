/*
 * Creates one SQLiteDb context for each DataContextTypeEnum value and logs every connection state
 * change through the supplied log action. Open walks the contexts in list order and opens the file
 * that matches each type. The user file is opened writable and may be restored, while the
 * reference files get "Read Only=True;" appended to their settings. After the AppData file opens,
 * its schema is read to build a column mapper for the current language. Any open or version
 * failure ends in an error dialog and an ApplicationException. GetDb looks contexts up by type,
 * and Close shuts them all and detaches the logging handler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LordaLia.SelmeRio.Properties;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Data.DataRepository
{
    /// <summary>
    /// The wrapper above the application's SQLite databases.
    /// </summary>
    internal sealed class DbManager
    {
        /// <summary>
        /// Used only when the AppData mapper is built, so column mapping follows the UI language
        /// group.
        /// </summary>
        private readonly string _twoLetterISOLanguageName;
        private readonly AppConfigurator _cnf;
        /// <summary>
        /// Called with a category, a source built from _className plus a suffix, and the message
        /// text.
        /// </summary>
        private readonly Action<AppLoggingEnum, string, string> _logAction;
        private readonly string _className = "DbManager";

        /// <summary>
        /// Holds exactly one context per enum value, added in the constructor in the order
        /// Enum.GetValues returns them, which is also the order Open processes them.
        /// </summary>
        private readonly List<SQLiteDb> _dbContexts = new List<SQLiteDb>();

        /// <summary>
        /// Initializes a new instance of the DbManager class.
        /// </summary>
        /// <param name="twoLetterISOLanguageName">Two-letter code: "en", "ru".</param>
        /// <param name="cnf">Application configuration object</param>
        /// <param name="logAction">method wich logs events</param>
        public DbManager(string twoLetterISOLanguageName, AppConfigurator cnf, Action<AppLoggingEnum, string, string> logAction)
        {
            _twoLetterISOLanguageName = twoLetterISOLanguageName;
            _cnf = cnf;
            _logAction = logAction;

            // A context is created for every defined value, but Open only opens the three types it
            // tests for, so any other value's context stays unopened.
            foreach (object obj in Enum.GetValues(typeof(DataContextTypeEnum)))
            {
                SQLiteDb db = new SQLiteDb((DataContextTypeEnum)obj);
                _dbContexts.Add(db);
                // The handler is attached before any Open call, so the transitions made while
                // opening are logged too.
                db.ConnectionStateChanged += Db_ConnectionStateChanged;
            }
        }

        /// <summary>
        /// Opens necessary databases
        /// </summary>
        public int Open()
        {
            // OpenDb throws on failure and nothing here catches it, so the first failing database
            // stops the loop and the contexts after it are never opened.
            foreach (SQLiteDb db in _dbContexts)
            {
                if (db.DataContextType == DataContextTypeEnum.UserData)
                {
                    Version lastDataVersion = new Version(App.AppInfo.VersionUserData);
                    string nsiName = CodeMsg.Cl_DbMM_DbUser;
                    // Only the user file lives under UsersSettingsPath, is opened without the
                    // read-only flag and is passed restorable = true.
                    string dbUserSource = Path.Combine(_cnf.UsersSettingsPath, "SelmeRio.user");
                    OpenDb(db, dbUserSource, _cnf.ConnectionParameters, lastDataVersion, nsiName, true, null);
                }

                if (db.DataContextType == DataContextTypeEnum.AppData)
                {
                    Version lastDataVersion = new Version(App.AppInfo.VersionAppData);
                    string nsiName = CodeMsg.Cl_DbMM_DbNsi;
                    string dbNsiSource = Path.Combine(_cnf.PathDbFiles, "SelmeRio.db3");
                    // Reference data is opened read-only and is not restorable, so a version
                    // mismatch goes straight to the error dialog.
                    OpenDb(db, dbNsiSource, _cnf.ConnectionParameters + "Read Only=True;", lastDataVersion, nsiName, false, null);

                    // Must open SelmeRio.db3 before
                    DbMapperFactory mapperFactory = new DbMapperFactory(_twoLetterISOLanguageName);
                    // The mapper needs the schema of the open connection, so this must follow
                    // OpenDb; if OpenDb throws, db.Mapper is left untouched.
                    db.Mapper = mapperFactory.GetMapper("SelmeRio.db3", db.GetScheme());
                }

                if (db.DataContextType == DataContextTypeEnum.MapObj)
                {
                    Version lastDataVersion = new Version(App.AppInfo.VersionMObjData);
                    string nsiName = CodeMsg.Cl_DbMM_DbObj;
                    string dbFileSource = Path.Combine(_cnf.PathDbFiles, "MObj.db3");
                    OpenDb(db, dbFileSource, _cnf.ConnectionParameters + "Read Only=True;", lastDataVersion, nsiName, false, null);
                }
            }
            // Returns 0 on every path that completes; failures reach the caller as exceptions
            // instead.
            return 0;
        }

        private void Db_ConnectionStateChanged(object sender, StateChangeEventArgs e)
        {
            // For example, the source is "DbManager_UserData" and the text carries the new state,
            // such as Open or Closed.
            _logAction.Invoke(AppLoggingEnum.IoAccess, $"{_className}_{((SQLiteDb)sender).DataContextType}", $"Connection state is {e.CurrentState}");
        }

        /// <summary>
        /// Closes every context and detaches this manager's logging handler from each.
        /// </summary>
        public void Close()
        {
            _dbContexts.ForEach(p => p.Close());
            foreach (SQLiteDb db in _dbContexts)
            {
                db.ConnectionStateChanged -= Db_ConnectionStateChanged;
                db.Close();
            }
        }

        public SQLiteDb GetDb(DataContextTypeEnum contextType)
        {
            // Returns null only for a value that has no context, for example an integer cast to
            // the enum that is not a defined member.
            return _dbContexts.FirstOrDefault(p => p.DataContextType == contextType);
        }

        #region Helpers

        /// <summary>
        /// Either returns with the database open, or shows an error dialog and throws
        /// ApplicationException. After a successful restore, the file is reopened and the method
        /// returns without calling VersionCheck again.
        /// </summary>
        private void OpenDb(SQLiteDb db, string dbSource, string cnnSettings, Version verRequired, string description, bool restorable, IDbCriptor dbCriptor)
        {
            // msg starts as the localized database description and collects the reason text as the
            // failure is classified.
            string msg = description;
            try
            {
                // Open database
                db.Open(dbSource, dbCriptor, cnnSettings);

                // Validate version
                if (!UserDataTools.VersionCheck(db.DataVersion, verRequired))
                    throw new ApplicationException($"{db.DataContextType}. Current version is " +
                                                   $"{(db.DataVersion != null ? db.DataVersion.ToString() : "null")}. File requires version {verRequired}");
            }
            catch (Exception ex)
            {
                // open db error
                _logAction(AppLoggingEnum.IoAccessCritical, _className + "_Open", ex.Message);

                // The splash close action is cleared before any message box below is shown.
                App.SplashCloseAction = null;
                // The cause is decided in this order: a connection that is still closed, then a
                // missing version, and otherwise a version mismatch. Only the mismatch branch can
                // offer recovery.
                if (db.Connection.State == ConnectionState.Closed)      // db file not exists
                    msg = msg + " " + CodeMsg.Cl_DbMM_FileNotFound;
                else if (db.DataVersion == null)                        // db file destroyed
                    msg = msg + " " + CodeMsg.Cl_DbMM_FileDestroyed;
                else                                                    
                {
                    // db version is wrong
                    msg = $"{msg} {CodeMsg.Cl_DbMM_DbCurrentVer} {db.DataVersion}. {CodeMsg.Cl_DbMM_DbRequiredVer} {verRequired}";
                    // The question is asked only for a restorable database, which in Open is
                    // UserData. Answering No, or any non-restorable mismatch, adds the reinstall
                    // hint.
                    if (restorable && MessageBox.Show($"{msg}\r\n{CodeMsg.Cl_DbMM_DbStartRecovery}", CodeMsg.Cl_DbMM_DataAccessErr, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        // start recovery process
                        if (UserDataTools.FileRestore(db, verRequired))
                            try
                            {
                                // msg is reset so that errors from the second attempt are
                                // described from the plain description again.
                                msg = description;
                                db.Open(dbSource, dbCriptor, cnnSettings);
                                // This is the only way out of the catch without throwing.
                                return;
                            }
                            catch (Exception ex1)
                            {
                                // recovered db is not opened
                                _logAction(AppLoggingEnum.IoAccessCritical, _className + "_Open", ex1.Message);

                                // The reopen error is classified like the first one, except that
                                // there is no version-mismatch text. When the connection is open
                                // and a version is set, only the reinstall hint is added.
                                if (db.Connection.State == ConnectionState.Closed)      // db file not exists
                                    msg = msg + " " + CodeMsg.Cl_DbMM_FileNotFound;
                                else if (db.DataVersion == null)                        // db file destroyed
                                    msg = msg + " " + CodeMsg.Cl_DbMM_FileDestroyed;
                                msg = msg + "\r\n" + CodeMsg.Cl_ExitManager_ReinstallApp;
                            }
                        else
                            msg = msg + "\r\n\r\n" + CodeMsg.Cl_DbMM_DbRecoveryErr + "\r\n";
                    }
                    else
                    {
                        // recovery process did not start
                        msg = msg + "\r\n" + CodeMsg.Cl_ExitManager_ReinstallApp;
                    }
                }
                // Every failing path reaches this point except the successful reopen, so the user
                // always gets a final OK-only error dialog before the throw.
                msg = msg + "\r\n" + CodeMsg.Cl_ExitManager_ReinstallApp;
                MessageBox.Show(msg, CodeMsg.Cl_DbMM_DataAccessErr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The exception text is fixed whatever the actual cause; the original message went
                // to the log in the _logAction call above.
                throw new ApplicationException("DataVersion is wrong. Application crashes");
            }

        }

        #endregion Helpers
    }
}
