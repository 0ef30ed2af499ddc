using System;

namespace LordaLia.SelmeRio.Model.Serialization
{
	/// <summary>
	/// User-level categories use the low bits, developer-level ones use the high byte.
	/// </summary>
	[FlagsAttribute()]
	public enum NotificationCategoryEnum
	{
		Empty = 0,
		/// <summary>
		/// Информационное сообщение для пользователя
		/// </summary>
		Info = 1,
		/// <summary>
		/// Предупреждение для пользователя
		/// </summary>
		Warning = 2,
		/// <summary>
		/// Функционал не работает
		/// </summary>
		Demo = 4,
		/// <summary>
		/// Неисправимая ошибка (разработчику)
		/// </summary>
		Critical = 256,
		/// <summary>
		/// Нерегулируемое исключение (разработчику)
		/// </summary>
		Fatal = 512,
		/// <summary>
		/// Неопределенная ошибка
		/// </summary>
		Unknown = 0xFF00,
	}
}
