using System.ComponentModel;
using LordaLia.SelmeRio.Model.Serialization;

namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// Degrees of oversize (out of gauge) by side: bottom, side, top and extra.
	/// </summary>
	public class Oversize : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		private void OnNotifyPropertyChanged(string info)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
		}

		public Oversize(int bottom, int side, int top, int extra)
		{
			Bottom = bottom;
			Side = side;
			Top = top;
			Extra = extra;
		}

		public Oversize(OversizeLight light)
			: this(light?.Bottom ?? 0, light?.Side ?? 0, light?.Top ?? 0, light?.Extra ?? 0)
		{
		}

		public int Bottom { get; private set; }
		public int Side { get; private set; }
		public int Top { get; private set; }
		public int Extra { get; private set; }

		public bool IsOversized => Bottom != 0 || Side != 0 || Top != 0 || Extra != 0;

		/// <summary>
		/// Sets all four degrees; raises PropertyChanged only when one of them changes.
		/// </summary>
		public void SetOversized(int bottom, int side, int top, int extra)
		{
			if (Bottom == bottom && Side == side && Top == top && Extra == extra)
				return;
			Bottom = bottom;
			Side = side;
			Top = top;
			Extra = extra;
			OnNotifyPropertyChanged(nameof(IsOversized));
		}

		public OversizeLight GetLightObject()
		{
			return new OversizeLight { Bottom = Bottom, Side = Side, Top = Top, Extra = Extra };
		}

		public override string ToString()
		{
			return GetLightObject().ToString();
		}
	}
}
