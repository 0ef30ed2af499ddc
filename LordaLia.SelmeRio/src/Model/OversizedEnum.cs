/*
 * Flags for oversize directions; bits combine, so Bottom | Top gives 5.
 */
using System;

namespace LordaLia.SelmeRio.Model
{
	[Flags]
	public enum OversizedEnum
	{
		None = 0,
		Bottom = 1,
		Side = 2,
		Top = 4,
		Extra = 8,
	}
}
