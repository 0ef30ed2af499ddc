using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс описывает элемент в списсе уведомлений об ошибках или валидаций
	/// </summary>
	[DataContract]
	public class NotificationItem
	{
		/// <summary>
		/// Категория уведомления
		/// </summary>
		[DataMember]
		public int Category { get; set; }

		/// <summary>
		/// Код сообщения
		/// </summary>
		[DataMember]
		public string MessageCode { get; set; }= string.Empty;

		/// <summary>
		/// Текст уведомления об ошибке или валидаций
		/// </summary>
		[DataMember]
		public string MessageText { get; set; } = string.Empty;

		/// <summary>
		/// Дополнительная информация  для формы отображения ЕЦП
		/// </summary>
		[DataMember]
		public string Description { get; set; } = string.Empty;

		/// <summary>
		/// Дополнительная информация  для формы отображения ЕЦП
		/// </summary>
		[DataMember]
		public string Justification { get; set; }= string.Empty;
	}
}
