/*
 * Adds moving focus to the domains grid and the coded value grid on top of IViewEditing.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  internal interface IViewEditing2 : IViewEditing
  {
    void FocusOnDomainsGrid();
    void FocusOnCodedValueGrid();
  }
}
