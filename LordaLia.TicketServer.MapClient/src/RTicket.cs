using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaLia.TicketServer.MapClient
{
    /// <summary>
    /// Тикет с сервера.
    /// </summary>
    public class RTicket
    {
        private RTicket()
        {
        }

        /// <summary>
        /// Конструктор, транслирующий тикет сервера, в локальный тикет.
        /// </summary>
		/// <param name="isOk">Значение свойства.</param>
        /// <param name="appContent">Тикет сервера.</param>
        public RTicket(bool isOk, TicketAppModuleContentV2 appContent)
        {
            IsOK = isOk;
            // When isOk is false or appContent is null, Header and Modules stay null. IsOK can be
            // true with no header, so readers must check Header as well as IsOK.
            if (isOk && appContent != null)
            {
                Header = new RTicketHeader(((TicketContentV2)appContent).Header);
                // A missing module list becomes an empty one, so Modules is non-null whenever
                // Header is set.
                if (appContent.Modules == null)
                {
                    Modules = new List<RTicketModule>();
                }
                else
                {
                    // The resulting list is new, but each module's parameter list may still be
                    // shared with the source module.
                    Modules = appContent.Modules.Select(p => new RTicketModule(p)).ToList();
                }
            }
        }

        /// <summary>
        /// Конструктор, транслирующий тикет сервера, в локальный тикет.
        /// </summary>
		/// <param name="isOk">Значение свойства.</param>
		/// <param name="appContent">Тикет сервера.</param>
		public RTicket(bool isOk, TicketContentV3 appContent)
        {
            IsOK = isOk;
            // This is the same mapping as the V2 constructor; keep the two in step.
            if (isOk && appContent != null)
            {
                Header = new RTicketHeader(appContent.Header);
                if (appContent.Modules == null)
                {
                    Modules = new List<RTicketModule>();
                }
                else
                {
                    Modules = appContent.Modules.Select(p => new RTicketModule(p)).ToList();
                }
            }
        }

        /// <summary>
        /// Получен ли тикет.
        /// </summary>
        public bool IsOK { get; private set; }

        /// <summary>
        /// Исключение или null, если нет исключения.
        /// </summary>
        public Exception Error { get; set; }

        /// <summary>
        /// Состояние программы работы с ключом опроса.
        /// </summary>
        public ProgramStateEnum State { get; set; }

        /// <summary>
        /// Заголовок тикета.
        /// </summary>
        public RTicketHeader Header { get; private set; }

        /// <summary>
        /// Список модулей.
        /// </summary>
        public List<RTicketModule> Modules { get; private set; }
    }
}
