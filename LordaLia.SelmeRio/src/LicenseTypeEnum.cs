namespace LordaLia.SelmeRio
{
	/// <summary>
	/// AppLicense.LicenseType as the ticket client reads it: a terminal licence is the certificate one
	/// (its certificate is sent), a computer licence the key one (its subject is sent).
	/// </summary>
	public enum LicenseTypeEnum
	{
		Terminal = LicenseKeyTypeEnum.ProductKey,
		Computer = LicenseKeyTypeEnum.LicenseKey,
	}
}
