/*
 * Carries the SOAP header name and payload for ClientTicketHandlerBehavior; the name is fixed at
 * construction, the payload may change later.
 */
using System.Runtime.Serialization;

namespace LordaLia.TicketServer
{
    [DataContract]
    public class BehaviorData
    {
        public BehaviorData(string headerName)
        {
            HeaderName = headerName;
        }

        [DataMember]
        public string HeaderName { get; private set; }

        [DataMember]
        public object TicketData { get; set; }
    }
}
