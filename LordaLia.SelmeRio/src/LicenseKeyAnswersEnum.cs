namespace LordaLia.SelmeRio
{
	/// <summary>
	/// Answers of the licence installers as AppLicenseProvider reads them: 0 is success, a negative
	/// value a failure (the codes of ClientLKProvider and CerImporter), a positive one ends with no
	/// message (fAboutLicense).
	/// </summary>
	public enum LicenseKeyAnswersEnum
	{
		SucceededExecution = 0,
		/// <summary>
		/// The user cancelled the elevated start of CerImporter (Win32 error 1223).
		/// </summary>
		SucceededExecutionWithError = 1,
		/// <summary>
		/// "The source file does not exist" / "The license key does not exist" (-3 in ClientLKProvider).
		/// </summary>
		LicenseKeyFileNotFound = -3,
		/// <summary>
		/// CerImporter.exe could not be started.
		/// </summary>
		CertificateImporterRunFailure = -6,
	}
}
