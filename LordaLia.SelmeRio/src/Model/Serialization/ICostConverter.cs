namespace LordaLia.SelmeRio.Model.Serialization
{
	/// <summary>
	/// None means no operation; every other member rounds its result.
	/// </summary>
	public enum MathOperationEnum
	{
		None,
		/// <summary>
		/// суммирование с округлением
		/// </summary>
		Add,
		/// <summary>
		/// вычитание с округлением
		/// </summary>
		Sub,
		/// <summary>
		/// умножение с округлением
		/// </summary>
		Mul,
		/// <summary>
		/// деление с округлением
		/// </summary>
		Div,
		/// <summary>
		/// верхний округление
		/// </summary>
		Up,
		/// <summary>
		/// нижний округление
		/// </summary>
		Down,
	}
	
	/// <summary>
	/// Converts costs between currencies and accumulates them.
	/// </summary>
	public interface ICostConverter
	{

		/// <summary>
		/// Returns the cost expressed in the currency with the given id.
		/// </summary>
		CostValue ConvertTo(CostValue cost, int toCurrencyId);

		/// <summary>
		/// Returns nothing, so the sum is carried in sumCost.
		/// </summary>
		void Sum(CostValue sumCost, CostValue addValue);
	}
}
