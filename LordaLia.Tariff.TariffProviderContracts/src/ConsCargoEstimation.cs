using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс ConsCargoEstimation описывающий оценку стоимость груза
	/// </summary>

	[DataContract]
	public class ConsCargoEstimation
	{
		/// <summary>
		/// Код валюты
		/// </summary>
		[DataMember]
		public int CurrencyId { get; set; }

		/// <summary>
		///  Объявленная стоимость груза
		/// </summary>
		[DataMember]
		public int Value { get; set; }

        /// <summary>
        /// Объект не является валидным
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
		{
			// One zero field is enough to make it empty. Negative values are not treated as empty.
			return this.Value == 0 || this.CurrencyId == 0;
		}
	}
}
