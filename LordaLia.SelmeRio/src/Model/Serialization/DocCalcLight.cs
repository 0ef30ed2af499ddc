/*
 * Serializable pairing of a source consignment with the calculation results made for it. Both
 * private fields are data members, and the results list has no setter, so callers add to the
 * existing list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.Model.Serialization
{
	[DataContract]
	public class DocCalcLight
	{
		[DataMember]
		private readonly ConsLight _sourceCosignment;
		[DataMember]
		private List<ConsCalcResult> _calcResults = new List<ConsCalcResult>();

		public DocCalcLight()
		{ }

		public DocCalcLight(ConsLight cons)
		{
			_sourceCosignment = cons;
		}

		public ConsLight SourceCosignment { get { return _sourceCosignment; } }
		public List<ConsCalcResult> CalcResults { get { return _calcResults; } }
	}
}
