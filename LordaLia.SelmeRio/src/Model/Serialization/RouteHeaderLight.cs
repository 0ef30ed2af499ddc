/*
 * Serializable route header: source and target stations, optional via stations, country pairs,
 * formation type and membership flags. It builds a one-line display text and a multi-line station
 * list; RouteHeaderConsLight also uses the station list for equality.
 */
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;


namespace LordaLia.SelmeRio.Model.Serialization
{
	[DataContract]
	[KnownType(typeof(RouteHeaderConsLight))]
	public class RouteHeaderLight
	{
		public RouteHeaderLight()
		{ }

		/// <summary>
		/// A null header leaves every default in place. ViaStations gets the source's entries
		/// appended to this instance's own list rather than sharing the source list.
		/// </summary>
		public RouteHeaderLight(RouteHeaderLight header)
		{
			if (header == null)
				return;

			TypeFormationAutoSelection = header.TypeFormationAutoSelection;
			TypeFormation = header.TypeFormation;
			CountrySource = header.CountrySource;
			CountryTarget = header.CountryTarget;
			IsTaMemberSource = header.IsTaMemberSource;
			IsTaMemberTarget = header.IsTaMemberTarget;
			StationFrom = header.StationFrom;
			StationTo = header.StationTo;
			ViaStations.AddRange(header.ViaStations);
		}

		[DataMember]
		public string Name
		{
			get
			{
				// Because this getter is what gets serialized, an unnamed header is written with
				// its computed "From -> To" text and reads back with that text as its stored name.
				if (string.IsNullOrEmpty(_name))
					return ToString();

				return _name;
			}
			set { _name = value; }
		}

		[DataMember]
		public bool IsTaMemberSource { get; set; } = true;
		[DataMember]
		public bool IsTaMemberTarget { get; set; } = true;
		[DataMember]
		public System.Collections.Generic.List<StationExtLight> ViaStations { get; set; } = new System.Collections.Generic.List<StationExtLight>();
		[DataMember]
		public bool TypeFormationAutoSelection { get; set; }
		[DataMember]
		public KeyValuePair<string, int> TypeFormation { get; set; }
		[DataMember]
		public KeyValuePair<string, int> CountrySource { get; set; }
		[DataMember]
		public KeyValuePair<string, int> CountryTarget { get; set; }
		[DataMember]
		public StationExtLight StationFrom { get; set; }
		[DataMember]
		public StationExtLight StationTo { get; set; }

		private string _name = string.Empty;
		/// <summary>
		/// Shared by every instance; each GetStationList call clears it before building.
		/// </summary>
		private static readonly StringBuilder _sBuilder = new StringBuilder(100);

		public virtual string GetStationList()
		{
			if (StationFrom == null || StationTo == null)
				return string.Empty;

			_sBuilder.Clear();
			// From 100 A, via 200 B, to 300 C gives the lines "100 A", "200 B" and "300 C", each
			// ending in a carriage return and line feed.
			_sBuilder.AppendFormat("{0} {1}\r\n", StationFrom.Id, StationFrom.Name);

			if (ViaStations != null)
			{
				foreach (var rrWay in ViaStations)
				{
					_sBuilder.AppendFormat("{0} {1}\r\n", rrWay.Id, rrWay.Name);
				}
			}

			_sBuilder.AppendFormat("{0} {1}\r\n", StationTo.Id, StationTo.Name);

			return _sBuilder.ToString();
		}

		public override string ToString()
		{
			if (StationFrom == null || StationTo == null)
				return string.Empty;

			return StationFrom.Name + " -> " + StationTo.Name;
		}
	}
}
