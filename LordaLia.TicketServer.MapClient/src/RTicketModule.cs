using System.Collections.Generic;

namespace LordaLia.TicketServer.MapClient
{
    /// <summary>
    /// Модуль с параметрами.
    /// </summary>
    public class RTicketModule
    {
        private RTicketModule()
        {
        }

        /// <summary>
        /// Конструктор для трансляции из произвольного модуля.
        /// </summary>
        /// <param name="module">Модуль.</param>
        public RTicketModule(AppModule module)
        {
            // A null module throws NullReferenceException.
            ModuleKey = module.ModuleKey;
            // Null at either level becomes an empty list, so ModuleParams is never null. A present
            // list is referenced, not copied, so edits through ModuleParams change the source
            // module.
            ModuleParams = module.ModuleSetting == null || module.ModuleSetting.Parameters == null
                ? new List<KeyValuePair<string, string>>()
                : module.ModuleSetting.Parameters;
        }

        /// <summary>
        /// Конструктор для трансляции из тикета сервера.
        /// </summary>
        /// <param name="module">Модуль.</param>
        public RTicketModule(TicketModule module)
        {
            ModuleKey = module.ModuleKey;
            // The same rule applies here: empty on null, shared otherwise.
            ModuleParams = module.ModuleParams ?? new List<KeyValuePair<string, string>>();
        }

        /// <summary>
        /// Ключ модуля.
        /// </summary>
        public string ModuleKey { get; private set; }

        /// <summary>
        /// Список параметров.
        /// </summary>
        public List<KeyValuePair<string, string>> ModuleParams { get; private set; }
    }
}
