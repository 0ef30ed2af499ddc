using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс описывает результат пересчета рет перевозки
	/// </summary>
	[DataContract]
	public class RouteCalcResult
	{
		/// <summary>
		/// Результат 
		/// </summary>
		[DataMember]
		public bool IsResaltOk { get; set; }

		/// <summary>
		/// Дата на которую выполнялся расчет в формате Local
		/// </summary>
		[DataMember]
		public System.DateTime CalculationOnDate { get; set; }

		/// <summary>
		/// Информация о провайдере тарифа
		/// </summary>
		[DataMember]
		public string ProviderInfo { get; set; } = string.Empty;

		/// <summary>
		/// Перечень уведомлений об ошибках или валидации
		/// </summary>
		[DataMember]
		public List<NotificationItem> CalcNotifications { get; set; } = new List<NotificationItem>();

		/// <summary>
		/// Пересчитанный маршрут перевозки
		/// </summary>
		[DataMember]
		public Route Route { get; set; }
	}
}
