/*
 * Selected is 0 and Deselected is 4, with Limited in the middle at 2.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels
{
  // status of variable selection
  internal enum SelectVariableStatus
  {
    Selected,
    AlreadySelected,
    Limited,
    AlreadyDeselected,
    Deselected
  }
}
