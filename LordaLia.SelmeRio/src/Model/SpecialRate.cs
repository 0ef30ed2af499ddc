/*
 * Holds the special rate settings of a consignment: three party codes, where 0 means any party,
 * and two user rate values, and raises PropertyChanged when they change. It can be copied,
 * restored from a ConsSpecialRateLight, reset with Clear, and saved with GetLightObject. On
 * saving, each non-zero party code becomes a name and code pair, with the name looked up in the
 * coefficient classifier.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LordaLia.SelmeRio.Model.Serialization;

namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// Special rate data of a consignment: the sender, recipient and forwarder it is agreed with
	/// (codes of the tariff parameters, 0 for any) and the user's own rate values.
	/// </summary>
	public class SpecialRate : INotifyPropertyChanged
	{
		private int _sender;
		private int _recipient;
		private int _forwarder;
		private float _userRatePaymentUseWagon;
		private float _userCoeffEmptyWagonMileage;

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnNotifyPropertyChanged(string info)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
		}

		public SpecialRate()
		{
		}

		public SpecialRate(SpecialRate from)
		{
			_sender = from._sender;
			_recipient = from._recipient;
			_forwarder = from._forwarder;
			_userRatePaymentUseWagon = from._userRatePaymentUseWagon;
			_userCoeffEmptyWagonMileage = from._userCoeffEmptyWagonMileage;
		}

		public SpecialRate(ConsSpecialRateLight light, string root)
		{
			// A null light gives the same values as the parameterless constructor.
			if (light == null)
				return;
			_sender = light.Sender.Value;
			_recipient = light.Recipient.Value;
			_forwarder = light.Forwarder.Value;
			_userRatePaymentUseWagon = light.UserRatePaymentUseWagon;
			_userCoeffEmptyWagonMileage = light.UserCoeffEmptyWagonMileage;
		}

		public int Sender
		{
			get { return _sender; }
			set { Set(ref _sender, value, nameof(Sender)); }
		}

		public int Recipient
		{
			get { return _recipient; }
			set { Set(ref _recipient, value, nameof(Recipient)); }
		}

		public int Forwarder
		{
			get { return _forwarder; }
			set { Set(ref _forwarder, value, nameof(Forwarder)); }
		}

		/// <summary> Any party or user value is set. </summary>
		public bool IsNotByDefault => _sender != 0 || _recipient != 0 || _forwarder != 0 ||
			_userRatePaymentUseWagon != 0 || _userCoeffEmptyWagonMileage != 0;

		/// <summary> Back to any party and no user values. </summary>
		public void Clear()
		{
			// Clear on already-default values does nothing and raises no event.
			if (!IsNotByDefault)
				return;
			_sender = _recipient = _forwarder = 0;
			_userRatePaymentUseWagon = _userCoeffEmptyWagonMileage = 0;
			// Only IsNotByDefault is announced; listeners on Sender, Recipient or Forwarder get no
			// event of their own.
			OnNotifyPropertyChanged(nameof(IsNotByDefault));
		}

		public ConsSpecialRateLight GetLightObject()
		{
			var light = new ConsSpecialRateLight
			{
				UserRatePaymentUseWagon = _userRatePaymentUseWagon,
				UserCoeffEmptyWagonMileage = _userCoeffEmptyWagonMileage
			};
			// A zero code leaves that pair as the light object has it.
			if (_sender != 0)
				light.Sender = GetParty(CoeffSourceEnum.Sender, _sender);
			if (_recipient != 0)
				light.Recipient = GetParty(CoeffSourceEnum.Recipient, _recipient);
			if (_forwarder != 0)
				light.Forwarder = GetParty(CoeffSourceEnum.Forwarder, _forwarder);
			return light;
		}

		private static KeyValuePair<string, int> GetParty(CoeffSourceEnum source, int code)
		{
			// The name comes from the classifier's list for that party kind; with no entry for the
			// code, the code itself is used as the name, so 123 becomes "123".
			var name = App.DsApp.CoeffClassifier.GetContTrains(source).FirstOrDefault(p => p.Code == code)?.Name;
			return new KeyValuePair<string, int>(name ?? code.ToString(), code);
		}

		private void Set(ref int field, int value, string name)
		{
			// Setting an equal value raises no PropertyChanged.
			if (field == value) return;
			field = value;
			OnNotifyPropertyChanged(name);
		}
	}
}
