/*
 * Code-behind for the export-frames dialog window; its constructor only loads the XAML-defined
 * content.
 */
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.MotionImagery.ExportDialogs
{
  internal partial class ExportFramesDialogView : MetroWindow
  {
    public ExportFramesDialogView() : base()
    {
      InitializeComponent();
    }
  }
}
