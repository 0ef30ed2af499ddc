using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LordaLia.TicketServer
{
    /// <summary>
    /// Описывает принадлежность приложения к модулю (приложение управляющее) тикета сервера
    /// </summary>
    [DataContract]
    public class TicketModule
    {
        [DataMember]
        public string ModuleKey { get; set; }

        /// <summary>
        /// A list of key/value pairs, not a dictionary, so duplicate keys are kept and their order
        /// is preserved.
        /// </summary>
        [DataMember]
        public List<KeyValuePair<string, string>> ModuleParams { get; set; }
    }
}
