/*
 * Ticket content in a second format: a base class holding a TicketHeaderV2, and three subclasses
 * that add an array of app modules, service modules or extensions. KnownType on the base lets the
 * data contract serializer accept any of the subclasses where TicketContentV2 is declared. Each
 * subclass passes the header through the base constructor and leaves its array null until the
 * property is set.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LordaLia.TicketServer
{
    [DataContract]
    [KnownType(typeof(TicketAppModuleContentV2))]
    [KnownType(typeof(TicketServiceModuleContentV2))]
    [KnownType(typeof(TicketExtensionModuleContentV2))]
    public class TicketContentV2
    {
        [DataMember]
        private TicketHeaderV2 _header;

        protected TicketContentV2()
        {
        }

        public TicketContentV2(TicketHeaderV2 header)
        {
            _header = header;
        }

        /// <summary>
        /// Read-only; the header comes only from the constructor or the serializer.
        /// </summary>
        public TicketHeaderV2 Header
        {
            get { return _header; }
        }

        /// <summary>
        /// Returns the header's text, which begins "TicketV2: id=…"; the module, service and
        /// extension arrays are not included.
        /// </summary>
        public override string ToString()
        {
            return _header.ToString();
        }
    }

    [DataContract]
    public class TicketAppModuleContentV2 : TicketContentV2
    {
        [DataMember]
        private AppModule[] _appModules; 

        public TicketAppModuleContentV2(TicketHeaderV2 header) : base(header)
        {
        }

        public AppModule[] Modules
        {
            get { return _appModules; }
            set { _appModules = value; }
        }
    }

    [DataContract]
    public class TicketServiceModuleContentV2 : TicketContentV2
    {
        [DataMember]
        private ServiceModule[] _serviceModules;

        public TicketServiceModuleContentV2(TicketHeaderV2 header) : base(header)
        {
        }

        public ServiceModule[] Services
        {
            get { return _serviceModules; }
            set { _serviceModules = value; }
        }
    }

    [DataContract]
    public class TicketExtensionModuleContentV2 : TicketContentV2
    {
        [DataMember]
        private Extension[] _extension;

        public TicketExtensionModuleContentV2(TicketHeaderV2 header) : base(header)
        {
        }

        public Extension[] Extension
        {
            get { return _extension; }
            set { _extension = value; }
        }
    }
}
