using System;

namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// Тип локомотива
	/// </summary>
	[FlagsAttribute()]
	public enum DispatchLocomotiveEnum
	{
		/// <summary>
		/// The own-locomotive bits are 0x2 and 0x4; the railway-locomotive bits are 0x8 through
		/// 0x20.
		/// </summary>
		Empty = 0,
		/// <summary>
		/// Любой
		/// </summary>
		Default = 0x1,
		/// <summary>
		/// Собственный дизельный
		/// </summary>
		OwnDiesel = 0x2,
		/// <summary>
		/// Собственный электро
		/// </summary>
		OwnElectric = 0x4,
		/// <summary>
		/// Локомотив РЖД
		/// </summary>
		RwLocomotive = 0x8,
		/// <summary>
		/// Локомотив РЖД дизельный
		/// </summary>
		RwDiesel = 0x10,
		/// <summary>
		/// Локомотив РЖД электро
		/// </summary>
		RwElectric = 0x20,
	}
}
