using System;

namespace LordaLia.SelmeRio.Model.Serialization
{
	[Flags]
	public enum FormViewEnum
	{
		None = 0,
		/// <summary>
		/// Краткое представление
		/// </summary>
		Short = 0x1,
		/// <summary>
		/// Полное представление
		/// </summary>
		Full = 0x2,
		/// <summary>
		/// Все представления
		/// </summary>
		All = Short | Full,
	}
}
