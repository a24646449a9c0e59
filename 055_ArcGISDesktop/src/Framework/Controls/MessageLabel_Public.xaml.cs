using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Framework.Controls
{
    /// <summary>
    /// A generic label to give users feedback on filters and searches.  This control has a minimal API which allows
    /// it be integrated into many UIs.
    /// </summary>
    public class MessageLabel : ArcGIS.Desktop.Internal.Framework.Controls.MessageLabel
    {
    }
}
