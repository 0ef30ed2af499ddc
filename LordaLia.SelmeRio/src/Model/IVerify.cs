using LordaLia.SelmeRio.Common;

namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// Reports one validation message by module name and message id, together with its state.
	/// </summary>
	public delegate void ValidateMessageEventHandler(object sender, string moduleName, int messageId, ErrorStateEnum state);

	/// <summary>
	/// Validate returns whether there were no critical errors; Validated and FirstCriticalMessageId
	/// report the result.
	/// </summary>
	interface IVerify
	{
		event ValidateMessageEventHandler ValidatedMessage;

		/// <summary>
		/// Идентификатор сообщения с критической ошибкой
		/// </summary>
		int FirstCriticalMessageId { get; }

		/// <summary>
		/// Успешная или безуспешная валидация класса
		/// </summary>
		bool Validated { get; }

		/// <summary>
		/// Выполняет проверку на корректность указанных значений
		/// </summary>
		/// <returns>Возвращает признак того, 
		/// что проверка завершилась без критичных ошибок</returns>
		bool Validate();
	}
}
