using System;

namespace LordaLia.SelmeRio.Modules
{
	/// <summary>
	/// Список доступных моделей для обращения из AppController
	/// </summary>
	[FlagsAttribute()]
	public enum ModulesTypeEnum
	{
		/// <summary>
		/// Module bits may be combined when addressing several modules.
		/// </summary>
		None = 0,
		AppCommon = 1,
		Map = 2,
		Cons = 4,
		Update = 8,
		Archive = 16,
		Logistic = 32,
	}
}
