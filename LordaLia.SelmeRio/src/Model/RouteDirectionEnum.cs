namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// Route direction; Full is the first value, 0.
	/// </summary>
	public enum RouteDirectionEnum
	{
		/// <summary>
		/// Под вопросом
		/// </summary>
		Full,

		/// <summary>
		/// Подачи
		/// </summary>
		Supply,
		
		/// <summary>
		/// В
		/// </summary>
		To,

		/// <summary>
		/// Из
		/// </summary>
		Back,
	}
}
