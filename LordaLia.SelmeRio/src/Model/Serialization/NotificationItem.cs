/*
 * One serializable notice about a calculation: a category plus message code, text, description and
 * justification, with the strings starting empty rather than null. CalcNotification.Contains
 * matches items by Category as a flag set.
 */
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.Model.Serialization
{
    [DataContract]
    public class NotificationItem
    {
        #region Properties

        [DataMember]
        public NotificationCategoryEnum Category { get; set; }

        [DataMember]
        public string MessageCode { get; set; } = string.Empty;

        [DataMember]
        public string MessageText { get; set; } = string.Empty;

        [DataMember]
        public string Description { get; set; } = string.Empty;

        [DataMember]
        public string Justification { get; set; } = string.Empty;

        #endregion

    }
}
