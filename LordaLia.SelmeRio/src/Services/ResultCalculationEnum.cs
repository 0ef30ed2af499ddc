namespace LordaLia.SelmeRio.Services
{
	public enum ResultCalculationEnum
	{
		/// <summary>
		/// Успешный расчет
		/// </summary>
		Ok = 0,
		/// <summary>
		/// Расчет отменен
		/// </summary>
		Canceled = 1,
		/// <summary>
		/// Расчетный модуль не открыт
		/// </summary>
		CalculatorNotOpened = 2,

		/// <summary>
		/// Codes from 3 up are failures; 0 to 2 are success, cancel and module not open.
		/// </summary>
		ErrorInParameters = 3,
		ErrorRequiredDataNotFound = 4,
		ErrorInnerException = 5,
		ErrorNotSupported = 6,
		ErrorCommunication = 7,
		ErrorTicket = 8,
	}
}
