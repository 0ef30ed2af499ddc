namespace LordaLia.SelmeRio.Common
{
    /// <summary>
    /// State of a validation message, from no message at all to a fatal error; a higher state
    /// outweighs a lower one.
    /// </summary>
    public enum ErrorStateEnum
    {
        Empty,
        None,
        Warning,
        Critical,
        Fatal,
    }

    /// <summary>
    /// What ErrorObject&lt;T&gt; shares for every source type.
    /// </summary>
    public static class ErrorObject
    {
        /// <summary>
        /// The icon of a state (resources ErrorObject_StateIcon_0..3 for None..Fatal); none for
        /// Empty.
        /// </summary>
        public static System.Drawing.Icon GetIconByState(ErrorStateEnum state)
        {
            switch (state)
            {
                case ErrorStateEnum.None:
                    return Properties.Resources.ErrorObject_StateIcon_0;
                case ErrorStateEnum.Warning:
                    return Properties.Resources.ErrorObject_StateIcon_1;
                case ErrorStateEnum.Critical:
                    return Properties.Resources.ErrorObject_StateIcon_2;
                case ErrorStateEnum.Fatal:
                    return Properties.Resources.ErrorObject_StateIcon_3;
                default:
                    return null;
            }
        }
    }
}
