using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LordaLia.TicketServer;

namespace LordaLia.SelmeRio.Modules
{
    /// <summary>
    /// A module licence as the ticket server hands it out (the server's TicketModule), kept by the
    /// program and cached in the view configuration.
    /// </summary>
    [DataContract]
    public class TModule : TicketModule
    {
        public TModule(string moduleKey, List<KeyValuePair<string, string>> moduleParams)
        {
            ModuleKey = moduleKey;
            ModuleParams = moduleParams ?? new List<KeyValuePair<string, string>>();
        }

        /// <summary>
        /// The value of the first parameter with this key (case-insensitive), or null.
        /// </summary>
        public string GetParam(string key)
        {
            return ModuleParams?.FirstOrDefault(p => string.Equals(p.Key, key, System.StringComparison.OrdinalIgnoreCase)).Value;
        }
    }
}
