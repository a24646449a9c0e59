using ArcGIS.Core.CIM;
using System.Windows.Media;

namespace ArcGIS.Desktop.Intelligence.yFiles.Interfaces
{
    /// <summary>
    /// Read-only drawing settings for the links of one relation map.
    /// </summary>
    internal interface IEdgeSettings
    {
        CIMColor LinkColor { get; }

        int LinkWidth { get; }

        string LinkEffect { get; }

        DashStyle LinkEffectDashStyle { get; }

        bool ArrowsToTarget { get; }
    }
}
