namespace LordaLia.SelmeRio.Model.Serialization
{
	public enum SpecialRateEnum
	{
		/// <summary>
		/// Values 6 and 7 are explicit codes, not positions in the list.
		/// </summary>
		None = 0,

		/// <summary>
		/// Без наценки
		/// </summary>
		WithoutModify = 6,

		/// <summary>
		/// Без наценки
		/// </summary>
		WithoutModifyPrimary = 7,
	}
}
