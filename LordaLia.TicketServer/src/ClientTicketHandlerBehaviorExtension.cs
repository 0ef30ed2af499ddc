/*
 * Config element naming the endpoint behavior; CreateBehavior passes BehaviorData, which stays
 * null unless set in code, and then inspectors add no header.
 */
using System;
using System.ServiceModel.Configuration;

namespace LordaLia.TicketServer
{
    public class ClientTicketHandlerBehaviorExtension : BehaviorExtensionElement
    {
        public override Type BehaviorType
        {
            get { return typeof(ClientTicketHandlerEndpointBehavior); }
        }

        public BehaviorData BehaviorData { get; set; }

        protected override object CreateBehavior()
        {
            return new ClientTicketHandlerEndpointBehavior(BehaviorData);
        }
    }
}
