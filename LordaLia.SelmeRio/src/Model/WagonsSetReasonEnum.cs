using System;

namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// WagonAdditional is 0, so it cannot be detected with a bit test; the wagon, container and
	/// cargo differences each use their own nibble.
	/// </summary>
	[Flags]
	public enum WagonsSetReasonEnum
	{
		WagonAdditional = 0,

		/// <summary>
		/// тип вагона - разница с планом формирования
		/// </summary>
		WagonTypeDiff = 1,
		WagonBelongingDiff = 2,
		WagonExcortDiff = 4,
		
		ContainerTypeDiff = 0x10,
		ContainerBelongingDiff = 0x20,

		CargoRealWeightDiff = 0x100,
		CargoTypeDiff = 0x200,
	}
}
