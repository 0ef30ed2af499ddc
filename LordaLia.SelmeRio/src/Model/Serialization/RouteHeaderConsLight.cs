/*
 * Route header extended with an optional wagon-supply station before the start and a return
 * station after the end. Its station list, equality, hash and display text all wrap the base route
 * with these two stations when they are present.
 */
using System.Runtime.Serialization;


namespace LordaLia.SelmeRio.Model.Serialization
{
	[DataContract]
	public class RouteHeaderConsLight : RouteHeaderLight
	{
		private StationExtLight _stationFromWagonsSupply;
		private StationExtLight _stationToBack;

		public RouteHeaderConsLight()
		{ }

		/// <summary>
		/// Copying from a plain header leaves both extra stations null.
		/// </summary>
		public RouteHeaderConsLight(RouteHeaderLight header) : base(header)
		{
		}

		public RouteHeaderConsLight(RouteHeaderConsLight header) : base(header)
		{
			_stationFromWagonsSupply = header.StationFromWagonsSupply;
			_stationToBack = header.StationToBack;
		}

		[DataMember]
		public StationExtLight StationFromWagonsSupply
		{
			get { return _stationFromWagonsSupply; }
			set { _stationFromWagonsSupply = value; }
		}

		[DataMember]
		public StationExtLight StationToBack
		{
			get { return _stationToBack; }
			set { _stationToBack = value; }
		}

		public override string GetStationList()
		{
			// The base text is empty when StationFrom or StationTo is missing, but the extra
			// station lines are still added.
			return (_stationFromWagonsSupply != null ? _stationFromWagonsSupply.Id + " " + _stationFromWagonsSupply.Name + "\r\n" : string.Empty) +
				base.GetStationList() +
				(_stationToBack != null ? _stationToBack.Id + " " + _stationToBack.Name + "\r\n" : string.Empty);
		}

		/// <summary>
		/// Equality and hash come only from the station list text. Headers with the same stations
		/// but different names or formation settings therefore compare equal.
		/// </summary>
		public override int GetHashCode()
		{
			return GetStationList().GetHashCode();
		}

		public override bool Equals(object obj)
		{
			var header = obj as RouteHeaderConsLight;

			return header != null && GetHashCode() == header.GetHashCode();
		}

		public override string ToString()
		{
			var result = string.Empty;

			// With all four stations set, this gives "Supply -> From -> To -> Back", using each
			// station's Name.
			if (_stationFromWagonsSupply != null)
				result = _stationFromWagonsSupply.Name + " -> ";

			result += base.ToString();

			if (StationToBack != null)
				result = result + " -> " + StationToBack.Name;

			return result;
		}
	}
}
