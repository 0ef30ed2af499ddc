namespace LordaLia.SelmeRio
{
	/// <summary>
	/// How an AppLicense was found: a licence certificate bearing the product key, or a licence key file.
	/// </summary>
	public enum LicenseKeyTypeEnum
	{
		ProductKey = 0,
		LicenseKey = 1,
	}
}
