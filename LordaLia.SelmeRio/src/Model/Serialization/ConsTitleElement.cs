/*
 * Builds a flat, serializable summary of a consignment for listing and storage. The ConsLight
 * constructor reads the route, station, country, wagon, weight and cargo figures into backing
 * fields and picks the most dangerous cargo for the cargo and danger columns. It also stores the
 * whole consignment as DataContractSerializer bytes in SerObject. Each stored value is exposed
 * through a DataMember property, while the view properties join several fields into multi-line
 * display text and are not serialized. GetLightObject turns the bytes back into a ConsLight,
 * giving precedence to this title's Name and Description. Serialization failures in either
 * direction do not throw; their message is left in ErrorLastName.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using LordaLia.SelmeRio.Data;

namespace LordaLia.SelmeRio.Model.Serialization
{
    /// <summary>
    /// Заголовочные данные о накладной-заказе
    /// </summary>
    [DataContract, KnownType(typeof(DocArchiveTitleElement))]
    public class ConsTitleElement
    {
        #region private data members
        /// <summary>
        /// Backing fields for the DataMember properties below. The fields themselves carry no
        /// DataMember attribute, so the serializer reads and writes them only through those
        /// properties.
        /// </summary>
        private string _name = string.Empty;
        private string _description = string.Empty;
        private string _dispatchName;
        private bool _isGrouped;
        private bool _isMultyCargo;
        private bool _isComeback;
        private bool _isConsignorsRoute;
        private string _estimationCargo;
        private bool _isCoeff;
        private bool _isSpecial;
        private string _stnFromCode;
        private string _stnFromName;
        private string _stnToCode;
        private string _stnToName;
        private int _countrySourceCode;
        private string _countrySourceName;
        private int _countryTargetCode;
        private string _countryTargetName;
        private string _formationPlanName;
        private int _wgonsSetCount;
        private int _wgonsCount;
        private int _containersCount;
        private int _totalExcortsCount;
        private float _totalEquipmentWeight;
        private float _totalCargoWeight;
        private int _etsngCode;
        private string _etsngName;
        private int _gngCode;
        private string _gngName;
        private string _oversizeMax;
        private int _dangerClassMax;
        private int _dangerSubClass;
        private string _dangerUnCode;
        private string _dangerName;
        /// <summary>
        /// Holds the DataContractSerializer bytes of the whole ConsLight; it is null when
        /// serialization in the constructor failed or nothing has been assigned.
        /// </summary>
        private byte[] _serObject;
        private string _appVersion;
        private string _dataVersion;
        private string _cultureInfoName;
        private string _dispatchKey;
        private int _formationPlan;
        #endregion
        #region constructors
        /// <summary>
        /// Stamps the running package version and the user-data version onto a new title.
        /// DataContractSerializer does not run constructors when reading, so a loaded title keeps
        /// the versions from its stream instead of these.
        /// </summary>
        public ConsTitleElement()
        {
            _appVersion = App.AppInfo.ProductPackageVersion.ToString();
            _dataVersion = App.GetDataVersion(Data.DataRepository.DataContextTypeEnum.UserData).ToString();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the versions are set before any
        /// consignment data is read. Every value is taken from cons at this moment; later changes
        /// to cons are not reflected. cons, its Dispatch, its RouteHeader and both stations are
        /// dereferenced without checks.
        /// </summary>
        public ConsTitleElement(ConsLight cons)
            : this()
        {
            IdCons = cons.ConsId;
            _name = cons.Name;
            _description = cons.Description;
            _dispatchName = cons.GetDispatchNameCorrected();
            _isGrouped = cons.Dispatch.DispatchParameters.IsGroupedDispatch;
            _isMultyCargo = !cons.CargoesIsAllSame();
            // A return leg is recognised only by the presence of a return station in the route
            // header.
            _isComeback = cons.RouteHeader.StationToBack != null;
            _isConsignorsRoute = cons.Dispatch.DispatchParameters.IsConsignorsRoute;
            // Empty when the estimated value is zero; otherwise the value and its abbreviation
            // joined by one space, e.g. Value 1500 with Abbreviation X gives "1500 X".
            _estimationCargo = cons.CargoEstimation.Value == 0 ? string.Empty : string.Format("{0} {1}", cons.CargoEstimation.Value, cons.CargoEstimation.Abbreviation);
            // IsCoeff and IsSpecial record departures from defaults: the coefficient set is not
            // the default one, or the special rate is not default.
            _isCoeff = !cons.CoeffCons.IsByDefault;
            _isSpecial = !cons.SpecialRate.IsDefault();
            _stnFromCode = cons.RouteHeader.StationFrom.Id;
            _stnFromName = cons.RouteHeader.StationFrom.Name;
            _stnToCode = cons.RouteHeader.StationTo.Id;
            _stnToName = cons.RouteHeader.StationTo.Name;
            _countrySourceCode = cons.RouteHeader.CountrySource.Value;
            _countrySourceName = cons.RouteHeader.CountrySource.Key;
            _countryTargetCode = cons.RouteHeader.CountryTarget.Value;
            _countryTargetName = cons.RouteHeader.CountryTarget.Key;
            _formationPlanName = cons.RouteHeader.TypeFormation.Key;
            // WagonsSet.Count is the number of entries in WagonsSet, while WagonsCount() and
            // GetContainers() supply the wagon and container totals.
            _wgonsSetCount = cons.WagonsSet.Count;
            _wgonsCount = cons.WagonsCount();
            _containersCount = cons.GetContainers().Count();
            // Escorts are summed over every wagon returned by GetWagons; with no wagons the sum is
            // 0.
            _totalExcortsCount = cons.GetWagons().Sum(p => p.EscortCount);
            _totalEquipmentWeight = cons.GetEquipmentTotalWeight();
            _totalCargoWeight = cons.GetCargoTotalWeight();
            // Finds the cargo with the highest DangerClass. The strict less-than keeps the
            // earliest cargo on ties, e.g. classes 0, 3, 3, 1 select the first cargo of class 3.
            // With no cargoes dangerCargo stays null.
            CargoLight dangerCargo = null;
            foreach (CargoLight cargo in cons.GetCargoes())
            {
                if (dangerCargo == null || dangerCargo.DangerClass < cargo.DangerClass)
                {
                    dangerCargo = cargo;
                }
            }
            // With no cargoes, every cargo and danger field, including OversizeMax, keeps its
            // default of 0 or null. Otherwise the ETSNG and GNG codes shown for the consignment
            // are those of the most dangerous cargo only.
            if (dangerCargo != null)
            {
                _etsngCode = dangerCargo.EtsngCode;
                _etsngName = dangerCargo.EtsngName;
                _gngCode = dangerCargo.GngCode;
                _gngName = dangerCargo.GngName;
                _dangerClassMax = dangerCargo.DangerClass;
                _dangerSubClass = dangerCargo.DangerSubClass;
                // A UN code that is zero or negative is stored as an empty string rather than "0".
                _dangerUnCode = (dangerCargo.DangerUnCode > 0 ? dangerCargo.DangerUnCode.ToString() : string.Empty);
                _dangerName = dangerCargo.DangerToString();
                // Oversize is taken over all cargoes, not only the dangerous one. Values are
                // compared as strings with the default string comparer, and a cargo without
                // Oversize contributes an empty string, which ranks lowest.
                _oversizeMax = cons.GetCargoes().Max(p => (p.Oversize != null ? p.Oversize.ToString() : string.Empty));
                // The "H" prefix is added only when some cargo had a non-blank oversize; if all
                // were blank the field stays empty.
                if (!string.IsNullOrWhiteSpace(_oversizeMax))
                {
                    _oversizeMax = "H" + _oversizeMax;
                }
            }
            // Snapshots the complete consignment into SerObject for later restoration by
            // GetLightObject. On a serializer error the message goes to ErrorLastName and
            // SerObject stays null. Construction continues, so the remaining fields are still
            // filled.
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    DataContractSerializer ser = new DataContractSerializer(typeof(ConsLight));
                    ser.WriteObject(ms, cons);
                    SerObject = ms.ToArray();
                }
            }
            catch (Exception exc)
            {
                ErrorLastName = exc.Message;
            }
            _cultureInfoName = cons.CultureName;
            _dispatchKey = cons.Dispatch.DispatchKey;
            _formationPlan = cons.RouteHeader.TypeFormation.Value;
        }
        #endregion
        #region public properties

        /// <summary>
        /// Defaults to an empty string, so a title built by the parameterless constructor still has
        /// a non-null id.
        /// </summary>
        [DataMember]
        public string IdCons { get; set; } = string.Empty;

        /// <summary>
        /// Set to today's date when the object is constructed; the consignment constructor does not
        /// change it.
        /// </summary>
        [DataMember]
        public DateTime DateConsCreated { get; set; } = DateTime.Today;

        [DataMember]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        [DataMember]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        [DataMember]
        public string DispatchName
        {
            get
            {
                return _dispatchName;
            }
            set
            {
                _dispatchName = value;
            }
        }

        [DataMember]
        public bool IsGrouped
        {
            get
            {
                return _isGrouped;
            }
            set
            {
                _isGrouped = value;
            }
        }

        [DataMember]
        public bool IsMultyCargo
        {
            get
            {
                return _isMultyCargo;
            }
            set
            {
                _isMultyCargo = value;
            }
        }

        [DataMember]
        public bool IsComeback
        {
            get
            {
                return _isComeback;
            }
            set
            {
                _isComeback = value;
            }
        }

        [DataMember]
        public bool IsConsignorsRoute
        {
            get
            {
                return _isConsignorsRoute;
            }
            set
            {
                _isConsignorsRoute = value;
            }
        }

        [DataMember]
        public string EstimationCargo
        {
            get
            {
                return _estimationCargo;
            }
            set
            {
                _estimationCargo = value;
            }
        }

        [DataMember]
        public bool IsCoeff
        {
            get
            {
                return _isCoeff;
            }
            set
            {
                _isCoeff = value;
            }
        }

        [DataMember]
        public bool IsSpecial
        {
            get
            {
                return _isSpecial;
            }
            set
            {
                _isSpecial = value;
            }
        }

        [DataMember]
        public string StnFromCode
        {
            get
            {
                return _stnFromCode;
            }
            set
            {
                _stnFromCode = value;
            }
        }

        [DataMember]
        public string StnFromName
        {
            get
            {
                return _stnFromName;
            }
            set
            {
                _stnFromName = value;
            }
        }

        [DataMember]
        public string StnToCode
        {
            get
            {
                return _stnToCode;
            }
            set
            {
                _stnToCode = value;
            }
        }

        [DataMember]
        public string StnToName
        {
            get
            {
                return _stnToName;
            }
            set
            {
                _stnToName = value;
            }
        }

        [DataMember]
        public int CountrySourceCode
        {
            get
            {
                return _countrySourceCode;
            }
            set
            {
                _countrySourceCode = value;
            }
        }

        [DataMember]
        public string CountrySourceName
        {
            get
            {
                return _countrySourceName;
            }
            set
            {
                _countrySourceName = value;
            }
        }

        [DataMember]
        public int CountryTargetCode
        {
            get
            {
                return _countryTargetCode;
            }
            set
            {
                _countryTargetCode = value;
            }
        }

        [DataMember]
        public string CountryTargetName
        {
            get
            {
                return _countryTargetName;
            }
            set
            {
                _countryTargetName = value;
            }
        }

        [DataMember]
        public string FormationPlanName
        {
            get
            {
                return _formationPlanName;
            }
            set
            {
                _formationPlanName = value;
            }
        }

        [DataMember]
        public int WgonsSetCount
        {
            get
            {
                return _wgonsSetCount;
            }
            set
            {
                _wgonsSetCount = value;
            }
        }

        [DataMember]
        public int WgonsCount
        {
            get
            {
                return _wgonsCount;
            }
            set
            {
                _wgonsCount = value;
            }
        }

        [DataMember]
        public int ContainersCount
        {
            get
            {
                return _containersCount;
            }
            set
            {
                _containersCount = value;
            }
        }

        [DataMember]
        public int TotalExcortsCount
        {
            get
            {
                return _totalExcortsCount;
            }
            set
            {
                _totalExcortsCount = value;
            }
        }

        [DataMember]
        public float TotalEquipmentWeight
        {
            get
            {
                return _totalEquipmentWeight;
            }
            set
            {
                _totalEquipmentWeight = value;
            }
        }

        [DataMember]
        public float TotalCargoWeight
        {
            get
            {
                return _totalCargoWeight;
            }
            set
            {
                _totalCargoWeight = value;
            }
        }

        [DataMember]
        public int EtsngCode
        {
            get
            {
                return _etsngCode;
            }
            set
            {
                _etsngCode = value;
            }
        }

        [DataMember]
        public string EtsngName
        {
            get
            {
                return _etsngName;
            }
            set
            {
                _etsngName = value;
            }
        }

        [DataMember]
        public int GngCode
        {
            get
            {
                return _gngCode;
            }
            set
            {
                _gngCode = value;
            }
        }

        [DataMember]
        public string GngName
        {
            get
            {
                return _gngName;
            }
            set
            {
                _gngName = value;
            }
        }

        [DataMember]
        public string OversizeMax
        {
            get
            {
                return _oversizeMax;
            }
            set
            {
                _oversizeMax = value;
            }
        }

        [DataMember]
        public int DangerClassMax
        {
            get
            {
                return _dangerClassMax;
            }
            set
            {
                _dangerClassMax = value;
            }
        }

        [DataMember]
        public int DangerSubClass
        {
            get
            {
                return _dangerSubClass;
            }
            set
            {
                _dangerSubClass = value;
            }
        }

        [DataMember]
        public string DangerUnCode
        {
            get
            {
                return _dangerUnCode;
            }
            set
            {
                _dangerUnCode = value;
            }
        }

        [DataMember]
        public string DangerName
        {
            get
            {
                return _dangerName;
            }
            set
            {
                _dangerName = value;
            }
        }
        /// <summary>
        /// хранимый в UserDb в таблице DocTitle, ключ пользовательского фильтра для данного расчета
        /// </summary>
        private string _userFilterKey = string.Empty;

        /// <summary>
        /// Neither constructor fills this, so it stays empty until a caller assigns it or a stream
        /// supplies it.
        /// </summary>
        [DataMember]
        public string UserFilterKey
        {
            get
            {
                return _userFilterKey;
            }
            set
            {
                _userFilterKey = value;
            }
        }

        /// <summary>
        /// Byte image of the ConsLight read by GetLightObject; when it is null, that method returns
        /// null with the error recorded.
        /// </summary>
        [DataMember]
        public byte[] SerObject
        {
            get
            {
                return _serObject;
            }
            set
            {
                _serObject = value;
            }
        }

        /// <summary>
        /// Written by the parameterless constructor; on a title loaded from a stream it holds the
        /// version that created the title.
        /// </summary>
        [DataMember]
        public string AppVersion
        {
            get
            {
                return _appVersion;
            }
            set
            {
                _appVersion = value;
            }
        }

        [DataMember]
        public string DataVersion
        {
            get
            {
                return _dataVersion;
            }
            set
            {
                _dataVersion = value;
            }
        }

        [DataMember]
        public string CultureInfoName
        {
            get
            {
                return _cultureInfoName;
            }
            set
            {
                _cultureInfoName = value;
            }
        }

        [DataMember]
        public string DispatchKey
        {
            get
            {
                return _dispatchKey;
            }
            set
            {
                _dispatchKey = value;
            }
        }

        [DataMember]
        public int FormationPlan
        {
            get
            {
                return _formationPlan;
            }
            set
            {
                _formationPlan = value;
            }
        }

        #endregion

        #region public properties without serialization

        /// <summary>
        /// Message of the last serialization or deserialization failure. The protected setter lets
        /// DocArchiveTitleElement report errors from its result titles. It is not a data member, so
        /// it is never stored.
        /// </summary>
        public string ErrorLastName { get; protected set; }

        [IgnoreDataMember]
        public string StnFromToView
        {
            get
            {
                // Two lines joined by CRLF, each a code and a name separated by three spaces, e.g.
                // codes A1 and B2 with names X and Y give "A1   X\r\nB2   Y".
                return _stnFromCode + "   " + _stnFromName + "\r\n" + _stnToCode + "   " + _stnToName;
            }
        }

        [IgnoreDataMember]
        public string CountryFromToView
        {
            get
            {
                // Source and target country names on separate lines.
                return _countrySourceName + "\r\n" + _countryTargetName;
            }
        }

        [IgnoreDataMember]
        public string CargoNameView
        {
            get
            {
                // D6 and D8 left-pad the codes with zeros, e.g. ETSNG 1234 becomes 001234 and GNG
                // 12345 becomes 00012345. With no cargo, both codes show as zeros and both names
                // as empty text.
                return string.Format("{0:D6}   {1}\r\n{2:D8}   {3}", _etsngCode, _etsngName, _gngCode, _gngName);
            }
        }

        #endregion
        #region Serialization methods

        /// <summary>
        /// Clears the previous error, then reads SerObject back into a ConsLight through a
        /// read-only stream. Name and Description are then overwritten with this title's values, so
        /// edits made on the title take precedence over the snapshot. Any failure, including a null
        /// SerObject that makes the MemoryStream constructor throw, is caught; the method returns
        /// null and leaves the message in ErrorLastName.
        /// </summary>
        public ConsLight GetLightObject()
        {
            ErrorLastName = string.Empty;
            ConsLight result = null;
            try
            {
                using (MemoryStream ms = new MemoryStream(SerObject, false))
                {
                    DataContractSerializer ser = new DataContractSerializer(typeof(ConsLight));
                    result = (ConsLight)ser.ReadObject(ms);
                }
                result.Name = _name;
                result.Description = _description;
            }
            catch (Exception exc)
            {
                ErrorLastName = exc.Message;
            }
            return result;
        }
        #endregion
    }
}
