using ArcGIS.Desktop.Internal.Layouts.Properties;
using ServiceContracts;

namespace ArcGIS.Desktop.Layouts
{
  public partial class Layout
  {
    /// <summary>
    /// The name of an element flag as the undo history shows it (visible, locked); the expanded
    /// flags, which are not kept in the history, have none.
    /// </summary>
    /// <summary>
    /// The layout's own part of a selection change that a view has told (the view publishes it): the
    /// contents of the layout's views select the items of its selected elements, and its selection is told changed.
    /// </summary>
    internal void OnSelectionChanged()
    {
      SetTOCSelection();
      NotifyPropertyChanged(nameof(SelectedElements));
    }

    internal static string ToString(ElementFlagTypes flagType)
    {
      switch (flagType)
      {
        case ElementFlagTypes.VisibilityFlag:
          return Resources.Visible;
        case ElementFlagTypes.LockedFlag:
          return Resources.Locked;
        default:
          return "";
      }
    }
  }
}
