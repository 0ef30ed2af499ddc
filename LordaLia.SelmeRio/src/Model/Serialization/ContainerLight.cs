/*
 * Container contract sharing the box base with wagons; it adds no members.
 */
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.Model.Serialization
{
    [DataContract]
    public class ContainerLight : BoxBaseLight
    {
    }
}
