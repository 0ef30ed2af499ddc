/*
 * Log node for one country leg of the route: stations, length, travel time, tariff, VAT and
 * classification enums. Applied tariff codes are collected from its tree of child log nodes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;


namespace LordaLia.SelmeRio.Model.Serialization
{
	[DataContract]
	public class CountryUnit : LogUnitResult
	{
		#region <Serializable objects>

		[DataMember]
		public int GroupIndex { get; set; }


		[DataMember]
		public ReasonCalculationEnum ReasonCalculation { get; set; } = ReasonCalculationEnum.DirectRoute;

		[DataMember]
		public int CountryId { get; set; }

		[DataMember]
		public string CountryName { get; set; } = string.Empty;

		[DataMember]
		public int RouteLength { get; set; }

		[DataMember]
		public NormDocEnum NormDoc { get; set; } = NormDocEnum.BASE_NOT_FOUND;

		[DataMember]
		public PostsTypeEnum PostsType { get; set; } = PostsTypeEnum.PostInternal;

		[DataMember]
		public TransportationKindEnum TransportationKind { get; set; } = TransportationKindEnum.Normal;

		[DataMember]
		public int StationFromId { get; set; }

		[DataMember]
		public int StationToId { get; set; }

		[DataMember]
		public int TravelTime { get; set; }

		[DataMember]
		public CostValue Tariff { get; set; } = new CostValue();

		/// <summary>
		/// Defaults to NaN rather than 0. NaN equals nothing, including itself, so a test for an
		/// unset value needs float.IsNaN.
		/// </summary>
		[DataMember]
		public float VatPercentage { get; set; } = float.NaN;

		#endregion

		public void ApplyedCodeTariffsFill(List<KeyValuePair<int, string>> coeffs)
		{
			// The walk starts at the children; the unit itself is not checked.
			ApplyedCodeTariffsFill(Childs, coeffs);
		}

		/// <summary>
		/// Depth-first walk that visits every node's children whether or not the node is a
		/// coefficient. A CoeffBase with a nonzero code is added only if that code is not listed
		/// yet. Codes 12, 0, 12, 7 met in that order give [12, 7], each with the DocumentLink of
		/// the first node that had it.
		/// </summary>
		private void ApplyedCodeTariffsFill(List<LogUnitResult> logs, List<KeyValuePair<int, string>> coeffs)
		{
			int cffCode = 0;
			string cffName = string.Empty;
			foreach (var log in logs)
			{
				var cff = log as CoeffBase;
				if (cff != null)
				{
					cffCode = cff.CodeTariff;
					cffName = log.DocumentLink;

					if (cffCode != 0
						&& !coeffs.Any(p => p.Key == cffCode)
					)
						coeffs.Add(new KeyValuePair<int, string>(cffCode, cffName));
				}

				ApplyedCodeTariffsFill(log.Childs, coeffs);
			}
		}
	}
}
