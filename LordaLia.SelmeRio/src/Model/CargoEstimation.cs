/*
 * Holds a cargo's declared amount and currency id, and raises PropertyChanged only when a value
 * actually changes. It can be built empty, copied from another estimation, or restored from its
 * light (serialized) form, and GetLightObject converts it back to that form for saving.
 */
using System.Collections.Generic;
using System.ComponentModel;
using LordaLia.SelmeRio.Model.Serialization;

namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// The declared value of the cargo: an amount in a currency.
	/// </summary>
	public class CargoEstimation : INotifyPropertyChanged
	{
		private int _value;
		private int _currencyId;

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnNotifyPropertyChanged(string info)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
		}

		public CargoEstimation()
		{
		}

		public CargoEstimation(CargoEstimation from)
		{
			_value = from._value;
			_currencyId = from._currencyId;
		}

		public CargoEstimation(ConsCargoEstimationLight light, string root)
		{
			// A null light object leaves the amount and the currency id at zero.
			if (light == null)
				return;
			_value = light.Value;
			// Only the numeric id of the saved pair is kept; the currency name is looked up again
			// on save.
			_currencyId = light.CurrencyId.Value;
		}

		public int Value
		{
			get { return _value; }
			set
			{
				if (_value == value) return;
				_value = value;
				OnNotifyPropertyChanged(nameof(Value));
			}
		}

		public int CurrencyId
		{
			get { return _currencyId; }
			set
			{
				if (_currencyId == value) return;
				_currencyId = value;
				OnNotifyPropertyChanged(nameof(CurrencyId));
			}
		}

		public ConsCargoEstimationLight GetLightObject()
		{
			// If the currency is not found, the name and abbreviation are saved as empty strings
			// and the id is kept.
			var currency = App.DsApp.GetCurrency(_currencyId);
			return new ConsCargoEstimationLight
			{
				Value = _value,
				CurrencyId = new KeyValuePair<string, int>(currency?.Name ?? string.Empty, _currencyId),
				Abbreviation = currency?.AbbreviationLat ?? string.Empty
			};
		}
	}
}
