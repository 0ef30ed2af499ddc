/*
 * Decides and carries out application shutdown from a set of static flags that other code sets
 * while the application runs. Exit picks a path by reason. Restart, update, unknown and
 * start-error shut down without asking. A user close is checked against running tasks,
 * calculations, edits and unsaved documents, and it may ask for confirmation. Once any path sets
 * _ending, later Exit calls return true at once without acting, and ExitInProcess reports that
 * state.
 */
using System;

using LordaLia.SelmeRio.Modules;

namespace LordaLia.SelmeRio.View
{
    static class ExitManager
    {
        #region Properties
        /// <summary>
        /// Set once shutdown has been decided; nothing in this class resets it, so it stays set for
        /// the rest of the run.
        /// </summary>
        private static bool _ending;
        private static bool _restartNeeded;
        private static bool _updateNeeded;
        private static bool _tasksPerformed;
        private static bool _consEditChanged;
        private static bool _unsavedDocsExist;
        #endregion
        #region Enum
        /// <summary>
        /// An undefined numeric value falls to the default branch of Exit, which changes no state
        /// and returns the current _ending.
        /// </summary>
        public enum ExitReasonEnum
        {
            /// <summary> Закрытие пользователем</summary>
            UserClosing,
            /// <summary> Перезапуск</summary>
            Restart,
            /// <summary> Обновление</summary>
            Update,
            /// <summary> Ошибка запуска приложений</summary>
            ErrorAppStart,
            /// <summary> Неизвестная причина</summary>
            Unknown
        }
        #endregion

        #region Methods
        public static bool RestartNeeded
        {
            get { return _restartNeeded; }
            set { _restartNeeded=value; }
        }
        /// <summary>
        /// Read-only outside this class; only the Update path of Exit sets it, and the Unknown,
        /// Restart and start-error paths clear it.
        /// </summary>
        public static bool UpdateNeeded
        {
            get { return _updateNeeded; }
        }
        public static bool TasksPerformed
        {
            get { return _tasksPerformed; }
            set { _tasksPerformed = value; }
        }
        public static bool CalculationsPerformed
        {
            get
            {
                // False until application data is loaded; after that, true while the service
                // manager reports at least one asynchronous operation.
                return App.IsAppDataLoaded() && App.MngSrv.AsyncOperationCount > 0;
            }
        }
        public static bool ConsEditChanged
        {
            get { return _consEditChanged; }
            set { _consEditChanged = value; }
        }
        public static bool UnsavedDocsExist
        {
            get { return _unsavedDocsExist; }
            set { _unsavedDocsExist = value; }
        }
        public static bool ExitEnabled
        {
            get
            {
                // Exit is allowed without a warning only when no task, calculation or edit is
                // active, and unsaved documents block it only when exit confirmation is
                // configured. Example: no tasks or edits, unsaved documents and confirmation off
                // gives true; with confirmation on it gives false.
                return !_tasksPerformed && !CalculationsPerformed && !_consEditChanged && (!_unsavedDocsExist || !App.AppCnf.ExitConfirmation);
            }
        }

