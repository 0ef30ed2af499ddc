/*
 * Tariff module version details, declared without DataContract attributes, unlike the other
 * records.
 */
using System;

namespace LordaLia.Update.AppUpdateProviderContracts
{
    public class TariffModuleInfo
    {
        public string VersionDescription { get; set; }
        public Version Version { get; set; }
        public DateTime VersionCreationDateUTC { get; set; }
    }
}
