/*
 * Stores and reads the user's saved data in an SQLite database. Route header templates live in
 * RouteHeaderUser. Cargo templates and document conditions share the ConsUser table and are told
 * apart by RecordType, 0 for a template and 1 for a condition. Calculated document rows live in
 * DocsUser and point to their condition through IdCons. Public methods mostly hand off to private
 * helpers that take a template flag, so the same insert, rename and delete code serves both kinds
 * of ConsUser record. Loading the archive reads conditions first and then attaches documents to
 * them, while saving inserts the condition before its documents and writes the new database ids
 * back onto the document elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data.Common;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Data.DataRepository
{
  /// <summary>
  /// Репозиторий для работы c документаций
  /// </summary>
  internal sealed class DocArchiveRepository
  {
    #region ===  FIELDS  ===============================================
    /// <summary>
    /// Объект подключения
    /// </summary>
    private readonly SQLiteDb _db;
    /// <summary>
    /// Имя для логгирования
    /// </summary>
    private readonly string _className = "DocArchiveRepository";
    /// <summary>
    /// Действие для логгирования
    /// </summary>
    private readonly Action<AppLoggingEnum, string, string> _logSave = (f, n, m) => { };
    #endregion

    #region ===  CTOR & DTOR  =========================================
    /// <summary>
    /// Инициализация класса <see cref="DocArchiveRepository"/>
    /// Нельзя создавать напрямую, только через фабрику -
    /// для избежания проблемы с потоками.
    /// </summary>
    /// <param name="db">Объект подключения</param>
    /// <param name="logSave">Действие для логгирования</param>
    public DocArchiveRepository(SQLiteDb db, Action<AppLoggingEnum, string, string> logSave)
    {
      // Only a connection of the UserData context type is accepted; a null db and any other
      // context type both end in ArgumentNullException, so the repository never holds a connection
      // to another data context.
      if (db == null || db.DataContextType != DataContextTypeEnum.UserData)
        throw new ArgumentNullException();
      _db = db;
      // A null logSave keeps the no-op lambda from the field initializer, so later calls to
      // _logSave need no null check.
      if (logSave != null) 
        _logSave = logSave;
    }
    #endregion

    #region ===  INTERFACE METHODS  ===================================
    /// <summary>
    /// Получить шаблоны маршрутов
    /// </summary>
    public List<RouteHeaderTitleElement> GetUserRouteHeaderTemplates()
    {
      string methodName = _className + "_GetUserRouteHeaderTemplates";
      _logSave(AppLoggingEnum.Application, methodName, "DocArchive. Routes templates start loading");
      var res = new List<RouteHeaderTitleElement>();
      // Every column is read by name and cast directly, so each cast expects a non-NULL value of
      // exactly that type; a DBNull in any column makes its cast throw.
      using (var cmd = new SQLiteCommand("SELECT * FROM RouteHeaderUser", _db.Connection))
      using (var dr = cmd.ExecuteReader())
      {
        while (dr.Read())
        {
          var header = new RouteHeaderTitleElement
          {
            Id = (string)dr["Id"],
            DateCreated = (DateTime)dr["DateCreated"],
            OnDate = (DateTime)dr["OnDate"],
            StnFromEsr = (string)dr["StnFromEsr"],
            StnFromName = (string)dr["StnFromName"],
            StnToEsr = (string)dr["StnToEsr"],
            StnToName = (string)dr["StnToName"],
            RouteHeaderFlags = (RouteHeaderTitleElement.RouteHeaderFlagsEnum)(int)dr["RouteHeaderFlags"],
            Detail = (string)dr["Detail"],
            SerObject = (byte[])dr["SerObject"],
            AppVersion = (string)dr["AppVersion"],
            DataVersion = (string)dr["DataVersion"]
          };
          // Stored station names are overridden by the current names from App.DsApp, looked up by
          // ESR code; the stored name is kept only when the lookup or its Name yields null.
          header.StnFromName = App.DsApp.GetStation(header.StnFromEsr)?.Name ?? header.StnFromName;
          header.StnToName = App.DsApp.GetStation(header.StnToEsr)?.Name ?? header.StnToName;
          res.Add(header);
        }
      }
      return res;
    }
    /// <summary>
    /// Добавить в таблицу шаблонов маршрутов
    /// <param name="onDate">дата, для которой составлялся маршрут</param>
    /// <param name="header">Заголовок маршрута</param>
    /// </summary>
    public void UserRouteHeaderTemplateAdd(DateTime onDate, RouteHeaderTitleElement header)
    {
      // A null header is ignored without logging or exception.
      if (header == null)
        return;
      // Both GetInsertString and SetParameters receive this count, and parameters 0 to 11 are
      // filled by position, so the count and the order of the assignments below must stay in step
      // with the column order of RouteHeaderUser.
      const int fldsCount = 12;
      try
      {
        const string key = "RouteHeaderUser";
        using (var cmd = new SQLiteCommand(_db.GetInsertString(key, fldsCount), _db.Connection))
        {
          _db.SetParameters(cmd, fldsCount);
          cmd.Parameters[0].Value = header.Id;
          // DateCreated is always today's date at midnight, not a value from the header, while
          // OnDate comes from the argument rather than from header.OnDate.
          cmd.Parameters[1].Value = _db.GetDateTimeString(DateTime.Today);
          cmd.Parameters[2].Value = _db.GetDateTimeString(onDate);
          cmd.Parameters[3].Value = header.StnFromEsr;
          cmd.Parameters[4].Value = header.StnFromName;
          cmd.Parameters[5].Value = header.StnToEsr;
          cmd.Parameters[6].Value = header.StnToName;
          cmd.Parameters[7].Value = header.RouteHeaderFlags;
          cmd.Parameters[8].Value = header.Detail;
          cmd.Parameters[9].Value = header.SerObject;
          cmd.Parameters[10].Value = header.AppVersion;
          cmd.Parameters[11].Value = header.DataVersion;
          cmd.ExecuteNonQuery();
        }
      }
      catch (Exception e)
      {
        // Any failure, including a duplicate or a type mismatch reported by SQLite, is only logged
        // as a warning; the caller gets neither a result nor an exception.
        _logSave(AppLoggingEnum.ApplicationWarning,
                 _className + "_UserRouteHeaderTemplateAdd",
                 e.Message);
      }
    }
    /// <summary>
    /// Удалить из таблицы шаблонов маршрутов
    /// <param name="header">Заголовок маршрута</param>
    /// </summary>
    public void UserRouteHeaderTemplateDelete(RouteHeaderTitleElement header)
    {
      if (header == null)
        return;
      // Deletes by Id alone; an Id with no matching row simply deletes nothing.
      string sqlString = "DELETE FROM RouteHeaderUser WHERE Id=@id";
      using (var cmd = new SQLiteCommand(sqlString, _db.Connection))
      {
        cmd.Parameters.AddWithValue("@id", header.Id);
        cmd.ExecuteNonQuery();
      }
    }
    /// <summary>
    /// Получить список шаблонов грузов из БД
    /// </summary>
    /// <returns>Список</returns>
    public List<ConsTitleElement> UserConsTemplatesGet()
    {
      // Returns templates only (RecordType 0); conditions are read separately by
      // GetUserDocConditions.
      return GetUserConsTemplates();
    }

    /// <summary>
    /// Добавить новый шаблон в БД
    /// </summary>
    /// <param name="item">Добавляемый шаблон</param>
    public void UserConsTemplatesAdd(ConsTitleElement item)
    {
      // Inserts with template=true, so RecordType is 0; the success flag returned by UserConsdAdd
      // is discarded here.
      UserConsdAdd(item, true);
    }

    /// <summary>
    /// Задать новое наименование шаблона
    /// </summary>
    /// <param name="item">Переименовываемый шаблон</param>
    /// <returns>Успех выполнения</returns>
    public bool UserConsTemplatesReplaceName(ConsTitleElement item)
    {
      // Renames only a row whose RecordType is 0, so a condition with the same Id is left
      // untouched.
      return UserConsReplaceName(item, true);
    }

    /// <summary>
    /// Удалить шаблон нз БД
    /// </summary>
    /// <param name="item">Удаляемый шаблон</param>
    public void UserConsTemplatesDelete(ConsTitleElement item)
    {
      // Removes only the RecordType 0 row with this Id.
      UserConsDelete(item, true);
    }

    /// <summary>
    /// Удалить условие нз БД
    /// </summary>
    /// <param name="item">Удаляемый шаблон</param>
    public void UserConsConditionDelete(ConsTitleElement item)
    {
      // Removes only the RecordType 1 row; document rows in DocsUser are not touched here, unlike
      // UserDocArchiveDelete.
      UserConsDelete(item, false);
    }
    #endregion

    #region ===  PRIVATE METHODS  =====================================
    /// <summary>
    /// Получить записи из таблицы шаблонов грузов в БД
    /// </summary>
    /// <returns>Список записей в виде ConsTitleElement</returns>
    private List<ConsTitleElement> GetUserConsTemplates()
    {
      string methodName = _className + "_GetUserConsTemplates";
      _logSave(AppLoggingEnum.Application, methodName, "DocArchive. Consignments templates start loading");
      var res = new List<ConsTitleElement>();      
      // RecordType=0 restricts the result to templates, returned oldest first by creation date.
      const string sqlString = "SELECT * FROM ConsUser WHERE RecordType=0 ORDER BY DateCreated";
      using (var cmd = new SQLiteCommand(sqlString, _db.Connection))
      using (var dr = cmd.ExecuteReader())
      {
        while (dr.Read())
        {
          var item = new ConsTitleElement();
          // The shared mapper fills every field and applies the dispatch-name and localization
          // adjustments.
          FillConsTitleElement(item, dr);
          res.Add(item);
        }
        return res;
      }
    }

    /// <summary>
    /// Добавить новую запись в таблицу шаблонов грузов
    /// </summary>
    /// <param name="item">ConsTitleElement</param>
    /// <param name="template">Это шаблон, а не условие</param>
    /// <returns>Результат выполнения</returns>
    private bool UserConsdAdd(ConsTitleElement item, bool template)
    {
      // A null item returns false without logging.
      if (item == null)
        return false;
      // The 44 parameters are filled by position, so their order must follow the ConsUser column
      // order, which differs from the order used when reading by name in FillConsTitleElement.
      const int fldsCount = 44;
      try
      {
        const string sqlString = "ConsUser";
        using (var cmd = new SQLiteCommand(_db.GetInsertString(sqlString, fldsCount), _db.Connection))
        {
          _db.SetParameters(cmd, fldsCount);
          cmd.Parameters[0].Value = item.IdCons;
          cmd.Parameters[1].Value = item.DateConsCreated;
          cmd.Parameters[2].Value = item.Name;
          cmd.Parameters[3].Value = item.Description;
          cmd.Parameters[4].Value = item.DispatchName;
          // RecordType mapping: template=true stores 0, template=false stores 1; the delete and
          // rename helpers and both loading queries rely on the same mapping.
          cmd.Parameters[5].Value = !template ? 1 : 0;
          cmd.Parameters[6].Value = item.IsGrouped;
          cmd.Parameters[7].Value = item.IsConsignorsRoute;
          cmd.Parameters[8].Value = item.IsComeback;
          cmd.Parameters[9].Value = item.IsMultyCargo;
          cmd.Parameters[10].Value = item.EstimationCargo;
          cmd.Parameters[11].Value = item.IsCoeff;
          cmd.Parameters[12].Value = item.IsSpecial;
          cmd.Parameters[13].Value = item.StnFromName;
          cmd.Parameters[14].Value = item.StnFromCode;
          cmd.Parameters[15].Value = item.StnToCode;
          cmd.Parameters[16].Value = item.StnToName;
          cmd.Parameters[17].Value = item.CountrySourceCode;
          cmd.Parameters[18].Value = item.CountrySourceName;
          cmd.Parameters[19].Value = item.CountryTargetCode;
          cmd.Parameters[20].Value = item.CountryTargetName;
          cmd.Parameters[21].Value = item.FormationPlanName;
          cmd.Parameters[22].Value = item.WgonsSetCount;
          cmd.Parameters[23].Value = item.WgonsCount;
          cmd.Parameters[24].Value = item.ContainersCount;
          cmd.Parameters[25].Value = item.TotalExcortsCount;
          cmd.Parameters[26].Value = item.TotalEquipmentWeight;
          cmd.Parameters[27].Value = item.TotalCargoWeight;
          cmd.Parameters[28].Value = item.EtsngCode;
          cmd.Parameters[29].Value = item.EtsngName;
          cmd.Parameters[30].Value = item.GngCode;
          cmd.Parameters[31].Value = item.GngName;
          cmd.Parameters[32].Value = item.DangerClassMax;
          cmd.Parameters[33].Value = item.OversizeMax;
          cmd.Parameters[34].Value = item.DangerSubClass;
          cmd.Parameters[35].Value = item.DangerUnCode;
          cmd.Parameters[36].Value = item.DangerName;
          cmd.Parameters[37].Value = item.UserFilterKey;
          cmd.Parameters[38].Value = item.SerObject;
          cmd.Parameters[39].Value = item.AppVersion;
          cmd.Parameters[40].Value = item.DataVersion;
          cmd.Parameters[41].Value = item.CultureInfoName;
          cmd.Parameters[42].Value = item.DispatchKey;
          cmd.Parameters[43].Value = item.FormationPlan;
          // Success means at least one row was inserted.
          return cmd.ExecuteNonQuery() > 0;
        }
      }
      catch (Exception e)
      {
        _logSave(AppLoggingEnum.ApplicationWarning, _className + "_UserConsdAdd", e.Message);
        // Exceptions are logged as warnings and reported as false, which UserDocArchiveAdd uses to
        // skip inserting the documents.
        return false;
      }
    }

    /// <summary>
    /// Удалить запись из таблицы шаблонов грузов
    /// </summary>
    /// <param name="item">ConsTitleElement</param>
    /// <param name="template">Это шаблон, а не условие</param>
    private void UserConsDelete(ConsTitleElement item, bool template)
    {
      // A null item is ignored silently.
      if (item == null)
        return;
      // The RecordType filter keeps a template delete from removing a condition with the same Id,
      // and vice versa; only the literal 0 or 1 is formatted into the text, while the Id goes
      // through a parameter.
      var sqlString = string.Format("DELETE FROM ConsUser WHERE Id=@id AND  RecordType={0}",
                                    !template ? 1 : 0);
      using (var cmd = new SQLiteCommand(sqlString, _db.Connection))
      {
        cmd.Parameters.AddWithValue("@id", item.IdCons);
        cmd.ExecuteNonQuery();
      }
    }
    /// <summary>
    /// Задать новое наименование шаблона/условия
    /// </summary>
    /// <param name="item">Заголовок шаблона/документа</param>
    /// <param name="template">Это шаблон, а не документ</param>
    /// <returns>Результат выполнения</returns>
    private bool UserConsReplaceName(ConsTitleElement item, bool template)
    {
      if (item == null)
        return false;
      const int fldsCount = 3;
      const string key = "ConsUser";
      // Uses the same RecordType mapping as UserConsdAdd, so rename reaches only rows of the
      // requested kind.
      var whereClause = string.Format("Id=@id AND  RecordType={0}",
                                      !template ? 1 : 0);
      // Only these three columns are rewritten; every other field of the item is ignored.
      string[] valueNames = { "Name", "Description", "UserFilterKey" };
      var sqlString = _db.GetUpdateStringUnnamed(key, valueNames, whereClause);
      using (var cmd = new SQLiteCommand(sqlString, _db.Connection))
      {
        // The three SET values are positional parameters filled in valueNames order; @id is then
        // added by name for the WHERE clause.
        _db.SetParameters(cmd, fldsCount);
        cmd.Parameters[0].Value = item.Name;
        cmd.Parameters[1].Value = item.Description;
        cmd.Parameters[2].Value = item.UserFilterKey;
        cmd.Parameters.AddWithValue("@id", item.IdCons);
        // Returns false when no row matches both Id and RecordType, for example when a template is
        // renamed through the condition path.
        return cmd.ExecuteNonQuery() > 0;
      }
    }

    /// <summary>
    /// Заполнить элемент ConsTitleElement из записи базы данных (шаблоны и условия)
    /// </summary>
    /// <param name="item">Элемент ConsTitleElement</param>
    /// <param name="dr">Запись из БД (DbDataReader)</param>
    private void FillConsTitleElement(ConsTitleElement item, DbDataReader dr)
    {
      item.IdCons = (string)dr["Id"];
      item.Name = (string)dr["Name"];
      item.Description = (string)dr["Description"];
      // DateConsCreated is read back from the DateCreated column that UserConsdAdd fills from
      // item.DateConsCreated.
      item.DateConsCreated = (DateTime)dr["DateCreated"];
      item.StnFromCode = (string)dr["StnFromCode"];
      item.StnFromName = (string)dr["StnFromName"];
      item.StnToCode = (string)dr["StnToCode"];
      item.StnToName = (string)dr["StnToName"];
      item.CountrySourceCode = (int)dr["CountrySourceCode"];
      item.CountrySourceName = (string)dr["CountrySourceName"];
      item.CountryTargetCode = (int)dr["CountryTargetCode"];
      item.CountryTargetName = (string)dr["CountryTargetName"];
      item.FormationPlan = (int)dr["FormationPlan"];
      item.FormationPlanName = (string)dr["FormationPlanName"];
      item.DispatchKey = (string)dr["DispatchKey"];
      item.DispatchName = (string)dr["DispatchName"];
      item.IsComeback = (bool)dr["IsComeback"];
      item.IsConsignorsRoute = (bool)dr["IsConsignorsRoute"];
      item.IsGrouped = (bool)dr["IsGrouped"];
      item.IsMultyCargo = (bool)dr["IsMultyCargo"];
      item.EstimationCargo = (string)dr["EstimationCargo"];
      // Column names differ from property names here: WagonsSetCount and WagonsCount fill
      // WgonsSetCount and WgonsCount, and later IsCoeffByDefault fills IsCoeff.
      item.WgonsSetCount = (int)dr["WagonsSetCount"];
      item.WgonsCount = (int)dr["WagonsCount"];
      item.ContainersCount = (int)dr["ContainersCount"];
      item.TotalExcortsCount = (int)dr["TotalExcortsCount"];
      // The weight columns come back as double and are narrowed to float, which can lose precision
      // beyond about seven significant digits.
      item.TotalEquipmentWeight = (float)(double)dr["TotalEquipmentWeight"];
      item.TotalCargoWeight = (float)(double)dr["TotalCargoWeight"];
      item.EtsngCode = (int)dr["EtsngCode"];
      item.EtsngName = (string)dr["EtsngName"];
      item.GngCode = (int)dr["GngCode"];
      item.GngName = (string)dr["GngName"];
      item.DangerName = (string)dr["DangerName"];
      item.DangerClassMax = (int)dr["DangerClassMax"];
      item.DangerSubClass = (int)dr["DangerSubClass"];
      item.DangerUnCode = (string)dr["DangerUnCode"];
      item.OversizeMax = (string)dr["OversizeMax"];
      item.IsSpecial = (bool)dr["IsSpecial"];
      item.IsCoeff = (bool)dr["IsCoeffByDefault"];
      item.UserFilterKey = (string)dr["UserFilterKey"];
      item.SerObject = (Byte[])dr["SerObject"];
      item.AppVersion = (string)dr["AppVersion"];
      item.DataVersion = (string)dr["DataVersion"];
      item.CultureInfoName = (string)dr["CultureInfoName"];
      // For wagon-load dispatch the stored DispatchName is replaced by a caption chosen from the
      // wagon count. For example, WgonsCount 3 gives Cl_Dispatch_Group, and 1 or 0 gives
      // Cl_Dispatch_Wagon.
      if (item.DispatchKey == "DispatchWagonLoad" )
        item.DispatchName = item.WgonsCount > 1
                            ? CodeMsg.Cl_Dispatch_Group
                            : CodeMsg.Cl_Dispatch_Wagon;
      // Localization runs after every field, including the replaced DispatchName, has been set, so
      // it works on the final values.
      AppView.Localizer.LocalConsTitles(item);
    }

    /// <summary>
    /// Получить записи из таблицы документов в БД
    /// </summary>
    /// <returns>Список записей в виде DocArchiveTitleElement</returns>
    public List<DocArchiveTitleElement> GetUserDocArchive()
    {
      // сначала получаем коллекцию условий, чтобы заполнить список
      var res = GetUserDocConditions();
      // With no conditions there is nothing to attach documents to, so the DocsUser query is
      // skipped and the empty list is returned.
      if (res.Count == 0)
        return res;
      string methodName = _className + "_GetUserDocArchive";
      _logSave(AppLoggingEnum.Application, methodName, "DocArchive. Documents start loading");
      // получаем коллекцию документов и заполняем список
      const string sqlString = "SELECT * FROM DocsUser ORDER BY OnDate DESC, DateCreated DESC";      
      using (var cmd = new SQLiteCommand(sqlString, _db.Connection))
      using (var dr = cmd.ExecuteReader())
      {
        while (dr.Read())
        {
          // The row id is read as long and passed to the constructor, so UserDocCalcTitleDelete
          // can later remove exactly this row.
          var item = new DocCalcTitleElement((long)dr["Id"])
          {
            IdCons = (string)dr["IdCons"],
            OnDate = (DateTime)dr["OnDate"],
            DateDocCreated = (DateTime)dr["DateCreated"],
            LenReal = (int)dr["LenReal"],
            LenTariff = (int)dr["LenTariff"],
            LenRealBack = (int)dr["LenRealBack"],
            LenTariffBack = (int)dr["LenTariffBack"],
            Total = (decimal)dr["Total"],
            TotalCurCode = (int)dr["TotalCurCode"],
            TotalCurAbb = (string)dr["TotalCurAbb"],
            SerObject = (Byte[])dr["SerObject"],
            AppVersion = (string)dr["AppVersion"],
            DataVersion = (string)dr["DataVersion"]
          };
          // Each document row is matched to its condition by a linear search on IdCons; a row
          // whose IdCons has no condition is dropped without notice.
          var parent = res.FirstOrDefault(p => p.IdCons == item.IdCons);
          parent?.Docs.Add(item);
        }
        // Conditions left with no documents are removed from the result; ToList copies the matches
        // first, so removing from res does not disturb the enumeration.
        res.Where(p => p.Docs.Count == 0).ToList().ForEach(q => res.Remove(q));
        return res;
      }
    }
    /// <summary>
    /// Добавить новую запись в таблицу документов
    /// </summary>
    /// <param name="doc">DocArchiveTitleElement</param>
    /// <returns>Результат выполнения</returns>
    public bool UserDocArchiveAdd(DocArchiveTitleElement doc)
    {
      // An entry without document rows is not saved at all, and no condition row is written for
      // it.
      if (doc == null || doc.Docs.Count <= 0)
        return false;
      // Сначала добавляю условия, потом документы
      return UserConsdAdd(doc, false) &&
             UserDocCalcTitleAdd(doc.Docs);
    }

    /// <summary>
    /// Удалить запись из таблицы документов
    /// </summary>
    /// <param name="item">DocArchiveTitleElement</param>
    public void UserDocArchiveDelete(DocArchiveTitleElement item)
    {
      if (item == null)
        return;
      // Сначала удаляю условия, потом документы
      UserConsDelete(item, false);
      // All document rows linked through IdCons are deleted, whatever their individual Id.
      var sqlString = "DELETE FROM DocsUser WHERE IdCons=@idCons";
      using (var cmd = new SQLiteCommand(sqlString, _db.Connection)) 
      {
        cmd.Parameters.AddWithValue("@idCons", item.IdCons);
        cmd.ExecuteNonQuery();
      }
    }
    /// <summary>
    /// Задать новое наименование условия
    /// </summary>
    /// <param name="item">Заголовок документа</param>
    /// <returns>Результат выполнения</returns>
    public bool UserDocArchiveReplaceName(DocArchiveTitleElement item)
    {
      // Uses the condition path (RecordType 1), so only Name, Description and UserFilterKey of the
      // condition row change.
      return UserConsReplaceName(item, false);      
    }

    /// <summary>
    /// Удалить строку-документ из архива
    /// </summary>
    /// <param name="item">DocCalcTitleElement</param>
    public void UserDocCalcTitleDelete(DocCalcTitleElement item)
    {
      if (item == null)
        return;
      // The long Id is formatted straight into the statement text, so exactly the one DocsUser row
      // with that Id is removed.
      var sqlString = string.Format("DELETE FROM DocsUser WHERE Id={0}", item.Id);
      using (var cmd = new SQLiteCommand(sqlString, _db.Connection))
      {
        cmd.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// Добавить новую запись в таблицу документов
    /// </summary>
    /// <param name="elements">Коллекция записей DocCalcTitleElement</param>
    /// <returns>Результат выполнения</returns>
    public bool UserDocCalcTitleAdd(IEnumerable<DocCalcTitleElement> elements)
    {
      try
      {
        // Fourteen positional parameters, filled below in the DocsUser column order.
        const int fldsCount = 14;        
        string sqlString = _db.GetInsertString("DocsUser", fldsCount);
        // All rows share one transaction; an exception before Commit leaves the transaction
        // uncommitted when it is disposed, so none of the rows from this call are kept.
        using (SQLiteTransaction transaction = _db.Connection.BeginTransaction())
        using (var cmd = new SQLiteCommand(sqlString, _db.Connection, transaction))
        {
          // Parameters are created once and reused, with their values overwritten for each
          // element.
          _db.SetParameters(cmd, fldsCount);
          foreach (var element in elements)
          {
            // Id is passed as null, and the id assigned to the new row is read back right after
            // the insert.
            cmd.Parameters[0].Value = null;
            cmd.Parameters[1].Value = element.IdCons;
            cmd.Parameters[2].Value = element.OnDate;
            cmd.Parameters[3].Value = element.DateDocCreated;
            cmd.Parameters[4].Value = element.LenReal;
            cmd.Parameters[5].Value = element.LenTariff;
            cmd.Parameters[6].Value = element.LenRealBack;
            cmd.Parameters[7].Value = element.LenTariffBack;
            cmd.Parameters[8].Value = element.Total;
            cmd.Parameters[9].Value = element.TotalCurCode;
            cmd.Parameters[10].Value = element.TotalCurAbb;
            cmd.Parameters[11].Value = element.SerObject;
            cmd.Parameters[12].Value = element.AppVersion;
            cmd.Parameters[13].Value = element.DataVersion;            
            cmd.ExecuteNonQuery();
            // Writing the new id onto the element lets the caller's in-memory objects address
            // their rows later, for example in UserDocCalcTitleDelete.
            element.Id = _db.GetLastInsertRowid(cmd, "DocsUser");
          }
          transaction.Commit();
          // An empty sequence commits nothing and still returns true.
          return true;
        }
      }
      catch (Exception e)
      {
        // Any failure, including a null elements argument, is logged as a warning and reported as
        // false.
        _logSave(AppLoggingEnum.ApplicationWarning, _className + "_UserDocCalcTitleAdd", e.Message);
        return false;
      }
    }

    /// <summary>
    /// Получить записи условий документов из таблицы ConsUser в БД
    /// </summary>
    /// <returns>Список записей в виде DocArchiveTitleElement</returns>
    private List<DocArchiveTitleElement> GetUserDocConditions()
    {
      string methodName = _className + "_GetUserDocConditions";
      _logSave(AppLoggingEnum.Application, methodName, "DocArchive. DocConditions start loading");
      var res = new List<DocArchiveTitleElement>();      
      // RecordType=1 selects document conditions, oldest first; GetUserDocArchive relies on this
      // list to group documents.
      const string sqlString = "SELECT * FROM ConsUser WHERE RecordType=1 ORDER BY DateCreated";      
      using (var cmd = new SQLiteCommand(sqlString, _db.Connection))
      using (var dr = cmd.ExecuteReader())
      {
        while (dr.Read())
        {
          var item = new DocArchiveTitleElement();
          // Conditions go through the same mapper as templates, so they receive the same
          // dispatch-name and localization adjustments.
          FillConsTitleElement(item, dr);
          res.Add(item);
        }
        return res;
      }
    }

    #endregion
  }
}
