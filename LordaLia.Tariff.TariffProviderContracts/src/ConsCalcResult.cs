using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс описывает результат расчета тарифа для одной группы вагонов/контейнеров 
	/// </summary>
	[DataContract]
	public class ConsCalcResult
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
		/// Язык локализации
		/// </summary>
		[DataMember]
		public string CultureName { get; set; }

		/// <summary>
		/// Информация о провайдере тарифа
		/// </summary>
		[DataMember]
		public string ProviderInfo { get; set; } = string.Empty;

		/// <summary>
		/// Исходный уникальный Id, полученный с мастер-данных,
		/// используется для нормативного расчета.
		/// </summary>
		[DataMember]
		public string SourceConsId { get; set; } = string.Empty;

		/// <summary>
		/// Перечень уведомлений об ошибках или валидации
		/// </summary>
		[DataMember]
		public List<NotificationItem> CalcNotifications { get; set; } = new List<NotificationItem>();

		/// <summary>
		/// Просчитанный объект
		/// </summary>
		[DataMember]
		public RouteCons Route { get; set; }

		/// <summary>
		/// Общее время в пути, посчитанное на дату расчета
		/// </summary>
		[DataMember]
		public int TravelTime { get; set; }
		
		/// <summary>
		/// Общее время в пути, в обратном направлении
		/// </summary>
		[DataMember]
		public int TravelTimeBack { get; set; }

		/// <summary>
		/// Причина, которая привела к расчету. Прямое сообщение или в обратном направлении
		/// </summary>
		[DataMember]
		public ReasonCalculationEnum ReasonCalculation { get; set; } = ReasonCalculationEnum.DirectRoute;

		/// <summary>
		/// Сгрупированный вес
		/// </summary>
		[DataMember]
		public float CargoWeight { get; set; }

		/// <summary>
		/// Количество выполненных попыток расчета
		/// </summary>
		[DataMember]
		public int CalcCount { get; set; }

		/// <summary>
		/// Количество сгрупированных консолидаций
		/// </summary>
		[DataMember]
		public int GroupCount { get; set; } = 1;

		/// <summary>
		/// Результат подсчета кодовых тарифов.
		/// </summary>
		[DataMember]
		public CostValue Tariff { get; set; } = new CostValue();

		/// <summary>
		/// Результаты по каждой стране, в зависимости от провайдера
		/// </summary>
		[DataMember]
		public List<CountryResult> CountryResults { get; set; } = new List<CountryResult>(2);
	}
}
