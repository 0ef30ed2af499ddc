using System.Collections.Generic;
using System.Linq;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Dispatches;

namespace LordaLia.SelmeRio.DataModel
{
    /// <summary>
    /// A railway administration (table RwAdmin of SelmeRio.db3) with its station services.
    /// </summary>
    public class RwAdmin
    {
        /// <summary>
        /// Service bits of Station.StationServiceMask by kind of dispatch (table StnService, column
        /// Mask): wagonloads with open or covered storage, middle containers, large containers.
        /// </summary>
        private const int MaskWagonload = 0x1 | 0x2;
        private const int MaskMiddleContainer = 0x4;
        private const int MaskLargeContainer = 0x8;

        #region Public properties
        public int RwAdminId { get; set; }
        public string NameShort { get; set; } = "???";
        public string Abbreviation { get; set; } = "???";
        /// <summary>
        /// Latin abbreviation
        /// </summary>
        public string AbbreviationLat { get; set; } = "???";
        public Country Country { get; set; }
        public List<RwAdminService> Services { get; set; } = new List<RwAdminService>();
        /// <summary>
        /// Set for the administrations the configuration marks as unused
        /// </summary>
        public bool Unused { get; set; }
        /// <summary>
        /// Cleared for the administrations the current profile hides
        /// </summary>
        public bool Visible { get; set; } = true;
        /// <summary>
        /// The administration has its own ETSNG directory
        /// </summary>
        public bool IsDirectoryEtsng { get; set; }
        #endregion

        #region Public methods
        public override string ToString()
        {
            return NameShort;
        }

        /// <summary>
        /// Abbreviations of the services whose bit is in mask, e.g. "W, C40".
        /// </summary>
        public string GetMaskTextString(int mask)
        {
            return string.Join(", ", Services.Where(p => (p.MaskService & mask) != 0).Select(p => p.Abbreviation));
        }

        /// <summary>
        /// The station services that let a station take the dispatch; 0 when the dispatch needs
        /// none in particular.
        /// </summary>
        public int GetDispatchMaskSevice(Dispatch dispatch)
        {
            if (dispatch == null)
                return 0;
            if (dispatch.DispatchBaseType == DispatchBaseTypeEnum.Wagonload)
                return MaskWagonload;
            if (dispatch.DispatchBaseType == DispatchBaseTypeEnum.Containerload)
            {
                switch (dispatch.GetDispatchFormationPlan())
                {
                    case FormationPlanEnum.LargeContainer:
                        return MaskLargeContainer;
                    case FormationPlanEnum.MiddleContainer:
                        return MaskMiddleContainer;
                    case FormationPlanEnum.Wagon:
                        return MaskWagonload;
                }
            }
            return 0;
        }

        public static int CompareByCountryNameShort(RwAdmin x, RwAdmin y)
        {
            return string.Compare(x?.Country?.NameShort, y?.Country?.NameShort);
        }
        #endregion
    }
}
