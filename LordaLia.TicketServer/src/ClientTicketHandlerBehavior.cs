/*
 * WCF client message inspector that adds one header to each outgoing request, built from a shared
 * BehaviorData; no header is added when the data or its payload is null.
 */
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;

namespace LordaLia.TicketServer
{
    internal class ClientTicketHandlerBehavior : IClientMessageInspector
    {
        private readonly BehaviorData _data;

        protected ClientTicketHandlerBehavior()
        {
        }

        public ClientTicketHandlerBehavior(BehaviorData data)
        {
            _data = data;
        }
		
        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        public object BeforeSendRequest(ref Message request, System.ServiceModel.IClientChannel channel)
        {
            // The BehaviorData is held by reference, so a TicketData assigned after the endpoint
            // is set up is sent on the next request; a null _data, left by the protected
            // constructor, skips the header.
            if (_data?.TicketData != null)
            {
                request.Headers.Add(MessageHeader.CreateHeader(_data.HeaderName, "TicketServer", _data.TicketData));
            }
            return null;
        }
    }
}
