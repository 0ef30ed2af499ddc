using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LordaLia.SelmeRio.Common;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.RouteModel
{
	/// <summary>
	/// What the user gives of a route: the stations from and to, the stations it goes through and
	/// the type of formation.
	/// </summary>
	public class RouteHeader : INotifyPropertyChanged, IVerify
	{
		private string _name = string.Empty;
		private Station _stationFrom;
		private Station _stationTo;
		private FormationPlanEnum _typeFormation = FormationPlanEnum.Wagon;
		private bool _typeFormationAutoSelection = true;
		private bool _validated;

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnNotifyPropertyChanged(string info)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
		}

		public RouteHeader()
		{
		}

		/// <summary>
		/// Stations the reference data no longer has are left unset and logged under root.
		/// </summary>
		public RouteHeader(RouteHeaderLight light, string root)
		{
			_name = light.Name ?? string.Empty;
			_stationFrom = Station.GetStation(light.StationFrom, root, CodeMsg.Common_Route);
			_stationTo = Station.GetStation(light.StationTo, root, CodeMsg.Common_Route);
			ViaStations.AddRange(light.ViaStations.Select(p => Station.GetStation(p, root, CodeMsg.Common_Route)).Where(p => p != null));
			_typeFormationAutoSelection = light.TypeFormationAutoSelection;
			if (System.Enum.IsDefined(typeof(FormationPlanEnum), light.TypeFormation.Value))
				_typeFormation = (FormationPlanEnum)light.TypeFormation.Value;
		}

		#region Properties
		/// <summary> The given name, or "from -> to" when none is given. </summary>
		public string Name
		{
			get { return string.IsNullOrEmpty(_name) ? ToString() : _name; }
			set
			{
				if (_name == value) return;
				_name = value;
				OnNotifyPropertyChanged(nameof(Name));
			}
		}

		public Station StationFrom
		{
			get { return _stationFrom; }
			set
			{
				if (_stationFrom == value) return;
				_stationFrom = value;
				OnChanged(nameof(StationFrom));
			}
		}

		public Station StationTo
		{
			get { return _stationTo; }
			set
			{
				if (_stationTo == value) return;
				_stationTo = value;
				OnChanged(nameof(StationTo));
			}
		}

		/// <summary> Stations the route goes through, in order. </summary>
		public List<Station> ViaStations { get; } = new List<Station>();

		/// <summary> The country of the departure station; for an export station, the country beyond the border. </summary>
		public Country CountryFrom => GetCountry(_stationFrom);

		/// <summary> The country of the destination station; for an export station, the country beyond the border. </summary>
		public Country CountryTo => GetCountry(_stationTo);

		public FormationPlanEnum TypeFormation
		{
			get { return _typeFormation; }
			set
			{
				if (_typeFormation == value) return;
				_typeFormation = value;
				OnChanged(nameof(TypeFormation));
			}
		}

		/// <summary> The type of formation follows the dispatch. </summary>
		public bool TypeFormationAutoSelection
		{
			get { return _typeFormationAutoSelection; }
			set
			{
				if (_typeFormationAutoSelection == value) return;
				_typeFormationAutoSelection = value;
				OnChanged(nameof(TypeFormationAutoSelection));
			}
		}
		#endregion

		#region Methods
		/// <summary> Takes the name and the stations of the header (not the type of formation). </summary>
		public void SetHeader(RouteHeader header)
		{
			_name = header._name;
			_stationFrom = header._stationFrom;
			_stationTo = header._stationTo;
			ViaStations.Clear();
			ViaStations.AddRange(header.ViaStations);
			OnChanged(nameof(StationFrom));
		}

		public RouteHeaderLight GetLightObject()
		{
			var light = new RouteHeaderLight();
			SetLight(light);
			return light;
		}

		protected void SetLight(RouteHeaderLight light)
		{
			light.Name = _name;
			light.StationFrom = _stationFrom?.GetLightObject();
			light.StationTo = _stationTo?.GetLightObject();
			light.ViaStations.AddRange(ViaStations.Select(p => p.GetLightObject()));
			light.TypeFormationAutoSelection = _typeFormationAutoSelection;
			light.TypeFormation = new KeyValuePair<string, int>(AppView.Localizer.GetEnumFormationPlanName(_typeFormation), (int)_typeFormation);
			var from = CountryFrom;
			var to = CountryTo;
			light.CountrySource = new KeyValuePair<string, int>(from?.NameShort ?? string.Empty, from?.CountryId ?? 0);
			light.CountryTarget = new KeyValuePair<string, int>(to?.NameShort ?? string.Empty, to?.CountryId ?? 0);
			light.IsTaMemberSource = from == null || from.IsTaMember;
			light.IsTaMemberTarget = to == null || to.IsTaMember;
		}

		protected void OnChanged(string propertyName)
		{
			Validated = false;
			OnNotifyPropertyChanged(propertyName);
		}

		private static Country GetCountry(Station station)
		{
			if (station == null)
				return null;
			return (station.IsExport ? App.DsApp.GetBorderCountry(station.StnId) : null) ?? station.Country;
		}

		public override string ToString()
		{
			if (_stationFrom == null || _stationTo == null)
				return string.Empty;
			return _stationFrom.Name + " -> " + _stationTo.Name;
		}
		#endregion

		#region IVerify Members
		public event ValidateMessageEventHandler ValidatedMessage;

		protected void OnValidatedMessage(string moduleName, int messageId, ErrorStateEnum state)
		{
			ValidatedMessage?.Invoke(this, moduleName, messageId, state);
		}

		public int FirstCriticalMessageId => 1;

		public bool Validated
		{
			get { return _validated; }
			private set
			{
				if (_validated == value) return;
				_validated = value;
				OnNotifyPropertyChanged(nameof(Validated));
			}
		}

		/// <summary>
		/// 1: no departure station; 2: no destination station; 3: departure and destination are the
		/// same station.
		/// </summary>
		public virtual bool Validate()
		{
			OnValidatedMessage("Route", 0, ErrorStateEnum.Empty);
			bool res = true;
			if (_stationFrom == null)
			{
				res = false;
				OnValidatedMessage("Route", 1, ErrorStateEnum.Critical);
			}
			if (_stationTo == null)
			{
				res = false;
				OnValidatedMessage("Route", 2, ErrorStateEnum.Critical);
			}
			if (res && _stationFrom == _stationTo)
			{
				res = false;
				OnValidatedMessage("Route", 3, ErrorStateEnum.Critical);
			}
			Validated = res;
			return res;
		}
		#endregion
	}

	/// <summary>
	/// The route of a consignment: a route header with the station the wagons are supplied from
	/// and the station they come back to.
	/// </summary>
	public class RouteHeaderCons : RouteHeader
	{
		private Station _stationFromWagonsSupply;
		private Station _stationToBack;

		public RouteHeaderCons(RouteHeader header)
		{
			if (header == null)
				return;
			SetHeader(header);
			TypeFormation = header.TypeFormation;
			TypeFormationAutoSelection = header.TypeFormationAutoSelection;
			if (header is RouteHeaderCons cons)
			{
				_stationFromWagonsSupply = cons._stationFromWagonsSupply;
				_stationToBack = cons._stationToBack;
			}
		}

		public RouteHeaderCons(RouteHeaderConsLight light, string root)
			: base(light, root)
		{
			_stationFromWagonsSupply = Station.GetStation(light.StationFromWagonsSupply, root, CodeMsg.Common_Route);
			_stationToBack = Station.GetStation(light.StationToBack, root, CodeMsg.Common_Route);
		}

		/// <summary> The station the empty wagons are supplied from. </summary>
		public Station StationFromWagonsSupply
		{
			get { return _stationFromWagonsSupply; }
			set
			{
				if (_stationFromWagonsSupply == value) return;
				_stationFromWagonsSupply = value;
				OnChanged("StationWagonsSupply");
			}
		}

		/// <summary> The station the wagons come back to. </summary>
		public Station StationToBack
		{
			get { return _stationToBack; }
			set
			{
				if (_stationToBack == value) return;
				_stationToBack = value;
				OnChanged(nameof(StationToBack));
			}
		}

		public RouteHeaderCons Clone()
		{
			return new RouteHeaderCons(this);
		}

		public new RouteHeaderConsLight GetLightObject()
		{
			var light = new RouteHeaderConsLight
			{
				StationFromWagonsSupply = _stationFromWagonsSupply?.GetLightObject(),
				StationToBack = _stationToBack?.GetLightObject()
			};
			SetLight(light);
			return light;
		}
	}
}
