using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
    internal partial class ProHelper
    {
        /// <summary>
        /// The color that selected features are drawn in (the selection environment's default), which the
        /// timeline's symbol previews are highlighted with.
        /// </summary>
        internal static CIMColor DefaultColor => SelectionEnvironment.DefaultColor;
    }
}
