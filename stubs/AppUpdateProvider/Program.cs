// Stand-in for the application update server (its code is not in the repo): a console program
// hosting AppUpdateProvider over WCF BasicHttpBinding at http://127.0.0.1:<port>/AppUpdateProvider.
// Start: mono AppUpdateProviderHost.exe [<folder> [<port>]] (else Folder and Port of its config).
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading;
using LordaLia.Update.AppUpdateProviderContracts;

namespace AppUpdateProviderHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var folder = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Folder"];
            var port = int.Parse(args.Length > 1 ? args[1] : ConfigurationManager.AppSettings["Port"] ?? "8732");
            var host = Open(folder, port);
            Console.WriteLine("Update provider stand-in serving {0} at {1}", System.IO.Path.GetFullPath(folder), host.BaseAddresses[0]);
            Console.WriteLine("Press Enter to stop.");
            // Without a console (started in the background) it runs until it is killed.
            if (Console.ReadLine() == null)
                Thread.Sleep(Timeout.Infinite);
            host.Close();
            return 0;
        }

        /// <summary>
        /// Opens the service on 127.0.0.1 with a binding that takes the client's large, streamed messages.
        /// </summary>
        public static ServiceHost Open(string folder, int port)
        {
            var host = new ServiceHost(new AppUpdateProvider(folder), new Uri(string.Format("http://127.0.0.1:{0}/AppUpdateProvider", port)));
            var binding = new BasicHttpBinding
            {
                TransferMode = TransferMode.Streamed,
                MaxReceivedMessageSize = int.MaxValue,
                ReaderQuotas = { MaxArrayLength = int.MaxValue }
            };
            host.AddServiceEndpoint(typeof(IAppUpdateProvider_V2), binding, "");
            host.Open();
            return host;
        }
    }
}
