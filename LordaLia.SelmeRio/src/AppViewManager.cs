/*
 * Connects the main window's dialogs to file storage and the document archive model. Consolidation
 * templates (.rwc) and calculation archive entries (.rwd) are exported and imported with
 * DataContractSerializer. A dialog owned by the main form picks the path, the *FromFile helpers do
 * the reading, and file errors are caught and shown in a message box, so the import methods give
 * null on cancel or failure. TryConsTemplateReplace builds on TryConsTemplateAdd: it removes the
 * old template first and puts it back if the add is refused. The result report is written to PDF,
 * Excel or Word files or printed, and a test routine saves tariff consignments as XML.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using LordaLia.SelmeRio.Common.Helper;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;
using LordaLia.SelmeRio.View.Report;
using TariffProviderContracts = LordaLia.Tariff.TariffProviderContracts;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// All state is static: the ViewConfigurator instance and the class-name prefix used in log
    /// entries.
    /// </summary>
    internal static class AppViewManager
    {
        #region Cons Templates

        /// <summary>
        /// A null item returns without showing a dialog; otherwise the template is written as
        /// data-contract XML to the chosen file and the outcome is reported in a message box.
        /// </summary>
        public static void ExportConsTemplate(ConsTitleElement item)
        {
            if (item == null) { return; }

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.DefaultExt = "rwc";
                dlg.Filter = CodeMsg.Cl_AppView_ConditionTemplateFiles + "|*.rwc|" + CodeMsg.Common_AllFiles + "|*.*";
                dlg.RestoreDirectory = true;
                dlg.SupportMultiDottedExtensions = true;
                dlg.Title = CodeMsg.Cl_AppView_ExportTemplateFile;
                dlg.InitialDirectory = App.AppCnf.SavedConsPath;
                // Saving to a new file must be allowed, so only the folder is required to exist;
                // replacing an existing file is confirmed through OverwritePrompt instead.
                dlg.CheckFileExists = false;
                dlg.CheckPathExists = true;
                dlg.CreatePrompt = false;
                dlg.OverwritePrompt = true;
                // The suggested name is the template name, the station pair and the creation date;
                // with Name "T1", StnFromName "A" and StnToName "B" it reads "T1 (A-B)_" followed
                // by the date as yyyy.MM.dd.
                dlg.FileName = string.Format("{0} ({1}-{2})_{3:yyyy.MM.dd}", item.Name, item.StnFromName, item.StnToName, item.DateConsCreated);
                if (dlg.ShowDialog(AppView.GetAppMainForm()) == System.Windows.Forms.DialogResult.OK)
                {
                    String fileName = dlg.FileName;
                    try
                    {
                        // FileMode.Create truncates an existing file, and FileShare.None keeps
                        // others from opening it while it is written.
                        using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                        {
                            // Serializing as ConsTitleElement matches the type
                            // ConsTemplateFromFile reads back, so exported files can be imported
                            // again.
                            DataContractSerializer ser = new DataContractSerializer(typeof(ConsTitleElement));
                            ser.WriteObject(fs, item);
                        }

                        // Shown after the using block has closed the stream, so the file is
                        // complete when the user is told it succeeded.
                        System.Windows.Forms.MessageBox.Show(AppView.GetAppMainForm(), CodeMsg.Cl_AppView_ExportTemplateSuccessfully + "\r\n" + fileName, CodeMsg.Cl_AppView_ExportTemplate, MessageBoxButtons.OK, MessageBoxIcon.None);
                    }
                    catch (Exception ex)
                    {
                        // Catches failures from both opening the file and serializing, and shows
                        // the exception text under the file name.
                        string errMsg = CodeMsg.Cl_AppView_ExportTemplateErr + "\n" + fileName + "\n***********************\n" + ex.Message;
                        System.Windows.Forms.MessageBox.Show(AppView.GetAppMainForm(), errMsg, CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Получить список шаблонов консолидации грузов
        /// </summary>
        public static ConsTitleElement ImportConsTemplate()
        {
            // Stays null when the user cancels the dialog, and callers receive that null as the
            // result.
            ConsTitleElement item = null;
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.DefaultExt = "rwc";
                dlg.Filter = CodeMsg.Cl_AppView_ConditionTemplateFiles + "|*.rwc|" + CodeMsg.Common_AllFiles + "|*.*";
                dlg.RestoreDirectory = true;
                dlg.SupportMultiDottedExtensions = true;
                dlg.Title = CodeMsg.Cl_AppView_ImportTemplate;
                dlg.InitialDirectory = App.AppCnf.SavedConsPath;
                // With this set, the dialog itself refuses a file name that does not exist before
                // returning OK.
                dlg.CheckFileExists = true;
                dlg.FileName = String.Empty;
                if (dlg.ShowDialog(AppView.GetAppMainForm()) == DialogResult.OK)
                    item = ConsTemplateFromFile(dlg.FileName);
            }

            return item;
        }

        /// <summary>Reads a template file; a bad file shows the import error and gives null.</summary>
        public static ConsTitleElement ConsTemplateFromFile(String fileName)
        {
            // Stays null if opening or deserializing throws; the error is shown to the user here,
            // so callers only need the null check.
            ConsTitleElement item = null;
            try
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    DataContractSerializer ser = new DataContractSerializer(typeof(ConsTitleElement));
                    // A file whose root is not a ConsTitleElement makes ReadObject throw, which
                    // lands in the catch below.
                    item = (ConsTitleElement)ser.ReadObject(fs);
                }
            }
            catch (Exception ex)
            {
                string errMsg = CodeMsg.Cl_AppView_ImportTemplateErr + "\r\n" + fileName + "\n***********************\r\n" + ex.Message;
                System.Windows.Forms.MessageBox.Show(AppView.GetAppMainForm(), errMsg, CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return item;
        }

        /// <summary>
        /// Добавить новый шаблон
        /// </summary>
        /// <param name="item">Добавляемый шаблон</param>
        public static bool TryConsTemplateAdd(ConsTitleElement item)
        {
            // Returns false only when item has a non-blank IdCons already used by a template in
            // the archive model; a blank IdCons is never treated as a duplicate.
            bool result = true;

            var model = App.VmDocArchive;
            if (!string.IsNullOrWhiteSpace(item.IdCons)
                && model.ConsTemplates.FirstOrDefault(p => p.IdCons == item.IdCons) != null)
            {
                // The warning is shown here, so callers only react to the false result.
                System.Windows.Forms.MessageBox.Show(FormsViewManager.GetAppMainForm(), CodeMsg.Cl_AppView_TemplateAlreadySaved,
                    CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                result = false;
            }
            else
            {
                if (string.IsNullOrWhiteSpace(item.IdCons))
                {
                    // Assigns the id to the caller's object, so after a successful add the caller
                    // can read the generated IdCons.
                    item.IdCons = Guid.NewGuid().ToString();
                }

                model.ConsTemplates.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Попытаться заменить шаблон с идентификатором <paramref name="sourceIdCons"/> шаблоном <paramref name="target"/> 
        /// </summary>
        /// <param name="sourceIdCons">Id Заменяемого шаблона</param>
        /// <param name="target">Новый шаблон</param>
        public static bool TryConsTemplateReplace(string sourceIdCons, ConsTitleElement target)
        {
            var model = App.VmDocArchive;
            ConsTitleElement replacingTempate = null;
            int index = -1;
            if (!string.IsNullOrWhiteSpace(sourceIdCons))
            {
                // FirstOrDefault finds only the first template with that id, so only that one is
                // removed.
                replacingTempate = model.ConsTemplates.FirstOrDefault(p => p.IdCons == sourceIdCons);
                if (replacingTempate != null)
                {
                    // The index is taken before removal so that a refused add can reinsert the
                    // template at its old position. Example: templates [A, B, C], replacing B with
                    // a target whose IdCons equals C's. B is removed from index 1, the add is
                    // refused because C exists, and B goes back to index 1, giving [A, B, C]
                    // again. A target carrying B's own id is accepted, since B is already gone
                    // when the duplicate check runs.
                    index = model.ConsTemplates.IndexOf(replacingTempate);
                    model.ConsTemplates.Remove(replacingTempate);
                }
            }

            // A blank or unknown sourceIdCons removes nothing, and the call behaves as a plain
            // add. A target refused as a duplicate of another template puts the removed one back.
            if (TryConsTemplateAdd(target)) return true;
            if (replacingTempate != null) model.ConsTemplates.Insert(index, replacingTempate);
            return false;
        }

        public static bool TryConsTemplateReplaceName(ConsTitleElement template)
        {
            // Renaming is handled wholly by the archive model; this method only forwards the call.
            return App.VmDocArchive.TryConsTemplateReplaceName(template);
        }

        #endregion Cons Templates

        #region Docs Archive

        /// <summary>
        /// Экспортировать в файл протокол расчета груза
        /// </summary>
        public static void DocArhiveTitleExport(DocArchiveTitleElement item)
        {
            // Same flow as ExportConsTemplate, for a calculation archive entry stored in .rwd
            // files; a null item returns silently.
            if (item == null) { return; }

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.DefaultExt = "rwd";
                dlg.Filter = CodeMsg.Cl_AppView_DocFiles + "|*.rwd|" + CodeMsg.Common_AllFiles + "|*.*";
                dlg.RestoreDirectory = true;
                dlg.SupportMultiDottedExtensions = true;
                dlg.Title = CodeMsg.Cl_AppView_ExportDocsFile;
                // Archive entries share the folder configured for saved templates.
                dlg.InitialDirectory = App.AppCnf.SavedConsPath;
                dlg.CheckFileExists = false;
                dlg.CheckPathExists = true;
                dlg.CreatePrompt = false;
                dlg.OverwritePrompt = true;
                dlg.FileName = string.Format("{0} ({1}-{2})_{3:yyyy.MM.dd}", item.Name, item.StnFromName, item.StnToName, item.DateConsCreated);
                if (dlg.ShowDialog(AppView.GetAppMainForm()) == System.Windows.Forms.DialogResult.OK)
                {
                    String fileName = dlg.FileName;
                    try
                    {
                        using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                        {
                            DataContractSerializer ser = new DataContractSerializer(typeof(DocArchiveTitleElement));
                            ser.WriteObject(fs, item);
                        }

                        string sm = CodeMsg.Cl_AppView_ExportDocsSuccessfully + "\r\n" + fileName;
                        System.Windows.Forms.MessageBox.Show(FormsViewManager.GetAppMainForm(), sm, CodeMsg.Cl_AppView_ExportDocs, MessageBoxButtons.OK, MessageBoxIcon.None);
                    }
                    catch (Exception ex)
                    {
                        string sm = CodeMsg.Cl_AppView_ExportDocsErr + "\r\n" + fileName + "\r\n***********************\r\n" + ex.Message;
                        System.Windows.Forms.MessageBox.Show(FormsViewManager.GetAppMainForm(), sm, CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Получить протокол расчета груза из файла
        /// </summary>
        public static DocArchiveTitleElement DocArchiveTitleImport()
        {
            DocArchiveTitleElement item = null;
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.DefaultExt = "rwd";
                // Only .rwd files are offered; unlike template import, there is no all-files
                // choice.
                dlg.Filter = CodeMsg.Cl_AppView_DocFiles + "|*.rwd";
                dlg.RestoreDirectory = true;
                dlg.SupportMultiDottedExtensions = true;
                dlg.Title = CodeMsg.Cl_AppView_ImportDocs;
                dlg.InitialDirectory = App.AppCnf.SavedConsPath;
                dlg.CheckFileExists = true;
                dlg.FileName = String.Empty;
                if (dlg.ShowDialog(AppView.GetAppMainForm()) == DialogResult.OK)
                    item = DocArchiveTitleFromFile(dlg.FileName);
            }

            return item;
        }

        /// <summary>Reads a calculation file; a bad file shows the import error and gives null.</summary>
        public static DocArchiveTitleElement DocArchiveTitleFromFile(String fileName)
        {
            // The class prefix plus a fixed suffix names the log source, for example
            // "AppViewManager_DocArchiveTitleImport".
            string methodName = _className + "_DocArchiveTitleImport";
            DocArchiveTitleElement item = null;
            try
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    DataContractSerializer ser = new DataContractSerializer(typeof(DocArchiveTitleElement));
                    item = (DocArchiveTitleElement)ser.ReadObject(fs);
                }
            }
            catch (Exception ex)
            {
                // The user sees only the heading and the file name; the exception text goes into
                // errMsg, joined with tabs, and is written to the log at Warning level.
                string sm = CodeMsg.Cl_AppView_ImportDocsErr + "\r\n" + fileName;
                string errMsg = CodeMsg.Cl_AppView_ImportDocsErr + "\t" + fileName + "\t***********************\t" + ex.Message;
                System.Windows.Forms.MessageBox.Show(FormsViewManager.GetAppMainForm(), sm, CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Error);
                App.LogSave(AppLoggingEnum.Warning, methodName, errMsg);
            }
            return item;
        }

        /// <summary>
        /// Генерация документа - Протокол расчета груза
        /// </summary>
        public static void DocResultReportToFile(ConsLight cons, ConsCalcResult result, ResultShortViewElement shView, bool withLog, System.Drawing.Point location)
        {
            // Returns silently when there is nothing to report: no consignment, no result, or a
            // result not marked OK.
            if (cons == null || result == null || !result.IsResultOk) { return; }

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                // Reopens on the format chosen last time in this session; FilterIndex is
                // one-based, so 1 is PDF, 2 Excel, 3 Word and 4 Word 2003.
                dlg.FilterIndex = AppView.SessionView.LastDlgResultReportExtIndex;
                // A name typed without an extension gets the selected filter's extension, so the
                // checks below normally find one.
                dlg.AddExtension = true;
                dlg.AutoUpgradeEnabled = true;
                dlg.Filter = "Adobe Pdf|*.pdf|MS Excel|*.xlsx|MS Word|*.docx|MS Word 2003|*.doc";
                dlg.RestoreDirectory = true;
                dlg.SupportMultiDottedExtensions = true;
                dlg.Title = CodeMsg.Cl_AppView_ExportDoc;
                dlg.InitialDirectory = App.AppCnf.SavedConsPath;
                dlg.CheckFileExists = false;
                dlg.CheckPathExists = true;
                dlg.CreatePrompt = false;
                // No overwrite confirmation is asked for report files.
                dlg.OverwritePrompt = false;
                dlg.FileName = string.Format("{0}_{1:yyyy.MM.dd}", cons.Name, result.DateCreated);
                if (dlg.ShowDialog(AppView.GetAppMainForm()) == System.Windows.Forms.DialogResult.OK)
                {
                    String fileName = dlg.FileName;
                    // Compared in upper case, so "Report.Pdf" and "report.PDF" both match ".PDF".
                    var ext = System.IO.Path.GetExtension(fileName);
                    // Saved before the export runs, so the format is remembered even if writing
                    // fails.
                    AppView.SessionView.LastDlgResultReportExtIndex = dlg.FilterIndex;
                    try
                    {
                        if (ext.ToUpperInvariant() == ".PDF")
                        {
                            using (var reportHelper = new DocResultReportHelper(cons, result, shView, withLog))
                            {
                                reportHelper.ExportToFile(fileName, DocResultReportHelper.ExportFileTypeEnum.PDF);
                            }
                        }
                        else if (ext.ToUpperInvariant() == ".XLSX")
                        {
                            // Excel output uses a separate helper that takes the data in each call
                            // rather than in its constructor.
                            var reportHelper = new ExcelHelper();
                            reportHelper.ExportToFile(fileName, cons, result, shView, withLog);
                        }
                        else if (ext.ToUpperInvariant() == ".DOC")
                        {
                            using (var reportHelper = new DocResultReportHelper(cons, result, shView, withLog))
                            {
                                reportHelper.ExportToFile(fileName, DocResultReportHelper.ExportFileTypeEnum.DOC);
                            }
                        }
                        else if (ext.ToUpperInvariant() == ".DOCX")
                        {
                            using (var reportHelper = new DocResultReportHelper(cons, result, shView, withLog))
                            {
                                reportHelper.ExportToFile(fileName, DocResultReportHelper.ExportFileTypeEnum.DOCX);
                            }
                        }
                        else
                        {
                            // An unrecognized extension resets the remembered format to PDF and
                            // throws. The catch below then shows it as an export error, and no
                            // file is written.
                            AppView.SessionView.LastDlgResultReportExtIndex = 1;
                            throw new ArgumentException(CodeMsg.Cl_AppView_UnknownFile);
                        }

                        // Reached only after one of the format branches has finished without
                        // throwing.
                        string sm = CodeMsg.Cl_AppView_ExportDocSuccessfully + "\r\n" + fileName;
                        System.Windows.Forms.MessageBox.Show(FormsViewManager.GetAppMainForm(), sm, CodeMsg.Cl_AppView_ExportDoc, MessageBoxButtons.OK, MessageBoxIcon.None);
                    }
                    catch (Exception ex)
                    {
                        string sm = CodeMsg.Cl_AppView_ExportDocErr + "\r\n" + fileName + "\r\n***********************\r\n" + ex.Message;
                        System.Windows.Forms.MessageBox.Show(FormsViewManager.GetAppMainForm(), sm, CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same guard as DocResultReportToFile, then prints the same report through
        /// DocResultReportHelper on the printer the user selects.
        /// </summary>
        public static void DocResultPrint(ConsLight cons, ConsCalcResult result, ResultShortViewElement shView, bool withLog, System.Drawing.Point location)
        {
            if (cons == null || result == null || !result.IsResultOk) { return; }

            using (PrintDialog dlg = new PrintDialog())
            {
                // Page range, selection and print-to-file options are turned off, so the whole
                // report goes to the selected printer.
                dlg.AllowCurrentPage = false;
                dlg.AllowPrintToFile = false;
                dlg.AllowSelection = false;
                dlg.AllowSomePages = false;
                dlg.ShowNetwork = false;
                dlg.UseEXDialog = true;
                if (dlg.ShowDialog(AppView.GetAppMainForm()) == System.Windows.Forms.DialogResult.OK)
                {
                    // The printer name is kept for the error message in case printing fails.
                    string printName = dlg.PrinterSettings.PrinterName;
                    try
                    {
                        using (var reportHelper = new DocResultReportHelper(cons, result, shView, withLog))
                        {
                            reportHelper.Print(dlg.PrinterSettings);
                        }
                    }
                    catch (Exception ex)
                    {
                        string sm = CodeMsg.Cl_AppView_PrintDocErr + "\r\n" + printName + "\r\n***********************\r\n" + ex.Message;
                        System.Windows.Forms.MessageBox.Show(FormsViewManager.GetAppMainForm(), sm, CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        #region GUT Cons

        /// <summary>
        /// Тестовый - сохранение сериали
        /// </summary>
        public static string TestSaveTariffCons(string fileName, TariffProviderContracts.Consignment cons, TariffProviderContracts.Route route = null)
        {
            // Returns the consignment file path on success, and an empty string when cons is null
            // or saving fails.
            if (cons == null) { return string.Empty; }

            string ret = string.Empty;
            // Both files go to the saved-template folder with fixed extensions; fileName "x" gives
            // "x.trwc" and "x.trwr".
            var consFile = System.IO.Path.Combine(App.AppCnf.SavedConsPath, fileName + ".trwc");
            var routeFile = System.IO.Path.Combine(App.AppCnf.SavedConsPath, fileName + ".trwr");
            try
            {
                DataContractSerializer dcs = new DataContractSerializer(typeof(TariffProviderContracts.Consignment));
                var docCons = new XDocument();
                // The using block closes the writer before Save, so everything written through it
                // is in the document.
                using (XmlWriter writer = docCons.CreateWriter())
                {
                    dcs.WriteObject(writer, cons);
                }

                docCons.Save(consFile);

                // The route file is written only when a route is given; an older .trwr of the same
                // name is left as it is.
                if (route != null)
                {
                    dcs = new DataContractSerializer(typeof(TariffProviderContracts.Route));
                    var docRoute = new XDocument();
                    using (XmlWriter writer = docRoute.CreateWriter())
                    {
                        dcs.WriteObject(writer, route);
                    }

                    docRoute.Save(routeFile);
                }

                // Reported only after the consignment and, if given, the route have been saved.
                string sm = CodeMsg.Cl_AppView_ExportDocsSuccessfully + "\r\n" + consFile;
                System.Windows.Forms.MessageBox.Show(FormsViewManager.GetAppMainForm(), sm, CodeMsg.Cl_AppView_ExportDocs, MessageBoxButtons.OK, MessageBoxIcon.None);
                // Set last, so any exception above leaves the empty return value.
                ret = consFile;
            }
            catch (Exception ex)
            {
                string sm = CodeMsg.Cl_AppView_ExportDocsErr + "\r\n" + consFile + "\r\n***********************\r\n" + ex.Message;
                System.Windows.Forms.MessageBox.Show(FormsViewManager.GetAppMainForm(), sm, CodeMsg.Common_Attention, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return ret;
        }

        #endregion GUT

        #endregion Docs Archive

        #region Editing layout

        /// <summary>
        /// Created once when the class's static fields are initialized, reading
        /// App.AppCnf.ViewConfiguratorPath at that time.
        /// </summary>
        public static ViewConfigurator ViewConfigurator { get; } = new ViewConfigurator(App.AppCnf.ViewConfiguratorPath);

        #endregion Editing layout

        /// <summary>
        /// Used only as the prefix of log source names in DocArchiveTitleFromFile.
        /// </summary>
        private static readonly string _className = "AppViewManager";
    }
}
