/*
 * Holds one cargo's ETSNG and GNG codes, danger, kind flags and weights, and reports changes
 * through PropertyChanged. SetEtsng copies an ETSNG directory entry twice: into Etsng-prefixed
 * read-only values that keep the directory's figures, and into the editable WeightMin, TariffClass
 * and danger values, clearing the IsUsers flags. SetGng and the two SetCargogDanger overloads
 * change their groups the same way, each raising a single notification for the whole group.
 * GetLightObject and the CargoLight constructor move the same set of values to and from a light
 * object, and changes inside the Oversize object are re-raised as an Oversize change.
 */
using System.ComponentModel;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.Serialization;

namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// A cargo in a wagon or container: its ETSNG and GNG codes, danger, kind and weight.
	/// </summary>
	public class Cargo : INotifyPropertyChanged
	{
		private int _etsngId;
		private int _etsngCode;
		private int _etsngRwAdminId;
		private string _etsngName = string.Empty;
		private int _gngCode;
		private string _gngName = string.Empty;
		private int _dangerClass;
		private int _dangerSubClass;
		private int _dangerUnCode;
		private bool _cargoBulk;
		private bool _cargoPerishable;
		private bool _cargoPrecooling;
		private float _realWeight;

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnNotifyPropertyChanged(string info)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
		}

		public Cargo()
		{
			// Oversize is made once and never replaced; the subscription re-raises its changes as
			// a change of this cargo.
			Oversize = new Oversize(0, 0, 0, 0);
			Oversize.PropertyChanged += Oversize_PropertyChanged;
		}

		/// <summary>
		/// A copy with its own oversize; subscribers stay with the source.
		/// </summary>
		public Cargo(Cargo from)
			: this()
		{
			// A null source gives the same empty cargo as the default constructor.
			if (from == null)
				return;
			// Values go straight to the fields and private setters, so the copy raises no
			// PropertyChanged.
			_etsngId = from._etsngId;
			_etsngCode = from._etsngCode;
			_etsngRwAdminId = from._etsngRwAdminId;
			_etsngName = from._etsngName;
			_gngCode = from._gngCode;
			_gngName = from._gngName;
			_dangerClass = from._dangerClass;
			_dangerSubClass = from._dangerSubClass;
			_dangerUnCode = from._dangerUnCode;
			_cargoBulk = from._cargoBulk;
			_cargoPerishable = from._cargoPerishable;
			_cargoPrecooling = from._cargoPrecooling;
			_realWeight = from._realWeight;
			EtsngDangerClass = from.EtsngDangerClass;
			EtsngDangerSubClass = from.EtsngDangerSubClass;
			WeightMin = from.WeightMin;
			EtsngWeightMin = from.EtsngWeightMin;
			TariffClass = from.TariffClass;
			EtsngTariffClass = from.EtsngTariffClass;
			Ett = from.Ett;
			GngEtt = from.GngEtt;
			RollingStockId = from.RollingStockId;
			IsUsersTariffClass = from.IsUsersTariffClass;
			IsUsersWeightMin = from.IsUsersWeightMin;
			// The four values are copied into this cargo's own Oversize, so editing one cargo's
			// oversize leaves the other's unchanged.
			Oversize.SetOversized(from.Oversize.Bottom, from.Oversize.Side, from.Oversize.Top, from.Oversize.Extra);
		}

		public Cargo(CargoLight light)
			: this()
		{
			_etsngId = light.EtsngId;
			_etsngCode = light.EtsngCode;
			// Only the administration id is read back; the abbreviation stored beside it in the
			// light object is not used.
			_etsngRwAdminId = light.EtsngRwAdmin.Value;
			// Null strings from the light object become empty, as in a new cargo.
			_etsngName = light.EtsngName ?? string.Empty;
			_gngCode = light.GngCode;
			_gngName = light.GngName ?? string.Empty;
			_dangerClass = light.DangerClass;
			_dangerSubClass = light.DangerSubClass;
			_dangerUnCode = light.DangerUnCode;
			_cargoBulk = light.CargoBulk;
			_cargoPerishable = light.CargoPerishable;
			_cargoPrecooling = light.CargoPrecooling;
			_realWeight = light.RealWeight;
			EtsngDangerClass = light.EtsngDangerClass;
			EtsngDangerSubClass = light.EtsngDangerSubClass;
			WeightMin = light.WeightMin;
			EtsngWeightMin = light.EtsngWeightMin;
			TariffClass = light.TariffClass ?? string.Empty;
			EtsngTariffClass = light.EtsngTariffClass ?? string.Empty;
			Ett = light.Ett ?? string.Empty;
			GngEtt = light.GngEtt ?? string.Empty;
			RollingStockId = light.RollingStockId;
			IsUsersTariffClass = light.IsUsersTariffClass;
			IsUsersWeightMin = light.IsUsersWeightMin;
			// A light object without oversize leaves the zero oversize of the default constructor.
			if (light.Oversize != null)
				Oversize.SetOversized(light.Oversize.Bottom, light.Oversize.Side, light.Oversize.Top, light.Oversize.Extra);
		}

		private void Oversize_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnNotifyPropertyChanged(nameof(Oversize));
		}

		#region Properties
		public int EtsngId => _etsngId;

		public int EtsngCode => _etsngCode;

		/// <summary> The administration whose ETSNG directory the code is from. </summary>
		public int EtsngRwAdminId => _etsngRwAdminId;

		public string EtsngName => _etsngName;

		public int GngCode => _gngCode;

		public string GngName => _gngName;

		public int DangerClass => _dangerClass;

		public int DangerSubClass => _dangerSubClass;

		public int DangerUnCode => _dangerUnCode;

		public int EtsngDangerClass { get; private set; }

		public int EtsngDangerSubClass { get; private set; }

		/// <summary>
		/// E.g. class 0 and subclass 0 give false; class 3 with subclass 0 gives true.
		/// </summary>
		public bool CargoDangerous => _dangerClass != 0 || _dangerSubClass != 0;

		public bool CargoBulk
		{
			get { return _cargoBulk; }
			set
			{
				// Setting the same value again raises nothing; the other bool setters and
				// RealWeight do the same.
				if (_cargoBulk == value) return;
				_cargoBulk = value;
				OnNotifyPropertyChanged(nameof(CargoBulk));
			}
		}

		public bool CargoPerishable
		{
			get { return _cargoPerishable; }
			set
			{
				if (_cargoPerishable == value) return;
				_cargoPerishable = value;
				OnNotifyPropertyChanged(nameof(CargoPerishable));
			}
		}

		public bool CargoPreсooling
		{
			get { return _cargoPrecooling; }
			set
			{
				if (_cargoPrecooling == value) return;
				_cargoPrecooling = value;
				OnNotifyPropertyChanged(nameof(CargoPreсooling));
			}
		}

		public Oversize Oversize { get; }

		/// <summary> Net weight (t). </summary>
		public float RealWeight
		{
			get { return _realWeight; }
			set
			{
				if (_realWeight == value) return;
				_realWeight = value;
				OnNotifyPropertyChanged(nameof(RealWeight));
			}
		}

		public float WeightMin { get; set; }

		public float EtsngWeightMin { get; private set; }

		public string TariffClass { get; set; } = string.Empty;

		public string EtsngTariffClass { get; private set; } = string.Empty;

		public string Ett { get; set; } = string.Empty;

		public string GngEtt { get; private set; } = string.Empty;

		/// <summary> Rolling stock the ETSNG code suggests. </summary>
		public int RollingStockId { get; private set; }

		public bool IsUsersTariffClass { get; set; }

		public bool IsUsersWeightMin { get; set; }
		#endregion

		#region Methods
		/// <summary> A cargo without an ETSNG code is not set. </summary>
		public bool IsEmpty()
		{
			// Only the ETSNG code counts; a cargo with just a GNG code set is still empty.
			return _etsngCode == 0;
		}

		/// <summary>
		/// Takes the code, name, kind, danger, minimal weight, tariff class and rolling stock of the
		/// ETSNG element; null clears them.
		/// </summary>
		public void SetEtsng(EtsngElement etsng)
		{
			_etsngId = etsng?.Id ?? 0;
			_etsngCode = etsng?.ETSNG ?? 0;
			_etsngRwAdminId = etsng?.EtsngRwAdmin?.RwAdminId ?? 0;
			_etsngName = etsng?.Name ?? string.Empty;
			var cargoClass = etsng?.CargoClass ?? CargoClassEnum.Empty;
			// E.g. CargoClass BulkCargo | PerishableCargo sets bulk and perishable and clears
			// precooling; the fields are set directly, so no event is raised per flag.
			_cargoBulk = cargoClass.HasFlag(CargoClassEnum.BulkCargo);
			_cargoPerishable = cargoClass.HasFlag(CargoClassEnum.PerishableCargo);
			_cargoPrecooling = cargoClass.HasFlag(CargoClassEnum.PreсoolingCargo);
			// The directory value goes to both the Etsng copy and the working value, so earlier
			// user edits to danger, weight and tariff class are replaced.
			EtsngDangerClass = _dangerClass = etsng?.DangerClass ?? 0;
			EtsngDangerSubClass = _dangerSubClass = etsng?.DangerSubClass ?? 0;
			// A UN number set for the previous cargo is dropped.
			_dangerUnCode = 0;
			EtsngWeightMin = WeightMin = etsng?.WeightMin ?? 0;
			EtsngTariffClass = TariffClass = etsng?.TariffClass ?? string.Empty;
			IsUsersTariffClass = false;
			IsUsersWeightMin = false;
			RollingStockId = etsng?.RollingStockId ?? 0;
			// The GNG code and ETT group stay when another ETSNG entry is chosen and are cleared
			// only when null clears the cargo.
			if (etsng == null)
			{
				_gngCode = 0;
				_gngName = string.Empty;
				GngEtt = Ett = string.Empty;
			}
			// This one notification stands for every value changed above; listeners must read the
			// others again.
			OnNotifyPropertyChanged(nameof(EtsngCode));
		}

		/// <summary> Takes the code, name and ETT group of the GNG element. </summary>
		public void SetGng(GngElement gng)
		{
			_gngCode = gng?.GNG ?? 0;
			_gngName = gng?.Name ?? string.Empty;
			// Overwrites a user-edited Ett; null clears code, name and both ETT values.
			GngEtt = Ett = gng?.Ett ?? string.Empty;
			OnNotifyPropertyChanged(nameof(GngCode));
		}

		/// <summary> Takes the class and subclass of danger; no UN number. </summary>
		public void SetCargogDanger(DangerClassifierElement danger)
		{
			_dangerClass = danger?.DangerClass ?? 0;
			_dangerSubClass = danger?.DangerSubClass ?? 0;
			// A class-level danger carries no UN number, so an earlier one is dropped.
			_dangerUnCode = 0;
			OnNotifyPropertyChanged(nameof(CargoDangerous));
		}

		/// <summary> Takes the UN number and its class and subclass of danger. </summary>
		public void SetCargogDanger(DangerUnElement danger)
		{
			// All three values come from the UN entry; null clears them.
			_dangerUnCode = danger?.DangerUnCode ?? 0;
			_dangerClass = danger?.DangerClass ?? 0;
			_dangerSubClass = danger?.DangerSubClass ?? 0;
			OnNotifyPropertyChanged(nameof(CargoDangerous));
		}

		public CargoLight GetLightObject()
		{
			return new CargoLight
			{
				EtsngId = _etsngId,
				EtsngCode = _etsngCode,
				EtsngRwAdmin = new System.Collections.Generic.KeyValuePair<string, int>(
					App.DsApp?.GetRwAdminAbb(_etsngRwAdminId) ?? string.Empty, _etsngRwAdminId),
				EtsngName = _etsngName,
				GngId = _gngCode,
				GngCode = _gngCode,
				GngName = _gngName,
				DangerClass = _dangerClass,
				DangerSubClass = _dangerSubClass,
				DangerUnCode = _dangerUnCode,
				EtsngDangerClass = EtsngDangerClass,
				EtsngDangerSubClass = EtsngDangerSubClass,
				CargoBulk = _cargoBulk,
				CargoPerishable = _cargoPerishable,
				CargoPrecooling = _cargoPrecooling,
				Oversize = Oversize.GetLightObject(),
				RealWeight = _realWeight,
				WeightMin = WeightMin,
				EtsngWeightMin = EtsngWeightMin,
				TariffClass = TariffClass,
				EtsngTariffClass = EtsngTariffClass,
				Ett = Ett,
				GngEtt = GngEtt,
				RollingStockId = RollingStockId,
				IsUsersTariffClass = IsUsersTariffClass,
				IsUsersWeightMin = IsUsersWeightMin
			};
		}

		public override string ToString()
		{
			// Empty for a cargo with no ETSNG entry set.
			return _etsngName;
		}
		#endregion
	}
}
