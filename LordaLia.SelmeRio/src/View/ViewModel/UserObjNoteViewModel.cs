/*
 * Reads and saves user notes for stations and map objects through one repository, keying each note
 * by an object-type code plus a numeric id.
 */
using LordaLia.SelmeRio.Data.DataRepository;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.Map;


namespace LordaLia.SelmeRio.View.ViewModel
{
	internal sealed class UserObjNoteViewModel
	{
		private readonly UserObjNoteRepository repoUserNote;


		public UserObjNoteViewModel(UserObjNoteRepository repoUserNote)
		{
			this.repoUserNote = repoUserNote;
		}


		/// <summary>
		/// Stations are keyed by the hash code of StnId, not by the id itself; the TypeObject code
		/// keeps station and map-object notes apart even when their numeric keys are equal.
		/// </summary>
		public string GetObjectNote(DataModel.Station station) => GetUserObjectNote((int)TypeObject.Station, station.StnId.GetHashCode());

		public string GetObjectNote(MapObject obj) => GetUserObjectNote((int)TypeObject.MapObject, obj.Id);


		/// <summary>
		/// Saves the note held on the station under the same hash-based key that GetObjectNote
		/// reads, so both must keep building the key the same way.
		/// </summary>
		public void UserObjectNoteSave(DataModel.Station station) => UserObjectNoteSave((int)TypeObject.Station, station.StnId.GetHashCode(), station.Note);

		public void UserObjectNoteSave(MapObject obj) => UserObjectNoteSave((int)TypeObject.MapObject, obj.Id, obj.Note);


		private string GetUserObjectNote(int objType, long objId) => repoUserNote.GetObjectNote(objType, objId);

		private void UserObjectNoteSave(int objType, long objId, string note) => repoUserNote.SaveObjectNote(objType, objId, note);
	}
}
