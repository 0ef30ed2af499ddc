using System.Runtime.Serialization;
using LordaLia.Tariff.AbstractContracts;

namespace LordaLia.Tariff.TariffProviderContracts
{
    /// <summary>
    /// Adds no members of its own; all data comes from BoxBase.
    /// </summary>
    [DataContract]
    public class Container : BoxBase
    {
    }
}
