using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс описывает результат 
	/// </summary>
	[DataContract]
	public class CostValue
	{
		/// <summary>
		/// Валюта
		/// </summary>
		[DataMember]
		public int CurrencyId { get; set; }

		/// <summary>
		/// Тариф режим без НДС
		/// </summary>
		[DataMember]
		public decimal Cost { get; set; }

		/// <summary>
		/// Последовательный расчетный результат, с местом округления.
		/// </summary>
		[DataMember]
		public int Round { get; set; } = -1;

		//------------ дополнительно режим с НДС ------------

		/// <summary>
		/// Ставка НДС в строке
		/// </summary>
		[DataMember]
		public decimal Vat { get; set; }

		/// <summary>
		/// Тариф с НДС.
		/// </summary>
		[DataMember]
		public decimal CostVat { get; set; }

        /// <summary>
        /// Не значимый тариф.
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            // Only the currency decides emptiness: a non-zero Cost with CurrencyId 0 still counts
            // as empty.
            return CurrencyId == 0;
        }

		/// <summary>
		/// Пустой конструктор
		/// </summary>
		public CostValue() { }

		/// <summary>
		/// Конструктор создания
		/// </summary>
		/// <param name="cost"></param>
		public CostValue(CostValue cost)
		{
			// A null source leaves the defaults (Round -1, the rest zero), so the copy is empty.
			if (cost != null)
			{
				CurrencyId = cost.CurrencyId;
				Round = cost.Round;
				Cost = cost.Cost;
				Vat = cost.Vat;
				CostVat = cost.CostVat;

			}
		}

		/// <summary>
		/// Конструктор создания
		/// </summary>
		/// <param name="currencyId"></param>
		/// <param name="round"></param>
		/// <param name="cost"></param>
		/// <param name="vat"></param>
		/// <param name="costVat"></param>
		public CostValue(int currencyId, int round, decimal cost, decimal vat, decimal costVat)
		{
			// A zero or negative currency leaves every field at its default and drops the given
			// amounts. A zero cost with a positive currency is not empty.
			if (currencyId > 0)
			{
				CurrencyId = currencyId;
				Round = round;
				Cost = cost;
				Vat = vat;
				CostVat = costVat;
			}
		}
	}
}
