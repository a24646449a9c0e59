/*
 * Small symbology callback contracts for color updates, dock pane identification and binning LOD
 * grid refresh.
 */
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Data;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using Geom = ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping.Controls.Histogram;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology;

public interface IColorUpdate
{
    /// <summary>
    /// There are two UpdateColor overloads: one takes color XML with its ColorSlider, and the other
    /// takes a CIMColor.
    /// </summary>
    Task UpdateColor(string colorXml, ColorSlider slider);

    Task UpdateColor(CIMColor color);
}

public interface IDockPaneContentsIdentifier
{
    string ID { get; }
}

public interface IBinningUpdateLodRefresh
{
    System.Threading.Tasks.Task RefreshLodsGrid();
}
