/*
 * Flags enum of replacement options; each is one bit, so RefInsteadThermos |
 * SpecialInsteadCoveredPlan equals 0x14.
 */
using System;

namespace LordaLia.SelmeRio.Model
{
	[FlagsAttribute()]
	public enum RsReplacesEnum
	{
		None = 0x0,
		RefInsteadCoveredRequest = 0x1,
		RefInsteadCoveredPlan = 0x2,
		RefInsteadThermos = 0x4,
		ThermosInsteadCoveredPlan = 0x8,
		SpecialInsteadCoveredPlan = 0x10,
	}
}
