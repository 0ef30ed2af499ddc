using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LordaLia.TicketServer
{
    /// <summary>
    /// Описывает заголовок тикета приложения
    /// </summary>
    [DataContract]
    public class TicketHeaderV2
    {
        [DataMember]
        public string Id { get; set; } // Id тикета сервера

        [DataMember]
        public string ProductKey { get; set; }

        /// <summary>
        /// Not a DataMember; it is carried by StartTimeX below.
        /// </summary>
        public DateTime StartTime { get; set; } // Дата/время начала времени действия лицензии приложения

        /// <summary>
        /// Not a DataMember; it is carried by EndTimeX below.
        /// </summary>
        public DateTime EndTime { get; set; } // Дата/время конца времени действия лицензии приложения

        [DataMember]
        public string CASubject { get; set; } // Права сервера

        [DataMember]
        public string CUSubject { get; set; } // Права клиента

        [DataMember]
        public string UserHostKey { get; set; } // уникальный идентификатор клиента

        // Строковые представления дат для того, чтобы обеспечить корректную сериализацию		
        [DataMember]
        private string StartTimeX
        {
            // Written as UTC in the "u" format so both sides agree on the instant.
            get { return StartTime.ToUniversalTime().ToString("u"); }
            // Parsing the trailing Z gives local time with Kind Local. Text that does not parse
            // throws FormatException during deserialization.
            set { StartTime = DateTime.Parse(value); }
        }

        [DataMember]
        private string EndTimeX
        {
            get { return EndTime.ToUniversalTime().ToString("u"); }
            set { EndTime = DateTime.Parse(value); }
        }

        /// <summary>
        /// The "TicketV2" prefix tells this apart from the older header in logs. Null strings print
        /// as empty.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: id={1}, ProductKey={2}, CA='{3}', CU='{4}', StartTime='{5}', EndTime={6}",
                                 "TicketV2", Id ?? string.Empty,
                                 ProductKey ?? string.Empty,
                                 CASubject ?? string.Empty,
                                 CUSubject ?? string.Empty,
                                 StartTime.ToString("dd.MM.yyyy HH:mm:ss"),
                                 EndTime.ToString("dd.MM.yyyy HH:mm:ss"));
        }
    }
}
