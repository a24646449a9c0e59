namespace ArcGIS.Desktop.Internal.Framework.Dialogs
{
  /// <summary>
  /// The framework's save file dialog, which the composite locator input mapping page names in an alias (and calls
  /// nothing on); no part holds it, so it stands here, where its only caller is.
  /// </summary>
  internal class SaveFileDialog
  {
  }
}
