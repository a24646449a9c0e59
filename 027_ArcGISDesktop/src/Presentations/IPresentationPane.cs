/*
 * Exposes a presentation pane's settable caption, its PresentationView, and its view state as a
 * general CIMView.
 */
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Presentations
{
    public interface IPresentationPane
    {
        string Caption { get; set; }

        PresentationView PresentationView { get; }

        CIMView ViewState { get; }
    }
}
