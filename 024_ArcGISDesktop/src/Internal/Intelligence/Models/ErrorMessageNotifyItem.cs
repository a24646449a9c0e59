/*
 * Holds a notification's severity, message type and text, plus whether the user can close it.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Intelligence.Models
{
    public class ErrorMessageNotifyItem
    {
        public Severity Severity { get; set; }
        public MessageType MessageType { get; set; }
        public string Message { get; set; }
        public bool CanClose { get; set; }
    }
}
