namespace LordaLia.SelmeRio.Model.Serialization
{
	/// <summary>
	/// Section values share the low bits 0x80 and differ in the high nibble, for example Primary is
	/// 0x380; None is 0.
	/// </summary>
	public enum CoeffTypeEnum
	{
		/// <summary>
		/// Текущие непосредственно кроме поля "Признак расчета", для которого нет. 
		/// например параметры наценки.
		/// </summary>
		None = 0,

		/// <summary>
		/// Раздел модификации тарифа
		/// </summary>
		TariffModify = 0x180,

		/// <summary>
		/// Раздел расчета Налога на добавленную стоимость
		/// </summary>
		TariffVat = 0x280,

		/// <summary>
		/// Первоначальные понятия
		/// </summary>
		Primary = 0x380,
		
		/// <summary>
		/// Второстепенные понятия
		/// </summary>
		Secondary = 0x480,

		/// <summary>
		/// окончательная сумма
		/// </summary>
		OverSumm = 0x580,

		/// <summary>
		/// Другие параметры
		/// </summary>
		Never = 0xFF80
	}
}
