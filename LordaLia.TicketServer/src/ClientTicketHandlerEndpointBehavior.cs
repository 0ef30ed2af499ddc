/*
 * Endpoint behavior that only acts on the client side, where it registers a
 * ClientTicketHandlerBehavior; the other IEndpointBehavior members do nothing, so services and
 * binding parameters are untouched.
 */
using System;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;

namespace LordaLia.TicketServer
{
    public class ClientTicketHandlerEndpointBehavior : Attribute, IEndpointBehavior
    {
        private readonly BehaviorData _data;

        protected ClientTicketHandlerEndpointBehavior()
        {
        }

        public ClientTicketHandlerEndpointBehavior(BehaviorData data)
        {
            _data = data;
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        { }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // Each inspector added here shares this behavior's BehaviorData instance, so every
            // channel from the endpoint sends the same header payload.
            clientRuntime.MessageInspectors.Add(new ClientTicketHandlerBehavior(_data));
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        { }

        public void Validate(ServiceEndpoint endpoint)
        { }
    }
}
