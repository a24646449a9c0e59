using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  /// <summary>
  /// The dock pane of the S-100 exchange set editor (esri_maritime_s100ExchangeSetEditorDockPane), which the
  /// module's command finds and activates.
  /// </summary>
  internal class S100ExchangeSetEditorVM : DockPane
  {
    protected S100ExchangeSetEditorVM() { }
  }
}
