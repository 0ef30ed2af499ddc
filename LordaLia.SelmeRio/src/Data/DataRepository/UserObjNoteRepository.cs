/*
 * Reads and writes a user's free-text note for an object, keyed by object type id and object id,
 * in the user-data SQLite database. GetObjectNote returns the first stored note or an empty
 * string. SaveObjectNote deletes the note, updates it, or inserts a row only when none exists for
 * the pair. Errors in either method are logged through the callback and not rethrown.
 */
using System;
using System.Data.Common;
using System.Data.SQLite;

namespace LordaLia.SelmeRio.Data.DataRepository
{
	/// <summary>
	/// Репозиторий комментариев к объектам
	/// </summary>
	internal sealed class UserObjNoteRepository
	{
		#region Determinations

		/// <summary>
		/// Accepts only a database in the user-data context; a null database or one of another
		/// context raises ArgumentNullException.
		/// </summary>
		public UserObjNoteRepository(SQLiteDb db, Action<AppLoggingEnum, string, string> logAction)
		{
			if (db == null || db.DataContextType != DataContextTypeEnum.UserData)
				throw new ArgumentNullException();
			_db = db;
			if (logAction != null)
				_logAction = logAction;
		}

		private readonly SQLiteDb _db;
		private readonly string _className = "UserObjNoteRepository";
		private readonly Action<AppLoggingEnum, string, string> _logAction = (f, n, m) => { };

		#endregion Determinations

		/// <summary>
		/// Получить текст комментария по типу объекта и идентификатору объекта
		/// </summary>
		/// <param name="objType"></param>
		/// <param name="objId"></param>
		/// <returns></returns>
		public string GetObjectNote(int objType, long objId)
		{
			try
			{
				using (var cmd = new SQLiteCommand($"SELECT Note FROM ObjectNoteUser WHERE ObjectTypeId={objType} AND ObjectId={objId} LIMIT 1", _db.Connection))
				{
					// ExecuteScalar yields null when no row matches, and that case falls through
					// to the empty string.
					dynamic res = cmd.ExecuteScalar();
					if (res != null)
						return res;
				}
			}
			catch (Exception ex)
			{
				_logAction(AppLoggingEnum.ApplicationWarning, this._className + "_GetObjectNote", ex.Message);
			}
			return string.Empty;
		}

		/// <summary>
		/// Записать текст комментария
		/// </summary>
		/// <param name="objType"></param>
		/// <param name="objId"></param>
		/// <param name="note"></param>
		public void SaveObjectNote(int objType, long objId, string note)
		{
			try
			{
				using (var cmd = new SQLiteCommand(_db.Connection))
				{
					// A null, empty or whitespace note removes every row for the pair instead of
					// storing blank text.
					if (string.IsNullOrWhiteSpace(note))
					{
						cmd.CommandText = $"DELETE FROM ObjectNoteUser WHERE ObjectTypeId={objType} AND ObjectId={objId}";
						cmd.ExecuteNonQuery();
					}
					else
					{
						// Existence is checked first, so an existing note is updated in place and
						// a new one is inserted.
						cmd.CommandText = $"SELECT Note FROM ObjectNoteUser WHERE ObjectTypeId={objType} AND ObjectId={objId} LIMIT 1";
						var res = cmd.ExecuteScalar();
						if (res != null)
						{
							cmd.CommandText = $"UPDATE ObjectNoteUser SET Note=? WHERE ObjectTypeId={objType} AND ObjectId={objId}";
							_db.SetParameters(cmd, 1);
							// The note text is bound as a parameter, while type and id are
							// formatted into the SQL text.
							cmd.Parameters[0].Value = note;
							cmd.ExecuteNonQuery();
						}
						else
						{
							var nParms = 3;
							// The three parameters are filled in the order type, id, note for the
							// insert string built by GetInsertString.
							cmd.CommandText = _db.GetInsertString("ObjectNoteUser", nParms);
							_db.SetParameters(cmd, nParms);
							cmd.Parameters[0].Value = objType;
							cmd.Parameters[1].Value = objId;
							cmd.Parameters[2].Value = note;
							cmd.ExecuteNonQuery();
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure is logged and swallowed, so callers get no signal that the note was
				// not saved.
				_logAction(AppLoggingEnum.ApplicationWarning, this._className + "_SaveObjectNote", ex.Message);
			}
		}
	}
}
