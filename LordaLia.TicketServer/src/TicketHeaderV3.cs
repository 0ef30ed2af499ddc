using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LordaLia.TicketServer
{
    /// <summary>
    /// Описывает заголовок тикета приложения
    /// </summary>
    [DataContract]
    public class TicketHeaderV3
    {
        [DataMember]
        public string Id { get; set; } // Id тикета сервера

        [DataMember]
        public string ProductKey { get; set; }

        /// <summary>
        /// Unlike V2, the DateTime values are DataMembers directly, so their Kind travels with the
        /// serializer's own format and no string copies are needed.
        /// </summary>
        [DataMember]
        public DateTime StartTime { get; set; } // Дата/время начала времени действия лицензии приложения

        [DataMember]
        public DateTime EndTime { get; set; } // Дата/время конца времени действия лицензии приложения

        [DataMember]
        public string CASubject { get; set; } // Права сервера

        [DataMember]
        public string CUSubject { get; set; } // Права клиента

        [DataMember]
        public string UserHostKey { get; set; } // уникальный идентификатор клиента

        
        /// <summary>
        /// The dates print as they are held, in whatever Kind they arrived with. Null strings print
        /// as empty.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: id={1}, ProductKey={2}, CA='{3}', CU='{4}', StartTime='{5}', EndTime={6}",
                                 "TicketV3", Id ?? string.Empty,
                                 ProductKey ?? string.Empty,
                                 CASubject ?? string.Empty,
                                 CUSubject ?? string.Empty,
                                 StartTime.ToString("dd.MM.yyyy HH:mm:ss"),
                                 EndTime.ToString("dd.MM.yyyy HH:mm:ss"));
        }
    }
}
