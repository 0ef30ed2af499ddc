namespace LordaLia.SelmeRio.Model.Map
{
	/// <summary>
	/// Who a map object belongs to.
	/// </summary>
	public enum MapObjectOwnerEnum
	{
		/// <summary>
		/// Системный для любого пользователя
		/// </summary>
		Systems,
		/// <summary>
		/// Для разработчика
		/// </summary>
		Developers,
		/// <summary>
		/// Для пользователя
		/// </summary>
		Users,
	}
}
