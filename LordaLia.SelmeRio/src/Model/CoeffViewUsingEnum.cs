/*
 * Flags for where a coefficient may be used; bits combine, and None is 0.
 */
using System;

namespace LordaLia.SelmeRio.Model
{
	[Flags]
	public enum CoeffViewUsingEnum
	{
		None = 0,
		BeforeCalculation = 1,
		AfterCalculation = 2,
		InClassifier = 4,
	}
}
