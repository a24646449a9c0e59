using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  /// <summary>
  /// The dock pane of the VPF notes editor (esri_maritime_vpfNotesEditorDockPane), which the module's command
  /// finds and activates.
  /// </summary>
  internal class VPFNotesEditorVM : DockPane
  {
    protected VPFNotesEditorVM() { }
  }
}
