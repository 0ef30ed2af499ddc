/*
 * Base node of the calculation log tree, with a document link, comment, view setting and child
 * nodes. The KnownType attributes let DataContractSerializer write and read the listed derived
 * types inside a Childs list typed as this base.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace LordaLia.SelmeRio.Model.Serialization
{
	[DataContract]
	[KnownType(typeof(CountryUnit))]
	[KnownType(typeof(TariffResult))]
	[KnownType(typeof(TariffUnitResult))]
	[KnownType(typeof(TariffUnitBasic))]
	[KnownType(typeof(CoeffValueUnit))]
	[KnownType(typeof(CoeffUnit))]
	public class LogUnitResult
	{
		#region <Serializable objects>

		[DataMember]
		public string DocumentLink { get; set; } = string.Empty;

		[DataMember]
		public string Comment { get; set; } = string.Empty;

		[DataMember]
		public FormViewEnum FormView { get; set; } = FormViewEnum.All;

		[DataMember]
		public List<LogUnitResult> Childs { get; set; } = new List<LogUnitResult>();

		#endregion

	}
}
