using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс Country
	/// </summary>
	[DataContract]
	public class Country 
	{
		/// <summary>
		/// Код страны
		/// </summary>
		[DataMember]
		public int Code { get; set; }
	}
}
