/*
 * Declares TinFieldName, whose five members take the implicit values 0 through 4 in declared
 * order, Elevation first and NodeTagValue last.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Analyst3D.lasx;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D;

namespace ArcGIS.Desktop.Analyst3D.PropertyPages.Layer
{
    public enum TinFieldName
    {
        Elevation,
        Slope,
        Aspect,
        FaceTagValue,
        NodeTagValue
    };
}
