namespace LordaLia.SelmeRio.Model
{
	/// <summary>
	/// Declares which party a parameter applies to.
	/// </summary>
	public enum CoeffSourceEnum
	{
		/// <summary>
		/// Любой, определяется кодом
		/// </summary>
		CodeTariff,
		/// <summary>
		/// Только для отправителя
		/// </summary>
		Sender,
		/// <summary>
		/// Только для получателя
		/// </summary>
		Recipient,
		/// <summary>
		/// Только для перевозчика
		/// </summary>
		Forwarder,
	}
}
