/*
 * Holds one cargo's codes, danger classes, handling flags, oversize, weights and tariff data as a
 * serializable data contract. Compaire decides whether two cargoes count as the same. ConsLight
 * relies on it to check that all wagons or containers carry one cargo. Only the fields compared
 * there affect that answer. Identifiers, names, weights, the rail administration pair and the
 * rolling stock id are ignored.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.Model.Serialization
{
    [DataContract]
    public class CargoLight
    {
        /// <summary>
        /// Two nulls are equal and a single null is not. The result is the AND of each listed field
        /// check, so it is true only when every one matches; the strings compare by value with ==.
        /// Example: equal codes and flags but TariffClass "1" versus "2" gives false.
        /// </summary>
        public static bool Compaire(CargoLight cargo1, CargoLight cargo2)
        {
            if (cargo1 == null && cargo2 == null)
                return true;
            if (cargo1 == null || cargo2 == null)
                return false;
            bool bEquals = cargo1.EtsngCode == cargo2.EtsngCode;
            bEquals &= cargo1.GngCode == cargo2.GngCode;
            bEquals &= cargo1.DangerClass == cargo2.DangerClass;
            bEquals &= cargo1.DangerSubClass == cargo2.DangerSubClass;
            bEquals &= cargo1.DangerUnCode == cargo2.DangerUnCode;
            bEquals &= cargo1.CargoBulk == cargo2.CargoBulk;
            bEquals &= cargo1.CargoPerishable == cargo2.CargoPerishable;
            bEquals &= cargo1.CargoPrecooling == cargo2.CargoPrecooling;
            // Uses && rather than &=, so OversizeLight.Compaire is not called once an earlier
            // field already differs.
            bEquals = bEquals && OversizeLight.Compaire(cargo1.Oversize, cargo2.Oversize);
            bEquals &= cargo1.TariffClass == cargo2.TariffClass;
            bEquals &= cargo1.Ett == cargo2.Ett;
            bEquals &= cargo1.IsUsersTariffClass == cargo2.IsUsersTariffClass;
            bEquals &= cargo1.IsUsersWeightMin == cargo2.IsUsersWeightMin;
            return bEquals;
        }

        [DataMember]
        public int EtsngId { get; set; }

        [DataMember]
        public int EtsngCode { get; set; }

        [DataMember]
        public KeyValuePair<string, int> EtsngRwAdmin { get; set; }

        [DataMember]
        public string EtsngName { get; set; } = string.Empty;

        [DataMember]
        public int GngId { get; set; }

        [DataMember]
        public int GngCode { get; set; }

        [DataMember]
        public string GngName { get; set; } = string.Empty;

        [DataMember]
        public int DangerClass { get; set; }

        [DataMember]
        public int DangerSubClass { get; set; }

        [DataMember]
        public int DangerUnCode { get; set; }

        [DataMember]
        public int EtsngDangerClass { get; set; }

        [DataMember]
        public int EtsngDangerSubClass { get; set; }

        [DataMember]
        public bool CargoBulk { get; set; }

        [DataMember]
        public bool CargoPerishable { get; set; }

        [DataMember]
        public bool CargoPrecooling { get; set; }

        [DataMember]
        public OversizeLight Oversize { get; set; } = new OversizeLight();

        [DataMember]
        public float RealWeight { get; set; }

        [DataMember]
        public float WeightMin { get; set; }

        [DataMember]
        public float EtsngWeightMin { get; set; }

        [DataMember]
        public string TariffClass { get; set; } = string.Empty;

        [DataMember]
        public string EtsngTariffClass { get; set; } = string.Empty;

        [DataMember]
        public string Ett { get; set; } = string.Empty;

        [DataMember]
        public string GngEtt { get; set; } = string.Empty;

        [DataMember]
        public int RollingStockId { get; set; }

        [DataMember]
        public bool IsUsersTariffClass { get; set; }

        [DataMember]
        public bool IsUsersWeightMin { get; set; }

        /// <summary>
        /// Emptiness rests on EtsngCode alone: a zero code means empty even when the other fields
        /// are filled.
        /// </summary>
        public bool IsEmpty()
        {
            return EtsngCode == 0;
        }

        /// <summary>
        /// Gives an empty string when both DangerClass and DangerSubClass are zero; a nonzero value
        /// in either one yields the formatted text.
        /// </summary>
        public string DangerToString()
        {
            if (DangerClass != 0 || DangerSubClass != 0)
                return string.Format("{0}/{1}.{2}", DangerClass, DangerClass, DangerSubClass);
            else
                return string.Empty;
        }

        public string EtsngDangerToString()
        {
            if (EtsngDangerClass != 0 || EtsngDangerSubClass != 0)
                return string.Format("{0}/{1}.{2}", EtsngDangerClass, EtsngDangerClass, EtsngDangerSubClass);
            else
                return string.Empty;
        }

        /// <summary>
        /// Shows only EtsngName, so a cargo with no name prints as an empty string.
        /// </summary>
        public override string ToString()
        {
            return this.EtsngName;
        }
    }
}
