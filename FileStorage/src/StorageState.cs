namespace FileStorage
{
  /// <summary>
  /// FileStorage status type
  /// </summary>
  public enum StorageState
  {
    /// <summary>
    /// FileStorage closed or not open
    /// </summary>
    Closed,

    /// <summary>
    /// At the time of the opening
    /// </summary>
    Opening,

    /// <summary>
    /// FileStorage is open
    /// </summary>
    Open, 

    /// <summary>
    /// Error FileStorage
    /// </summary>
    Error
  }
}
