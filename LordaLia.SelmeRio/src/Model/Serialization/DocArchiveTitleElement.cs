/*
 * Extends a consignment title with the titles of its calculation results, so one archived document
 * keeps both the consignment snapshot and every result snapshot. The DocCalcLight constructor
 * fills the base from the source consignment and wraps each result; GetDocCalcLight reverses this.
 * The unserialized Doc* view properties all read the first result title.
 */
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.Model.Serialization
{
    [DataContract]
    public class DocArchiveTitleElement : ConsTitleElement
    {
        /// <summary>
        /// Serialized as a field because the Docs property has no setter.
        /// </summary>
        [DataMember]
        private List<DocCalcTitleElement> _docs;

        public DocArchiveTitleElement()
        {
            _docs = new List<DocCalcTitleElement>();
        }

        /// <summary>
        /// The base title is built from the document's source consignment first; the results then
        /// keep their order in Docs.
        /// </summary>
        public DocArchiveTitleElement(DocCalcLight doc) : base(doc.SourceCosignment)
        {
            _docs = new List<DocCalcTitleElement>(doc.CalcResults.Count);
            doc.CalcResults.ForEach(p => _docs.Add(new DocCalcTitleElement(p)));
        }

        public List<DocCalcTitleElement> Docs
        {
            get
            {
                return _docs;
            }
        }

        #region properties without serialization

        [IgnoreDataMember]
        public int DocCount
        {
            get
            {
                return _docs.Count;
            }
        }

        /// <summary>
        /// Requires at least one result. An empty list makes this indexer, and so every Doc* view
        /// property, throw ArgumentOutOfRangeException.
        /// </summary>
        [IgnoreDataMember]
        public DocCalcTitleElement DocCalcTitleView
        {
            get
            {
                return _docs[0];
            }
        }

        [IgnoreDataMember]
        public System.DateTime DocDateCreated
        {
            get
            {
                return DocCalcTitleView.DateDocCreated;
            }
        }

        [IgnoreDataMember]
        public System.DateTime DocOnDate
        {
            get
            {
                return DocCalcTitleView.OnDate;
            }
        }

        [IgnoreDataMember]
        public string DocRouteLength
        {
            get
            {
                // A zero back length means no return leg, so one number is shown. Otherwise the
                // forward and back lengths appear on two lines, e.g. 500 and 480 give
                // "500\r\n480".
                if (DocCalcTitleView.LenRealBack == 0)
                {
                    return DocCalcTitleView.LenReal.ToString();
                }
                else
                {
                    return string.Format("{0}\r\n{1}", DocCalcTitleView.LenReal, DocCalcTitleView.LenRealBack);
                }
            }
        }

        [IgnoreDataMember]
        public string DocRouteTariffLength
        {
            get
            {
                // Same rule as DocRouteLength, applied to the tariff lengths.
                if (DocCalcTitleView.LenTariffBack == 0)
                {
                    return DocCalcTitleView.LenTariff.ToString();
                }
                else
                {
                    return string.Format("{0}\r\n{1}", DocCalcTitleView.LenTariff, DocCalcTitleView.LenTariffBack);
                }
            }
        }

        [IgnoreDataMember]
        public decimal DocTotal
        {
            get
            {
                return DocCalcTitleView.Total;
            }
        }

        [IgnoreDataMember]
        public string DocCurrency
        {
            get
            {
                return DocCalcTitleView.TotalCurAbb;
            }
        }

        /// <summary>
        /// Runtime flags only; this class neither sets nor reads them.
        /// </summary>
        [IgnoreDataMember]
        public bool IsRecalcRequired { get; set; }

        [IgnoreDataMember]
        public bool IsCalcNewValueAdded { get; set; }

        #endregion

        /// <summary>
        /// Returns null when the consignment cannot be restored (its error is already in
        /// ErrorLastName) or when there are no results. If any result fails to restore, the whole
        /// document is discarded and that result's error is copied here, together with the results
        /// restored before it.
        /// </summary>
        public DocCalcLight GetDocCalcLight()
        {
            ConsLight calcCons = GetLightObject();
            if (calcCons == null || _docs.Count == 0)
            {
                return null;
            }
            DocCalcLight result = new DocCalcLight(calcCons);

            foreach(DocCalcTitleElement e in _docs)
            {
                var calcDoc = e.GetLightObject();
                if (calcDoc == null)
                {
                    result = null;
                    ErrorLastName = e.ErrorLastName;
                    break;
                }
                result.CalcResults.Add(calcDoc);
            }
            return result;
        }
    }
}
