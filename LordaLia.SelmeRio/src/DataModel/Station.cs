using LordaLia.SelmeRio.Common;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.DataModel
{
    /// <summary>
    /// A station of the reference data (table Station of SelmeRio.db3).
    /// </summary>
    public class Station
    {
        #region Public properties
        /// <summary>
        /// Six-digit station code (ESR)
        /// </summary>
        public string StnId { get; set; } = string.Empty;
        public string Name { get; set; } = "???";
        public Country Country { get; set; }
        public Region Region { get; set; }
        public Road Road { get; set; }
        public bool IsPort { get; set; }
        public bool IsExport { get; set; }
        /// <summary>
        /// False for the other points of the network (ObjectType other than 0)
        /// </summary>
        public bool IsStation { get; set; } = true;
        public bool HavePF { get; set; }
        /// <summary>
        /// Bit mask of the station services (see RwAdminService.MaskService)
        /// </summary>
        public int StationServiceMask { get; set; }
        public string StationServiceText { get; set; } = string.Empty;
        /// <summary>
        /// The user's note on the station
        /// </summary>
        public string Note { get; set; }
        #endregion

        #region Public methods
        public override string ToString()
        {
            return StnId + " " + Name;
        }

        public StationExtLight GetLightObject()
        {
            return new StationExtLight(Road?.RwAdmin?.RwAdminId ?? 0, Road?.RoadId ?? 0, StnId, Name)
            {
                IsStnExp = IsExport,
                IsPort = IsPort,
                RwAdminNameShort = Road?.RwAdmin?.NameShort,
                CountryId = Country?.CountryId ?? 0,
                CountryNameShort = Country?.NameShort,
                IsTaMember = Country != null && Country.IsTaMember
            };
        }

        /// <summary>
        /// Finds the saved station in the reference data. A saved station that is no longer there
        /// gives null and a warning in the restore log under root; an empty one gives null.
        /// </summary>
        public static Station GetStation(StationExtLight light, string root, string propertyName)
        {
            if (light == null || light.IsEmpty())
                return null;
            var station = App.DsApp.GetStation(light.Id);
            if (station == null)
            {
                RestoreManager.RestoreLog.Add(new RestoreLogElement
                {
                    State = ErrorStateEnum.Warning,
                    SourcePath = root,
                    PropertyName = propertyName,
                    ErrName = light + " - " + CodeMsg.Cl_Restore_NotExist,
                    CorrectionName = string.Empty
                });
            }
            return station;
        }
        #endregion
    }
}
