namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// Selects which wagons return.
	/// </summary>
	public enum DispatchComeBackEnum
	{
		/// <summary>
		/// не возвращать вагоны
		/// </summary>
		None,
		/// <summary>
		/// все вагоны
		/// </summary>
		All,
		/// <summary>
		/// без порожних
		/// </summary>
		ExceptCommon,
	}
}
