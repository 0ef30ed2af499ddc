namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// Auto = 0 means auto-detect; the others are single bits, 0x10 through 0x80.
	/// </summary>
	public enum TransportationKindEnum
	{
		/// <summary>
		/// Авто-определение
		/// </summary>
		Auto = 0,
		/// <summary>
		/// Обычные перевозки
		/// </summary>
		Normal = 0x80,
		/// <summary>
		/// Транзитные перевозки
		/// </summary>
		Transit = 0x40,
		/// <summary>
		/// Экспортные перевозки
		/// </summary>
		Exports = 0x20,
		/// <summary>
		/// Импортные перевозки
		/// </summary> 
		Imports = 0x10,
	}
}
