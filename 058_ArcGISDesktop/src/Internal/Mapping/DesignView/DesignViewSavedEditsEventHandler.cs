/*
 * Handler signature for the saved-edits event, taking a sender and DesignViewSavedEditsEventArgs.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  public delegate void DesignViewSavedEditsEventHandler(object sender, DesignViewSavedEditsEventArgs e);
}
