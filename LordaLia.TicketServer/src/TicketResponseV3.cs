using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LordaLia.TicketServer
{
    /// <summary>
    /// Описывает ответ на запрос на тикет сервера
    /// </summary>
    [DataContract]
    public class TicketResponseV3
    {
        [DataMember]
        public string Id { get; set; } // Id отправленного тикета = null, если Message не null
        [DataMember]
        public string Message { get; set; } // Сообщение, если Id = null

        [DataMember]
        public TicketDataV3 AppData { get; set; } // Тикет приложения, подписанный сервером
        [DataMember]
        public TicketDataV3 ServiceData { get; set; }


        /// <summary>
        /// Only Id decides success, as in V2. AppData and ServiceData may still be null.
        /// </summary>
        public bool IsOk()
        {
            return (Id != null);
        }
    }

    [DataContract]
    public class TicketDataV3
    {
        [DataMember]
        public byte[] Data { get; set; }
        
        /// <summary>
        /// Names the kind of payload in Data, so the receiver knows how to read the bytes.
        /// </summary>
        [DataMember]
        public string DataType { get; set; }
        
    }
}
