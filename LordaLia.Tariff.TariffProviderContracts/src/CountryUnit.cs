using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс описывает струтуру расчета по тарифу
	/// </summary>
	[DataContract]
	public class CountryUnit : LogUnitResult
	{
		/// <summary>
		/// Индекс группы вагонов
		/// </summary>
		[DataMember]
		public int GroupIndex { get; set; }

		/// <summary>
		/// Причина, почему выполнялся расчет - это extrapolation, stepBackA, stepBackN
		/// </summary>
		[DataMember]
		public ReasonCalculationEnum ReasonCalculation { get; set; } = ReasonCalculationEnum.DirectRoute;

		/// <summary>
		/// Время в пути, расчетное
		/// </summary>
		[DataMember]
		public int TravelTime { get; set; }

		/// <summary>
		/// Код страны
		/// </summary>
		[DataMember]
		public int CountryId { get; set; }

		/// <summary>
		/// Название страны
		/// </summary>
		[DataMember]
		public string CountryName { get; set; } = string.Empty;

		/// <summary>
		/// Протяженность пути в км.
		/// </summary>
		[DataMember]
		public int RouteLength { get; set; }
	
		/// <summary>
		/// Тип почтовой транспортировки, подключен по рельсам, автоперевозки
		/// </summary>
		[DataMember]
		public PostsTypeEnum PostsType { get; set; } = PostsTypeEnum.PostInternal;

		/// <summary>
		/// Тип перевозки. Обычный, спецрейс и.т.п.
		/// </summary>
		[DataMember]
		public TransportationKindEnum TransportationKind { get; set; } = TransportationKindEnum.Normal;

		/// <summary>
		/// Обозначение нормативного документа 99 - нет
		/// </summary>
		[DataMember]
		public int NormDoc { get; set; } = 99;

		/// <summary>
		/// Код станции отправления
		/// </summary>
		[DataMember]
		public int StationFromId { get; set; }

		/// <summary>
		/// Код станции назначения
		/// </summary>
		[DataMember]
		public int StationToId { get; set; }

		/// <summary>
		/// Вычисленный ставкой НДС.
		/// </summary>
		[DataMember]
		public float  VatPercentage { get; set; } = float.NaN;

		/// <summary>
		/// Расчетный тариф
		/// </summary>
		[DataMember]
		public CostValue Tariff { get; set; } = new CostValue();
	}
}
