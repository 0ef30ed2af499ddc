using System;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс описывающий курс валют
	/// </summary>

	[DataContract]
	public class CurrencyRate
	{
		/// <summary>
		/// Идентификатор страны (валюта для которой с ЦБ или другой системы пришел курс).
		/// </summary>
		[DataMember]
		public int Country { get; set; }

		/// <summary>
		/// Дата котировки.
		/// </summary>
		[DataMember]
		public DateTime Date { get; set; }

		/// <summary>
		/// Валюта из которой приходит расчетная валюта.
		/// </summary>
		[DataMember]
		public int CurrencyFrom { get; set; }

		/// <summary>
		/// Расчечная валюта.
		/// </summary>
		[DataMember]
		public int CurrencyTo { get; set; }

		/// <summary>
		/// Значение валюты из которой.
		/// </summary>
		[DataMember]
		public decimal ValueFrom { get; set; }

		/// <summary>
		/// Значение расчетной валюты.
		/// </summary>
		[DataMember]
		public decimal ValueTo { get; set; }

		/// <summary>
		/// Источник пришедшего значения.
		/// </summary>
		[DataMember]
		public int Source { get; set; }

		/// <summary>
		/// Если поставщик курсов предоставляет ссылку на данному котировку.
		/// </summary>
		[DataMember]
		public string Url { get; set; }
	}
}
