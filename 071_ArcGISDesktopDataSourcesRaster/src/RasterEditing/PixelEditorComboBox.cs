/*
 * Declares the capture tool modes Select, Sketch and Move, and a combo box contract that offers
 * only Reset.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterEditing
{
    internal enum CaptureRegionDataToolMode { Select, Sketch, Move }

    internal interface IPixelEditorComboBox
    {
        void Reset();
    }
}
