namespace LordaLia.SelmeRio.Model.Serialization
{
	public enum NormDocEnum
	{
		/// <summary>
		/// Values are explicit codes with gaps, so they must not be renumbered.
		/// </summary>
		MTT_TP = 3,
		ETT_TP = 4,
		PR_10_01 = 5,
		TP = 6,
		MTT = 7,
		MTT_VES = 8,
		PR_10_01_DOUBLE = 9,
		MTT_RU = 10,
		MTT_LAT = 11,
		/// <summary>
		/// Система управления вагонной службой
		/// </summary>
		SUR = 15,
		FORMULA_DOUBLE = 19,
		FIND_TABLE = 20,
		/// <summary>
		/// Не найдены данные в базе для расчета
		/// </summary>
		BASE_NOT_FOUND = 99,
	}
}
