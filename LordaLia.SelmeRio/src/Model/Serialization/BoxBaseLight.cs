/*
 * Data-contract record for one box: its RsType, number, owner pairs, real freight capacity,
 * length, tare weight and cargo list. It can total the cargo weight and show the type name as its
 * display text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;


namespace LordaLia.SelmeRio.Model.Serialization
{
	[DataContract]
	public class BoxBaseLight
	{
		#region <Serializable objects>

		[DataMember]
		public RsTypeLight RsType { get; set; }

		[DataMember]
		public KeyValuePair<string, int> RegRwAdmin { get; set; }

		[DataMember]
		public KeyValuePair<string, int> Ownership { get; set; }

		[DataMember]
		public List<CargoLight> Cargoes { get; set; } = new List<CargoLight>();

		[DataMember]
		public float RealFreightCapacity { get; set; }

		[DataMember]
		public string Number { get; set; }

		#endregion

		[DataMember]
		public int Length { get; set; }

		[DataMember]
		public float TareWeight { get; set; }

		[DataMember]
		public KeyValuePair<string, int> Owner { get; set; }

		public float GetCargoTotalWeight()
		{
			float result = 0;

			// A null Cargoes list gives 0 instead of throwing, and an empty list also sums to 0.
			// Two cargoes of 20.5 and 30 give 50.5.
			if (Cargoes != null)
				result = Cargoes.Sum(p => p.RealWeight);

			return result;
		}

		public override string ToString()
		{
			// Returns an empty string so a box without an RsType still displays.
			if (RsType == null)
				return string.Empty;

			return RsType.Name;
		}
	}
}
