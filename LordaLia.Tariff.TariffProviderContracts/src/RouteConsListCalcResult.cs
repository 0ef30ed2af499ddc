using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс описывает результат консолидации маршрута перевозки
	/// </summary>
	[DataContract]
	public class RouteConsListCalcResult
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
		/// Рассчитанные маршруты перевозки
		/// </summary>
		[DataMember]
		public List<RouteConsCalcResult> RouteConsCalcResults { get; set; } = new List<RouteConsCalcResult>();
	}
}
