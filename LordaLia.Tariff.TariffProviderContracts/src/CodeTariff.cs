using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Кодтариф
	/// </summary>
	[DataContract]
	public class CodeTariff
	{
        /// <summary>
        /// Код
        /// </summary>
        [DataMember]
        public uint Code { get; set; }

        /// <summary>
        /// Код родительского тарифа
        /// </summary>
        [DataMember]
        public uint ParentCode { get; set; }

        /// <summary>
        /// Название тарифа
        /// </summary>
        [DataMember]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Маска режимов в которых выводить в величину тарифа
        /// </summary>
        [DataMember]
        public uint Mode { get; set; }

        /// <summary>
        /// Выводить тариф в печатную форму для ЕЦП
        /// </summary>
        [DataMember]
        public bool IsShowInDoc { get; set; }

        /// <summary>
        /// В какой схеме будет использован данный тариф
        /// </summary>
        [DataMember]
        public uint SchemeUsing { get; set; }

        /// <summary>
        /// Приоритет тарифа, применяется в схеме 44#3
        /// </summary>
        [DataMember]
        public uint Priority { get; set; }
	}
}
