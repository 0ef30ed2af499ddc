using System;

namespace LordaLia.TicketServer.MapClient
{
    /// <summary>
    /// Заголовок тикета.
    /// </summary>
    public class RTicketHeader
    {
        private RTicketHeader()
        {
        }

        /// <summary>
        /// Конструктор заголовка тикета V2.
        /// </summary>
        /// <param name="header">Заголовок для трансляции.</param>
        public RTicketHeader(TicketHeaderV2 header)
        {
            // A null header throws NullReferenceException. Both constructors copy the same seven
            // fields, so a field added to one must be added to the other.
            Id = header.Id;
            ProductKey = header.ProductKey;
            StartTime = header.StartTime;
            EndTime = header.EndTime;
            CASubject = header.CASubject;
            CUSubject = header.CUSubject;
            UserHostKey = header.UserHostKey;
        }

        /// <summary>
        /// Конструктор заголовка тикета V3.
        /// </summary>
        /// <param name="header">Заголовок для трансляции.</param>
        public RTicketHeader(TicketHeaderV3 header)
        {
            Id = header.Id;
            ProductKey = header.ProductKey;
            StartTime = header.StartTime;
            EndTime = header.EndTime;
            CASubject = header.CASubject;
            CUSubject = header.CUSubject;
            UserHostKey = header.UserHostKey;
        }

        /// <summary>
        /// Уникальный идентификатор ключа.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Ключ продукта.
        /// </summary>
        public string ProductKey { get; private set; }

        /// <summary>
        /// Время начала.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Время окончания.
        /// </summary>
        public DateTime EndTime { get; private set; }

        /// <summary>
        /// Сертификат УЦ.
        /// </summary>
        public string CASubject { get; private set; }

        /// <summary>
        /// Сертификат пользователя.
        /// </summary>
        public string CUSubject { get; private set; }

        /// <summary>
        /// Ключ пользователя.
        /// </summary>
        public string UserHostKey { get; private set; }

        /// <summary>
        /// The text is always labelled TicketV3, even for a header built from TicketHeaderV2.
        /// UserHostKey is left out of the text.
        /// </summary>
        public override string ToString()
        {
            // Null strings print as empty. In the date format, ':' is the current culture's time
            // separator and '.' is literal, so the text can differ between cultures. HH is the
            // 24-hour clock.
            return string.Format("{0}: id={1}, ProductKey={2}, CA='{3}', CU='{4}', StartTime='{5}', EndTime={6}",
                "TicketV3", Id ?? string.Empty, ProductKey ?? string.Empty,
                CASubject ?? string.Empty, CUSubject ?? string.Empty,
                StartTime.ToString("dd.MM.yyyy HH:mm:ss"), EndTime.ToString("dd.MM.yyyy HH:mm:ss"));
        }
    }
}
