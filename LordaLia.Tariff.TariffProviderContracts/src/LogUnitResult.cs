using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс описывает логику рассчета тарифа и комментарии, в иерархии
	/// </summary>
	[KnownType(typeof(CountryUnit))]
	[KnownType(typeof(TariffResult))]
	[KnownType(typeof(TariffUnitResult))]
	[KnownType(typeof(TariffUnitBasic))]
	[KnownType(typeof(CoeffValueUnit))]
	[KnownType(typeof(CoeffUnit))]
	[DataContract]
	public class LogUnitResult
	{
		/// <summary>
		/// Ссылка на документ
		/// </summary>
		[DataMember]
		public string DocumentLink { get; set; } = string.Empty;

		/// <summary>
		/// Комментарий к строке
		/// </summary>
		[DataMember]
		public string Comment { get; set; } = string.Empty;

		/// <summary>
		/// Отображение в печатной форме
		/// </summary>
		[DataMember]
		public FormViewEnum FormView { get; set; } = FormViewEnum.All;

		/// <summary>
		/// лист детализации
		/// </summary>
		[DataMember]
		public List<LogUnitResult> Childs { get; set; } = new List<LogUnitResult>();
    }
}
