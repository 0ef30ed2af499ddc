/*
 * Serializable consignment record carrying route, dispatch, wagon groups, rate and coefficient
 * data, plus cargo-weight totals. Both weight methods check Dispatch.DispatchBaseType to choose
 * the source. For Containerload they add up the weights of each wagon's containers; for other
 * types they add up each wagon's own total. They return 0 when Dispatch is null, its type is
 * Default, or the wagon list is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
    [DataContract]
    public class Consignment
    {
        [DataMember] public string CultureName { get; set; }
        [DataMember] public string ConsId { get; set; } = string.Empty;
        [DataMember] public DateTime ModelDate { get; set; } = DateTime.Today.Date;
        [DataMember] public DateTime DateCreated { get; set; } = DateTime.Today.Date;
        [DataMember] public RouteHeaderCons RouteHeader { get; set; }
        [DataMember] public Dispatch Dispatch { get; set; }
        /// <summary>
        /// Each inner list is one group of wagons; the parameterless weight method adds across
        /// every group.
        /// </summary>
        [DataMember] public List<List<Wagon>> WagonsSet { get; set; } = new List<List<Wagon>>();
        [DataMember] public ConsSpecialRate SpecialRate { get; set; }
        [DataMember] public uint[] CoeffCons { get; set; }
        [DataMember] public ConsLocomotive Locomotive { get; set; }
        [DataMember] public ConsCargoEstimation CargoEstimation { get; set; }

        public float GetCargoTotalWeight()
        {
            var value = 0.0f;
            if (Dispatch != null && Dispatch.DispatchBaseType != DispatchTypeEnum.Default && WagonsSet != null)
            {
                if (Dispatch.DispatchBaseType == DispatchTypeEnum.Containerload)
                {
                    // Wagon-level weights are skipped here. Example: one group whose wagons hold
                    // containers of 10 and 15, and of 20, gives 45.
                    value = WagonsSet.Sum(x => x.Sum(p => p.Containers.Sum(q => q.GetCargoTotalWeight())));
                }
                else
                {
                    value = WagonsSet.Sum(x => x.Sum(p => p.GetCargoTotalWeight()));
                }
            }
            return value;
        }

        /// <summary>
        /// Same rule as the overload above, but it covers only the one group the caller passes, not
        /// all of WagonsSet.
        /// </summary>
        public float GetCargoTotalWeight(List<Wagon> wagons)
        {
            var value = 0.0f;
            if (Dispatch != null && Dispatch.DispatchBaseType != DispatchTypeEnum.Default && wagons != null)
            {
                if (Dispatch.DispatchBaseType == DispatchTypeEnum.Containerload)
                {
                    value = wagons.Sum(p => p.Containers.Sum(q => q.GetCargoTotalWeight()));
                }
                else
                {
                    value = wagons.Sum(q => q.GetCargoTotalWeight());
                }
            }
            return value;
        }
    }
}
