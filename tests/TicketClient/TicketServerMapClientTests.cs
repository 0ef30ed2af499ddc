/*
 * Checks that the ticket-server map client, pointed at a URL where nothing listens, makes exactly
 * one request and reports a failed ticket in the temporary offline state, for both ticket data
 * versions, without keeping ticket data.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LordaLia.TicketServer.MapClient;
using Xunit;

namespace SelmeRio.Tests.TicketClient
{
    public class TicketServerMapClientTests
    {
        /// <summary>
        /// Binding port 0 lets the OS pick a free loopback port; stopping the listener leaves
        /// nothing listening on it.
        /// </summary>
        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Theory]
        [InlineData(SupportedTicketTypeEnum.TicketDataV2)]
        [InlineData(SupportedTicketTypeEnum.TicketDataV3)]
        public void NothingListeningGivesTheTemporaryOfflineState(SupportedTicketTypeEnum type)
        {
            using (var client = new TicketServerMapClient(type, "http://127.0.0.1:" + FreePort() + "/TicketServer", false))
            using (var responded = new ManualResetEventSlim())
            {
                RTicket ticket = null;
                var requests = 0;
                client.SetAppInfo("CN=test", "SelmeRio", "1.0", "SELMERIO", "HOSTKEY");
                // Interlocked is used because the handlers may run on a thread other than the
                // test's.
                client.BeforeRequest += (s, e) => Interlocked.Increment(ref requests);
                client.TicketServerResponsed += (c, t) => { ticket = t; responded.Set(); };
                client.StartGetTickets(true);
                // The 60-second wait stops the test from hanging if the response never comes.
                Assert.True(responded.Wait(TimeSpan.FromSeconds(60)));
                Assert.Equal(1, requests);
                Assert.False(ticket.IsOK);
                Assert.Equal(ProgramStateEnum.TempOfflineWork, ticket.State);
                Assert.NotNull(ticket.Error);
                Assert.Null(client.TicketDataBehavior.TicketData);
            }
        }
    }
}
