namespace LordaLia.Update.Client
{
    /// <summary>
    /// Result of an exchange with the update server (and of saving what it sent).
    /// </summary>
    public enum UpdateReceivingResultEnum
    {
        Ok,
        SameExecuting,
        ServiceUnavailable,
        ErrorInParameters,
        ErrorInnerException,
        ErrorCommunication,
        SavingError,
        Cancelled,
        CurrentCodeVersionIsLow,
        ErrorRequiredDataNotFound
    }
}
