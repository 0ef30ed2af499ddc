/*
 * Catalog entry for a saved route header. It copies the end stations, records which optional parts
 * exist as flags, and keeps a detail text plus the application and data versions. It also stores
 * the whole header as DataContractSerializer bytes, which GetLightObject turns back into a header.
 * Serialization failures in either direction are not thrown: the message goes to ErrorLastName,
 * and the bytes or the result stay null.
 */
using System;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using LordaLia.SelmeRio.Data.DataRepository;



namespace LordaLia.SelmeRio.Model.Serialization
{
	[DataContract]
	public class RouteHeaderTitleElement
	{
		[Flags]
		public enum RouteHeaderFlagsEnum
		{
			IsExistVia = 0x01,
			IsExistSupply = 0x02,
			IsExistToBack = 0x04,
		}

		private RouteHeaderFlagsEnum _routeHeaderFlags;

		public static string GetDefDetail(RouteHeaderConsLight header)
		{
			return header.GetStationList();
		}

		#region <Сериализуемые поля>

		[DataMember]
		public string Id { get; set; } = string.Empty;

		/// <summary>
		/// The initializer runs only when the object is built in code; on read,
		/// DataContractSerializer skips it and the stored date is used.
		/// </summary>
		[DataMember]
		public DateTime DateCreated { get; set; } = DateTime.Today;

		#endregion

		public RouteHeaderTitleElement()
		{ }

		public RouteHeaderTitleElement(DateTime onDate, RouteHeaderConsLight header)
			: this(onDate, header, GetDefDetail(header))
		{ }

		public RouteHeaderTitleElement(DateTime onDate, RouteHeaderConsLight header, string detail)
		{
			// Each construction gets a fresh Guid, so two entries made from the same header have
			// different ids.
			Id = Guid.NewGuid().ToString();

			OnDate = onDate;
			// StationFrom and StationTo must be set, because they are dereferenced here.
			StnFromEsr = header.StationFrom.Id;
			StnFromName = header.StationFrom.Name;
			StnToEsr = header.StationTo.Id;
			StnToName = header.StationTo.Name;

			// The flags combine: a header with via stations and a return station gets 0x01 | 0x04
			// = 5.
			if (header.ViaStations != null && header.ViaStations.Count > 0)
				_routeHeaderFlags |= RouteHeaderFlagsEnum.IsExistVia;

			if (header.StationFromWagonsSupply != null)
				_routeHeaderFlags |= RouteHeaderFlagsEnum.IsExistSupply;

			if (header.StationToBack != null)
				_routeHeaderFlags |= RouteHeaderFlagsEnum.IsExistToBack;

			Detail = detail;
			AppVersion = App.AppInfo.ProductPackageVersion.ToString();
			DataVersion = App.GetDataVersion(DataContextTypeEnum.UserData).ToString();

			try
			{
				var ds = new DataContractSerializer(typeof(RouteHeaderConsLight));

				using (var memStr = new MemoryStream())
				{
					ds.WriteObject(memStr, header);
					SerObject = memStr.ToArray();
				}
			}
			catch (Exception ex)
			{
				ErrorLastName = ex.Message;
			}
		}

		#region <Сериализуемые поля>

		[DataMember]
		public DateTime OnDate { get; set; }

		[DataMember]
		public Image StnFromFlag { get; set; }

		[DataMember]
		public string StnFromEsr { get; set; }

		[DataMember]
		public string StnFromName { get; set; }

		[DataMember]
		public Image StnToFlag { get; set; }

		[DataMember]
		public string StnToEsr { get; set; }

		[DataMember]
		public string StnToName { get; set; }

		[DataMember]
		public RouteHeaderFlagsEnum RouteHeaderFlags
		{
			get { return _routeHeaderFlags; }
			set { _routeHeaderFlags = value; }
		}

		[DataMember]
		public string Detail { get; set; }

		[DataMember]
		public byte[] SerObject { get; set; }

		[DataMember]
		public string AppVersion { get; set; }

		[DataMember]
		public string DataVersion { get; set; }

		#endregion

		/// <summary>
		/// Not a data member, so errors are not saved with the entry.
		/// </summary>
		public string ErrorLastName { get; protected set; }

		public RouteHeaderConsLight GetLightObject()
		{
			// Cleared first so the value reflects only this call. If SerObject is null, the
			// MemoryStream constructor throws; that is caught, and the result stays null.
			ErrorLastName = string.Empty;
			RouteHeaderConsLight result = null;

			try
			{
				var ds = new DataContractSerializer(typeof(RouteHeaderConsLight));

				using (MemoryStream memStr = new MemoryStream(SerObject, false))
				{
					result = (RouteHeaderConsLight)ds.ReadObject(memStr);
				}
			}
			catch (Exception ex)
			{
				ErrorLastName = ex.Message;
			}

			return result;
		}
	}
}
