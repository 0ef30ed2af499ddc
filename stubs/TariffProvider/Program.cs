// Stand-in tariff provider server (not the real service): hosts LordaLia.Tariff.TariffProviderContracts' ITariffProvider unchanged over WCF
// WSHttpBinding without transport security on a loopback address, for SelmeRio's TariffProviderUri.
// Usage: mono TariffProvider.exe [uri]   (default http://127.0.0.1:8731/TariffProvider)
using System;
using System.ServiceModel;
using System.Threading;
using LordaLia.Tariff.TariffProviderContracts;

namespace LordaLia.Tariff.TariffProvider
{
    static class Program
    {
        static void Main(string[] args)
        {
            var uri = args.Length > 0 ? args[0] : "http://127.0.0.1:8731/TariffProvider";
            var binding = new WSHttpBinding(SecurityMode.None) { MaxReceivedMessageSize = 1000000, MaxBufferPoolSize = 1000000 };
            var host = new ServiceHost(new TariffProviderService(), new Uri(uri));
            host.AddServiceEndpoint(typeof(ITariffProvider), binding, string.Empty);
            host.Open();
            Console.WriteLine("TariffProvider stand-in listening on " + uri);
            new ManualResetEvent(false).WaitOne();
        }
    }
}
