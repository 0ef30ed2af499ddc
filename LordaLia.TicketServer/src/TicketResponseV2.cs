using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LordaLia.TicketServer
{
    /// <summary>
    /// Описывает ответ на запрос на тикет сервера
    /// </summary>
    [DataContract]
    public class TicketResponseV2
    {
        [DataMember]
        public string Id { get; set; } // Id отправленного тикета = null, если Message не null
        [DataMember]
        public string Message { get; set; } // Сообщение, если Id = null

        [DataMember]
        public TicketDataV2 AppData { get; set; } // Тикет приложения, подписанный сервером
        [DataMember]
        public TicketDataV2 ServiceData { get; set; }
        
        [DataMember]
        public TicketDataV2 ExtData { get; set; }

        /// <summary>
        /// Success is judged only by Id, matching the Id/Message rule. AppData and the other parts
        /// may still be null.
        /// </summary>
        public bool IsOk()
        {
            return (Id != null);
        }
    }

    /// <summary>
    /// The fields are private DataMembers. DataContractSerializer fills them without calling the
    /// constructor, which is why there are no setters.
    /// </summary>
    [DataContract]
    public class TicketDataV2
    {
        [DataMember]
        private byte[] _data;
        [DataMember]
        private byte[] _options;

        /// <summary>
        /// Neither argument is checked or copied, so the caller's arrays are shared.
        /// </summary>
        public TicketDataV2(byte[] data, byte[] options)
        {
            _data = data;
            _options = options;
        }

        public byte[] Data
        {
            get { return _data; }
        }

        public byte[] Options
        {
            get { return _options; }
        }
    }
}
