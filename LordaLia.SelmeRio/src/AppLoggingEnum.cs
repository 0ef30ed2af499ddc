namespace LordaLia.SelmeRio
{
	/// <summary>
	/// Flag bits combine a severity (low four bits) with a source (0x10 application, 0x20 IO
	/// access); for example ApplicationWarning is 0x10 | 0x4 = 0x14.
	/// </summary>
	[System.Flags]
	public enum AppLoggingEnum : uint
	{
		/// <summary>
		/// Все
		/// </summary>
		All = 0xFFFFffff,

		/// <summary>
		/// Никаких
		/// </summary>
		None = 0,

		/// <summary>
		/// Фатальные и критические
		/// </summary>
		Fatal = 1,

		/// <summary>
		/// Критические
		/// </summary>
		Critical = 2, 

		/// <summary>
		/// Предупреждения
		/// </summary>
		Warning = 4,

		/// <summary>
		/// Информационные
		/// </summary>
		Info = 8,

		/// <summary>
		/// От всего приложения
		/// </summary>
		Application = 0x10,

		/// <summary>
		/// Фатальные от всего приложения
		/// </summary>
		ApplicationFatal = Application | Fatal,

		/// <summary>
		/// Критические от всего приложения
		/// </summary>
		ApplicationCritical = Application | Critical, 

		/// <summary>
		/// Предупреждения от всего приложения
		/// </summary>
		ApplicationWarning = Application | Warning,

		/// <summary>
		/// Информационные от всего приложения
		/// </summary>
		ApplicationInfo = Application | Info,

		/// <summary>
		/// От всех компонентов, которые производят IO операции
		/// </summary>
		IoAccess = 0x20, 

		/// <summary>
		/// Фатальные от всех компонентов, которые производят IO операции
		/// </summary>
		IoAccessFatal = Fatal | IoAccess,

		/// <summary>
		/// Критические от всех компонентов, которые производят IO операции
		/// </summary>
		IoAccessCritical = Critical | IoAccess,

		/// <summary>
		/// Предупреждения от всех компонентов, которые производят IO операции
		/// </summary>
		IoAccessWarning = Warning | IoAccess, 

		/// <summary>
		/// Информационные от всех компонентов, которые производят IO операции
		/// </summary>
		IoAccessInfo = Info | IoAccess,
		
		/// <summary>
		/// От всех компонентов приложения
		/// </summary>
		Debug = 0x80, 

		/// <summary>
		/// Все шаги всех компонентов приложения
		/// </summary>
		DebugEachStep = Debug + 0x40,

		/// <summary>
		/// Информация об отсутствии созданного отчета или пустых его секций
		/// </summary>
		DebugNoDataWarning = Debug + 0x04,
	}
}
