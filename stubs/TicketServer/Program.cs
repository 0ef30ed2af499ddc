// Stand-in ticket server (not the real server): hosts LordaLia.TicketServer's ITicketServer over WCF WSHttpBinding without
// transport security on a loopback address, for SelmeRio's TicketServerUri. Tickets hand out module
// licences, so this stand-in always refuses them; it only answers the connection check.
// Usage: mono TicketServerStandIn.exe [uri]   (default http://127.0.0.1:8733/TicketServer)
using System;
using System.ServiceModel;
using System.Threading;

namespace LordaLia.TicketServer.StandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    class TicketServerStandIn : ITicketServer
    {
        const string Refusal = "No ticket: this is a stand-in ticket server, it grants no licences.";

        public TicketResponse GetTicket(TicketRequest data) => Refuse(new TicketResponse { Message = Refusal }, data);

        public TicketResponseV2 GetTicketV2(TicketRequest data, string productKey) => Refuse(new TicketResponseV2 { Message = Refusal }, data);

        public TicketResponseV3 GetTicketV3(TicketRequest data, string productKey) => Refuse(new TicketResponseV3 { Message = Refusal }, data);

        public string CheckConnection(string msg) => msg;

        static T Refuse<T>(T response, TicketRequest data)
        {
            Console.WriteLine($"{DateTime.Now:HH:mm:ss} ticket refused to {data?.ClientName} {data?.ClientId}");
            return response;
        }

        static void Main(string[] args)
        {
            var uri = args.Length > 0 ? args[0] : "http://127.0.0.1:8733/TicketServer";
            var host = new ServiceHost(new TicketServerStandIn(), new Uri(uri));
            host.AddServiceEndpoint(typeof(ITicketServer), new WSHttpBinding(SecurityMode.None), string.Empty);
            host.Open();
            Console.WriteLine("Ticket server stand-in (refuses every ticket) listening on " + uri);
            new ManualResetEvent(false).WaitOne();
        }
    }
}
