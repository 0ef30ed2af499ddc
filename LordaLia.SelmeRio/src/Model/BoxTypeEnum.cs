using System;

namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// Kind of box of a rolling stock type (column Type of table RollingStock).
	/// </summary>
	[Flags]
	public enum BoxTypeEnum
	{
		Unknown = 0,
		Wagon = 0x1,
		Locomotive = 0x2,
		ContainerLarge = 0x4,
		ContainerMiddle = 0x8,
		ContainerSmall = 0x10,
		Platform = 0x20,
		Hopper = 0x40,
		Transporter = 0x80,
		Refrigerator = 0x100,
		Tank = 0x200,
		Special = 0x400,
		Universal = 0x800,
		ContainerMiddleSmall = ContainerMiddle | ContainerSmall,
		Container = ContainerLarge | ContainerMiddle | ContainerSmall,
	}
}
