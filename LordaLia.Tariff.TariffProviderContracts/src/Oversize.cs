using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс Oversize описывает негабаритный груз
	/// </summary>
	[DataContract]
	public class Oversize
	{
        /// <summary>
        /// Грузогабаритный класс нижний
        /// </summary>
        [DataMember]
        public int Bottom { get; set; }

        /// <summary>
        /// Грузогабаритный класс боковой
        /// </summary>
        [DataMember]
        public int Side { get; set; }

        /// <summary>
        /// Грузогабаритный класс верхний
        /// </summary>
        [DataMember]
        public int Top { get; set; }

        /// <summary>
        /// Доп. Информация "Выделяются автояма"
        /// 0 - нет информации
        /// 1 - "да", грузогабаритный груз требует индивидуальную автояму;
        /// 2 - "нет", грузогабаритный груз не требует индивидуальной автоямы
        /// </summary>
        [DataMember]
        public int Extra { get; set; }

        /// <summary>
        /// Груз не является незначным
        /// </summary>
        /// <returns></returns>
        public bool IsOversized()
        {
            // Any non-zero field marks the cargo as oversized, including negatives. Extra alone (1
            // or 2) does so even when Bottom, Side and Top are all 0.
            return Bottom != 0 || Side != 0 || Top != 0 || Extra != 0;
        }
    }
}
