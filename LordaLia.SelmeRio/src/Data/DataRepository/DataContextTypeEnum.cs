namespace LordaLia.SelmeRio.Data.DataRepository
{
	/// <summary>
	/// Selects which of the three data contexts is addressed.
	/// </summary>
	enum DataContextTypeEnum
	{
		/// <summary>
		/// Основные данные
		/// </summary>
		AppData,

		/// <summary>
		/// Карты
		/// </summary>
		MapObj,
		
		/// <summary>
		/// Данные пользователя
		/// </summary>
		UserData
	}
}
