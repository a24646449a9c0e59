/*
 * Checks for and performs new row creation, and exposes the column number used for editing.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.Behaviors
{
  internal interface INewRowTemplateConsumer
  {
    bool CanCreateNewRow();
    void CreateNewRow();
    int EditColumnNumber { get; }
  }
}
