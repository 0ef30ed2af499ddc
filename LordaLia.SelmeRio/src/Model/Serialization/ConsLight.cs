/*
 * Serializable consignment model that ties a dispatch to wagon groups, which may hold containers,
 * plus route, rate, coefficient, locomotive and estimate parts. Dispatch.DispatchBaseType picks
 * the path. Zero makes the weight and sameness queries return their neutral values, 2 walks
 * containers inside wagons, and other values use the cargoes on the wagons. Wagons flagged
 * WagonAdditional are left out of sameness, weights and containers. Enumerators are built lazily
 * from GetWagons, which creates an empty WagonsSet when it is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.Serialization
{
    [DataContract]
    public class ConsLight
    {
        [DataMember]
        public string ConsId { get; set; } = string.Empty;

        [DataMember]
        public string Name { get; set; } = string.Empty;

        [DataMember]
        public string Description { get; set; } = string.Empty;

        [DataMember]
        public DateTime ModelDate { get; set; } = DateTime.Today.Date;

        [DataMember]
        public DateTime DateCreated { get; set; } = DateTime.Today.Date;

        [DataMember]
        public string CultureName { get; set; }

        [DataMember]
        public RouteHeaderConsLight RouteHeader { get; set; }

        private DispatchLight _dispatch;
        [DataMember]
        public DispatchLight Dispatch 
        { 
            get { return _dispatch;}
            set { _dispatch = value;}
        }

        private List<List<WagonLight>> _wagonsSet;
        [DataMember]
        public List<List<WagonLight>> WagonsSet
        {
            get { return _wagonsSet; }
            set { _wagonsSet = value; }
        }

        [DataMember]
        public ConsSpecialRateLight SpecialRate { get; set; }

        [DataMember]
        public ConsCoeffLight CoeffCons { get; set; }

        [DataMember]
        public ConsLocomotiveLight Locomotive { get; set; }

        [DataMember]
        public ConsCargoEstimationLight CargoEstimation { get; set; }

        /// <summary>
        /// True when there is nothing to compare, i.e. no dispatch, type 0 or no groups. Otherwise
        /// every cargo is compared with a reference cargo from the first wagon of the first group.
        /// Example: two non-additional wagons, one carrying a cargo that differs in GngCode, gives
        /// false.
        /// </summary>
        public bool CargoesIsAllSame()
        {
            if (Dispatch == null || Dispatch.DispatchBaseType == 0 || _wagonsSet == null || _wagonsSet.Count == 0)
                return true;

            if (Dispatch.DispatchBaseType != 2 /*by cont*/)
            {
                // The reference cargo is the first cargo of the first wagon in the first group.
                // If that group is empty there is no reference cargo.
                CargoLight cg = (_wagonsSet.Count > 0 && _wagonsSet[0].Count > 0 && _wagonsSet[0][0].Cargoes.Count > 0) ? _wagonsSet[0][0].Cargoes[0] : null;
                // With no reference cargo, the consignment counts as uniform only if no
                // non-additional wagon carries any cargo.
                if (cg == null)
                    return GetWagons().FirstOrDefault(p => p.WagonAdditional == false && p.Cargoes.Count > 0) == null;
                else
                    return GetWagons().FirstOrDefault(p => p.WagonAdditional == false && (p.Cargoes.Count == 0 || p.Cargoes.FirstOrDefault(q => !CargoLight.Compaire(cg, q)) != null)) == null;
            }
            else
            {
                // Reads the first container of the first wagon when there is one, so it needs a
                // non-null Containers list.
                CargoLight cgC = (_wagonsSet.Count > 0 && _wagonsSet[0].Count > 0 && _wagonsSet[0][0].Containers.Count > 0 && _wagonsSet[0][0].Containers[0].Cargoes.Count > 0) ? _wagonsSet[0][0].Containers[0].Cargoes[0] : null;
                if (cgC == null)
                    return GetContainers().FirstOrDefault(p => p.Cargoes.Count > 0) == null;
                else
                    return GetContainers().FirstOrDefault(p => p.Cargoes.FirstOrDefault(q => !CargoLight.Compaire(cgC, q)) != null) == null;
            }
        }

        /// <summary>
        /// Counts every wagon in every group, additional ones included.
        /// </summary>
        public int WagonsCount()
        {
            return GetWagons().Count();
        }

        /// <summary>
        /// Container dispatches sum container cargo weights, where GetContainers already skips
        /// additional wagons. Other types sum the cargo weight of non-additional wagons.
        /// </summary>
        public float GetCargoTotalWeight()
        {
            if (_dispatch == null || _dispatch.DispatchBaseType == 0 || _wagonsSet == null)
                return 0;

            if (_dispatch.DispatchBaseType == 2 /*Cont*/)
                return GetContainers().Sum(q => q.GetCargoTotalWeight());

            return GetWagons().Where(p => p.WagonAdditional == false).Sum(q => q.GetCargoTotalWeight());
        }

        /// <summary>
        /// Same rules applied to a caller-supplied wagon list instead of WagonsSet. The dispatch
        /// type still comes from this consignment, and null wagons or a missing dispatch give 0.
        /// </summary>
        public float GetCargoTotalWeight(List<WagonLight> wagons)
        {
            if (_dispatch == null || _dispatch.DispatchBaseType == 0 || wagons == null)
                return 0;

            if (_dispatch.DispatchBaseType == 2 /*Cont*/)
                return wagons.Where(p => p.WagonAdditional == false).Sum(p => p.Containers.Sum(q => q.GetCargoTotalWeight()));
            return wagons.Where(p => p.WagonAdditional == false).Sum(q => q.GetCargoTotalWeight());
        }

        /// <summary>
        /// Equipment weight counts only for non-container dispatches. It is the sum of
        /// EquipmentWeight over non-additional wagons in all groups.
        /// </summary>
        public float GetEquipmentTotalWeight()
        {
            if (_dispatch == null || _dispatch.DispatchBaseType == 0 || _dispatch.DispatchBaseType == 2 || _wagonsSet == null)
                return 0;
            return _wagonsSet.Sum(x => x.Where(p => p.WagonAdditional == false).Sum(p => p.EquipmentWeight));
        }

        /// <summary>
        /// Iterator: nothing runs until enumeration starts. The first enumeration replaces a null
        /// WagonsSet with an empty list, so enumerating changes state.
        /// </summary>
        public IEnumerable<WagonLight> GetWagons()
        {
            if (_wagonsSet == null)
                _wagonsSet = new List<List<WagonLight>>();

            foreach (List<WagonLight> group in _wagonsSet)
                foreach (WagonLight carriage in group)
                    yield return carriage;
        }

        public IEnumerable<ContainerLight> GetContainers()
        {
            foreach (WagonLight carriage in GetWagons().Where(p => p.WagonAdditional == false))
                foreach (ContainerLight container in carriage.Containers)
                    yield return container;
        }

        /// <summary>
        /// Yields container cargoes for dispatch type 2 and wagon cargoes otherwise. Additional
        /// wagons are included here. The type is read for each wagon, so Dispatch must be set
        /// whenever a wagon exists.
        /// </summary>
        public IEnumerable<CargoLight> GetCargoes()
        {
            if (_wagonsSet == null)
                _wagonsSet = new List<List<WagonLight>>();

            foreach (List<WagonLight> g in _wagonsSet)
                foreach (WagonLight c in g)
                    if (_dispatch.DispatchBaseType == 2 /*'DispatchContainer'*/)
                        foreach (ContainerLight o in c.Containers)
                            foreach (CargoLight cargo in o.Cargoes)
                                yield return cargo;
                    else
                        foreach (CargoLight cargo in c.Cargoes)
                            yield return cargo;
        }

        /// <summary>
        /// Deep copy by a DataContractSerializer round trip through memory, so only data members
        /// survive. The copy gets a fresh GUID ConsId so it does not share the source's identity.
        /// </summary>
        public ConsLight Clone()
        {
            ConsLight cons = null;

            using (var stream = new System.IO.MemoryStream())
            {
                var serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(ConsLight));

                serializer.WriteObject(stream, this);
                stream.Position = 0;
                cons = (ConsLight)serializer.ReadObject(stream);
                cons.ConsId = Guid.NewGuid().ToString();
            }
            return cons;
        }

        /// <summary>
        /// Needs a non-null Dispatch. For the wagon-load key it picks the single-wagon message for
        /// 0 or 1 wagons and the group message above that; any other key returns Dispatch.Name.
        /// </summary>
        public string GetDispatchNameCorrected()
        {
            if (Dispatch.DispatchKey == "DispatchWagonLoad")
            {
                if (WagonsCount() <= 1)
                    return CodeMsg.Cl_Dispatch_Wagon;
                return CodeMsg.Cl_Dispatch_Group;
            }
            return Dispatch.Name;
        }
    }
}
