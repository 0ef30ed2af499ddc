namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// Скорость продвижения отправок 
	/// </summary>
	public enum DispatchSpeedEnum
	{
		/// <summary>
		/// Тяжеловесный поезд
		/// </summary>
		Freight = 1,
		/// <summary>
		/// Скорый поезд
		/// </summary>
		High = 2,
		/// <summary>
		/// Пассажирский поезд
		/// </summary>
		Passenger = 4,
	}
}
