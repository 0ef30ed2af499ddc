namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// Ownership type of rolling stock.
	/// </summary>
	public enum OwnershipTypeEnum
	{
		/// <summary>
		/// ""Общий""
		/// </summary>
		Common,

		/// <summary>
		/// ""Собственник подвижного состава""
		/// </summary> 
		Owner,

		/// <summary>
		/// ""Инвестор по договору аренды""
		/// </summary>
		Rent
	}
}