        /// <summary>
        /// Корректное закрытие приложения
        /// </summary>
        /// <param name="reason">Причина закрытия приложения</param>
        /// <returns>Корректно закрывается (true), без корректного завершения работы приложения (false)</returns>
        public static bool Exit(ExitReasonEnum reason)
        {
            if (_ending)
            {
                return true;
            }

            switch (reason)
            {
                case ExitReasonEnum.Unknown:
                    {
                        _ending = true;
                        RestartNeeded = false;
                        _updateNeeded = false;
                        AppView.Exit();
                        System.Windows.Forms.Application.Exit();
                        break;
                    }
                case ExitReasonEnum.Restart:
                    {
                        // The flag is set before the main form is closed, so an Exit call made
                        // during that close returns true from the guard at the top.
                        _ending = true;
                        _restartNeeded = true;
                        _updateNeeded = false;

                        AppView.GetAppMainForm().Close();
                        AppView.Exit();
                        break;
                    }
                case ExitReasonEnum.Update:
                    {
                        _ending = true;
                        RestartNeeded = false;
                        _updateNeeded = true;

                        AppView.GetAppMainForm().Close();
                        AppView.Exit();
                        break;
                    }
                case ExitReasonEnum.ErrorAppStart:
                    {
                        _ending = true;
                        RestartNeeded = false;
                        _updateNeeded = false;

                        // The start-error path clears the splash close action, shows a fatal
                        // message and closes the main form, but unlike the other forced paths it
                        // does not call AppView.Exit itself.
                        App.SplashCloseAction = null;
                        System.Windows.Forms.MessageBox.Show(CodeMsg.Cl_ExitManager_CrashApp + "\r\n" + CodeMsg.Cl_ExitManager_ReinstallApp, CodeMsg.Common_ErrorFatal, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        AppView.GetAppMainForm().Close();
                        break;
                    }
                case ExitReasonEnum.UserClosing:
                    {
                        fMain f = AppView.GetAppMainForm();
                        if (ExitEnabled && RestartNeeded)
                        {
                            _ending = true;
                        }
                        else if (ExitEnabled)
                        {
                            _ending = !(App.AppCnf.ExitConfirmation) || System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(f, CodeMsg.Cl_ExitManager_ExitApp + " " + App.AppInfo.ProductName + " ?", CodeMsg.Common_Attention, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Information);
                        }
                        else if (_tasksPerformed || CalculationsPerformed)
                        {
                            // Here the close proceeds unless the user picks No, and an accepted
                            // close drops any pending restart.
                            _ending = !(System.Windows.Forms.DialogResult.No == System.Windows.Forms.MessageBox.Show(f, CodeMsg.Cl_ExitManager_TaskIsActive + "\r\n" + CodeMsg.Cl_ExitManager_ExitApp + " ?", CodeMsg.Common_Attention, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning));
                            if (_ending)
                            {
                                RestartNeeded = false;
                            }
                        }
                        else if (_consEditChanged || _unsavedDocsExist)
                        {
                            string s = string.Empty;
                            if (_consEditChanged) { s = CodeMsg.Cl_ExitManager_EditingIsActive + "\r\n"; }
                            if(_unsavedDocsExist) { s += CodeMsg.Common_UnsavedCalculationExist + "\r\n"; }
                            s += "**********************************************\r\n" + CodeMsg.Common_UnsavedDataLost + "\r\n" + CodeMsg.Cl_ExitManager_ExitApp + " " + App.AppInfo.ProductName + " ?";

                            // With the Archive module licensed, the full warning about losing
                            // edits and unsaved calculations is shown. Without it, only the plain
                            // exit question is asked, and only when exit confirmation is
                            // configured, so an active edit can be closed with no prompt.
                            if (App.MngModules.IsLicensed(ModulesTypeEnum.Archive))
                            {
                                _ending = System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(f, s, CodeMsg.Common_Attention, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning);
                            }
                            else
                            {
                                _ending = !(App.AppCnf.ExitConfirmation) || System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(f, CodeMsg.Cl_ExitManager_ExitApp + " " + App.AppInfo.ProductName + " ?", CodeMsg.Common_Attention, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Information);
                            }
                            
                            // The unsaved-documents flag is cleared whatever the answer, so a
                            // later user close with nothing else pending goes through the
                            // ExitEnabled branch instead of this warning.
                            _unsavedDocsExist = false;
                            if (_ending)
                            {
                                RestartNeeded = false;
                            }
                        }
                        // AppView.Exit runs only for an accepted close; a refused close returns
                        // false and leaves every flag except the unsaved-documents one as it was.
                        if (_ending)
                        {
                            AppView.Exit();
                        }
                        break;
                    }
                default:
                    break;
            }
            return _ending;
        }

        public static bool ExitInProcess()
        {
            return _ending;
        }
        #endregion
    }
}
