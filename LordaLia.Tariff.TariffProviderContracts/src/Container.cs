/*
 * Serializable container record; all its members come from BoxBase.
 */
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
    [DataContract]
    public class Container : BoxBase
    {
    }
}
