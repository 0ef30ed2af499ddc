using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LordaLia.SelmeRio.Common;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// The tariff parameters chosen for a consignment: by default, or the listed codes (name, code).
	/// </summary>
	public class ConsCoeff : INotifyPropertyChanged
	{
		private bool _isByDefault = true;

		/// <summary>
		/// Codes are equal when their values are, whatever their names.
		/// </summary>
		public static IEqualityComparer<KeyValuePair<string, int>> CoeffCodeComparer { get; } = new CoeffCodeEquality();

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnNotifyPropertyChanged(string info)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
		}

		public ConsCoeff()
		{
		}

		public ConsCoeff(ConsCoeff fromCoeff)
		{
			_isByDefault = fromCoeff.IsByDefault;
			Codes.AddRange(fromCoeff.Codes);
		}

		/// <summary>
		/// Codes the classifier no longer has are dropped and logged under root.
		/// </summary>
		public ConsCoeff(ConsCoeffLight light, string root)
		{
			_isByDefault = light.IsByDefault;
			foreach (var code in light.Codes)
			{
				if (App.DsApp.CoeffClassifier.GetElement(code.Value) != null)
				{
					Codes.Add(code);
					continue;
				}
				RestoreManager.RestoreLog.Add(new RestoreLogElement
				{
					State = ErrorStateEnum.Warning,
					SourcePath = root,
					PropertyName = CodeMsg.Common_Coefficients,
					ErrName = code.Key + " - " + CodeMsg.Cl_Restore_NotExist,
					CorrectionName = string.Empty
				});
			}
		}

		public bool IsByDefault
		{
			get { return _isByDefault; }
			set
			{
				if (_isByDefault == value) return;
				_isByDefault = value;
				OnNotifyPropertyChanged(nameof(IsByDefault));
			}
		}

		public List<KeyValuePair<string, int>> Codes { get; } = new List<KeyValuePair<string, int>>();

		public ConsCoeffLight GetLightObject()
		{
			return new ConsCoeffLight
			{
				IsByDefault = _isByDefault,
				Codes = Codes.ToList()
			};
		}

		private class CoeffCodeEquality : IEqualityComparer<KeyValuePair<string, int>>
		{
			public bool Equals(KeyValuePair<string, int> x, KeyValuePair<string, int> y) => x.Value == y.Value;

			public int GetHashCode(KeyValuePair<string, int> obj) => obj.Value.GetHashCode();
		}
	}
}
