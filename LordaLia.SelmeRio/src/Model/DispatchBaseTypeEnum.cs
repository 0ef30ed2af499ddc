using System;

namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// Тип отправки
	/// </summary>
	[FlagsAttribute()]
	public enum DispatchBaseTypeEnum
	{
		/// <summary>
		/// Empty is 0; a dispatch may combine the wagon and container bits.
		/// </summary>
		Empty = 0,
		/// <summary>
		/// вагонная отправка
		/// </summary>
		Wagonload = 1,
		/// <summary>
		/// контейнерная отправка
		/// </summary>
		Containerload = 2,
	}
}
