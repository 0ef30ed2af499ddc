namespace DynamicTypeDescriptor
{
	/// <summary>
	/// The sort order of categories
	/// </summary>
	public enum SortOrder
	{
		/// <summary>
		/// No sort order is applied
		/// </summary>
		None,

		/// <summary>
		/// Sort order by category name in ascending order
		/// </summary>
		ByNameAscending,

		/// <summary>
		/// Sort order by category name in descending order
		/// </summary>
		ByNameDescending,

		/// <summary>
		/// Sort order by UInt ID attribute in ascending order
		/// </summary>
		ByIdAscending,

		/// <summary>
		/// Sort order by ID attribute in descending order
		/// </summary>
		ByIdDescending,
	}
}
