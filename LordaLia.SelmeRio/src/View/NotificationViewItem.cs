/*
 * Adds a category image and a document image to a notification item for display.
 */
using System.Drawing;
using LordaLia.SelmeRio.Model.Serialization;

namespace LordaLia.SelmeRio.View
{
    class NotificationViewItem : NotificationItem
    {
        public Image CategoryImage { get; set; }
        public Image DocImage { get; set; }
    }
}
