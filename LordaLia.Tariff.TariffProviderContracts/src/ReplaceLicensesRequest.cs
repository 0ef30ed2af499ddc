using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	///     Класс для передачи данных запроса об замене лицензий.
	/// </summary>
	[DataContract]
	public class ReplaceLicensesRequest
	{
		/// <summary>
		///		Идентификатор лицензии, которую нужно деактивировать.
		/// </summary>
		[DataMember]
		public string LicenceIdOld { get; set; }

		/// <summary>
		///		Идентификатор лицензии, которую нужно активировать.
		/// </summary>
		[DataMember]
		public string LicenceIdNew { get; set; }
	}
}
