/*
 * Third-format ticket content: a TicketHeaderV3 plus a list of TicketModule key/parameter entries,
 * both null until assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LordaLia.TicketServer
{
    [DataContract]
    public class TicketContentV3
    {
        [DataMember]
        public TicketHeaderV3 Header { get; set; }

        [DataMember]
        public List<TicketModule> Modules { get; set; }

    }
}
