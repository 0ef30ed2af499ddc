/*
 * Flags enum where each cargo class is one bit, so classes combine; Empty is 0.
 */
using System;

namespace LordaLia.SelmeRio.Model
{
	[Flags]
	public enum CargoClassEnum
	{
		Empty = 0,
		BulkCargo = 1,
		PerishableCargo = 2,
		OversizedCargo = 4,
		DangerousCargo = 8,
		PreсoolingCargo = 16
	}
}
