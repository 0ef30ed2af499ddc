/*
 * Builds a Predicate over Station objects. It combines a name or code search, railway
 * administration, road, flag criteria, station code ranges and a service bitmask. Criteria are set
 * through properties and SetEmrRanges. GetFilter then returns a lambda that reads most of them at
 * the time each station is tested.
 */
using System.Collections.Generic;
using System.Linq;
using LordaLia.SelmeRio.DataModel;

namespace LordaLia.SelmeRio.Model
{
    // ReSharper disable PossibleInvalidOperationException
    class StnSearchFilter
    {
        string _searchString = string.Empty;

        public StnSearchFilter()
        {
            Clear();
        }

        public string SearchString
        {
            get { return _searchString; }
            // Stored upper-cased for the substring search in NameFilter; assigning null throws.
            set { _searchString = value.ToUpperInvariant();}
        }

        public bool SearchAllOccurrences { get; set; }

        public List<StnInt> StnRanges { get; private set; }
        public int RwAdminId { get; set; }
        public int RwAdminIdOnly { get; set; }
        public int RoadId { get; set; }
        /// <summary>
        /// These three flags mean 0 for any station, 1 for stations that have the flag, and any
        /// other value for stations that lack it, as compared in RwAdminFilter.
        /// </summary>
        public int StnIsPort { get; set; }
        public int StnIsExp { get; set; }
        public int StnHavePF { get; set; }

        public bool StnServicesOR { get; set; }
        public uint StnServices { get; set; }


        /// <summary>
        /// StnRanges is replaced even when parsing fails, and then holds the ranges parsed before
        /// the bad entry.
        /// </summary>
        public bool SetEmrRanges(string rangeLine)
        {
            List<StnInt> ranges;
            var result = RangeValidate(rangeLine, out ranges);
            StnRanges = ranges;
            return result;
        }
        public string StnRangeToString()
        {
            if (StnRanges.Count == 0)
                return string.Empty;

            return string.Join(",", StnRanges.Select(p=>p.MinVal + "-" + p.MaxVal));
        }

        /// <summary>
        /// SearchString, SearchAllOccurrences and RwAdminIdOnly are not reset here.
        /// </summary>
        public void Clear()
        {
            StnRanges = new List<StnInt>();
            RwAdminId = 0;
            RoadId = 0;
            StnIsPort = 0;
            StnIsExp = 0;
            StnHavePF = 0;
            StnServicesOR = true;
            StnServices = 0;
        }
        /// <summary>
        /// Does not look at RwAdminIdOnly or the search text.
        /// </summary>
        public bool FilterExtIsEmpty()
        {
            return RwAdminFilterIsEmpty() && this.StnServices == 0;
        }

        internal record StnInt(string MinVal, string MaxVal);

        /// <summary>
        /// An empty list matches every station. Bounds are compared as strings, which orders codes
        /// correctly only when both sides have six digits.
        /// </summary>
        static bool RangeFilter(string stnId,  List<StnInt> ranges)
        {
            return ranges.Count == 0 || ranges.Any(t => t.MinVal.CompareTo(stnId) <= 0 && 0 <= t.MaxVal.CompareTo(stnId));
        }

        /// <summary>
        /// Entries are separated by commas or semicolons, and each entry's bounds by '-' or '|'.
        /// Bounds are left-padded with zeros or cut to their last six characters. For example,
        /// "123-456;12345678" gives ("000123","000456") and ("345678","345678"). Three parts, min
        /// greater than max, or an exception (such as an entry of only "-") give false.
        /// </summary>
        static bool RangeValidate(string textRange,  out List<StnInt> ranges)
        {
            ranges = new List<StnInt>();
            if (string.IsNullOrEmpty(textRange))
                return true;

            var result = false;

            try
            {
                foreach (var ws in textRange.Trim().Split(new[] { ',', ';' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    var wsArr = ws.Split(new[] { '-', '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                    var wsMin = wsArr[0].Trim();
                    if (wsMin.Length < 6)
                        wsMin = wsMin.PadLeft(6, '0');
                    else if (wsMin.Length > 6)
                        wsMin = wsMin.Substring(wsMin.Length - 6);

                    string wsMax;
                    if (wsArr.Length == 1)
                        wsMax = wsMin;
                    else if (wsArr.Length == 2)
                    {
                        wsMax = wsArr[1].Trim();
                        if (wsMax.Length < 6)
                            wsMax = wsMax.PadLeft(6, '0');
                        else if (wsMax.Length > 6)
                            wsMax = wsMax.Substring(wsMax.Length - 6);
                    }
                    else return false;

                    if (wsMin.CompareTo(wsMax) > 0)
                        return false;
                    var range = new StnInt(wsMin, wsMax);
                    ranges.Add(range);
                }
                result = true;
            }
            catch { }

            return result;
        }

        public System.Predicate<Station> GetFilter()
        {
            // Evaluated once here, while RwAdminIdOnly, StnServices and the other criteria are
            // read on each call of the returned predicate.
            var rwAdminIsEmpty = RwAdminFilterIsEmpty();
            // The administration check is skipped only when no such criterion is set and
            // RwAdminIdOnly is 0.
            return p => NameFilter(p) &&
                        (rwAdminIsEmpty && RwAdminIdOnly == 0 || RwAdminFilter(p)) &&
                        (StnServices == 0 || StnServicesFilter(p));
        }

        bool RwAdminFilterIsEmpty()
        {
            return StnRanges.Count <= 0 && RwAdminId <= 0 && RoadId <= 0 && StnIsPort == 0 && StnIsExp == 0 && StnHavePF == 0;
        }

        /// <summary>
        /// In all-occurrences mode, the upper-cased text is searched anywhere in code plus
        /// upper-cased name. Otherwise, text starting with a digit is a code prefix and any other
        /// text is a case-insensitive name prefix.
        /// </summary>
        bool NameFilter(Station stn)
        {
            if (SearchAllOccurrences)
                return (stn.StnId + stn.Name.ToUpperInvariant()).Contains(this._searchString);
            if (string.IsNullOrEmpty(_searchString)) return true;
            if (char.IsDigit(_searchString[0]))
                return stn.StnId.StartsWith(_searchString, System.StringComparison.Ordinal);
            return stn.Name.StartsWith(_searchString, System.StringComparison.OrdinalIgnoreCase);
        }
        bool RwAdminFilter(Station stn)
        {
            // A non-zero RwAdminIdOnly overrides RwAdminId.
            if(
                (RwAdminIdOnly == 0 ? (RwAdminId == 0 || stn.Road.RwAdmin.RwAdminId == RwAdminId) : stn.Road.RwAdmin.RwAdminId == RwAdminIdOnly)
                && (RoadId == 0 || stn.Road.RoadId == RoadId)
                && (StnIsPort == 0 || (StnIsPort == 1) == stn.IsPort)
                && (StnIsExp == 0 || (StnIsExp == 1) == stn.IsExport)
                && (StnHavePF == 0 || (StnHavePF == 1) == stn.HavePF)
                && RangeFilter(stn.StnId, StnRanges))
                return true;
            return false;
        }

        /// <summary>
        /// OR mode needs any selected bit, AND mode needs all of them. For example, with
        /// StnServices 6 (binary 110), a station mask of 4 passes in OR mode but fails in AND mode.
        /// </summary>
        bool StnServicesFilter(Station stn)
        {
            if (StnServicesOR)
                return (stn.StationServiceMask & (int)StnServices) != 0;
            else
                return (stn.StationServiceMask & (int)StnServices) == (int)StnServices;
        }
    }
    // ReSharper restore PossibleInvalidOperationException
}
