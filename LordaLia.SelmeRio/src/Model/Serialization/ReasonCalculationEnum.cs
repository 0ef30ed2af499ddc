/*
 * Flags for calculation reasons; All sets all three bits, 1 | 2 | 4 = 7.
 */
using System;

namespace LordaLia.SelmeRio.Model.Serialization
{
	[FlagsAttribute()]
	public enum ReasonCalculationEnum
	{

		DirectRoute = 0x01,
		BackRoute = 0x02,
		WagonsSupply = 0x04,

		All = DirectRoute | BackRoute | WagonsSupply,
	}
}
