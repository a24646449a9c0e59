using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ServiceContracts;

namespace ArcGIS.Desktop.Layouts
{
  public partial class Layout
  {
    /// <summary>The names of the selected elements; with withGroupMembers, followed by the names of the elements inside the selected groups.</summary>
    internal string[] GetSelectedElementNames(bool withGroupMembers) =>
      withGroupMembers
        ? GetSelectedElementNames().Concat(SelectedElements.OfType<GroupElement>().SelectMany(g => g.GetFlattenedElements()).Select(e => e.Name)).Distinct().ToArray()
        : GetSelectedElementNames();

    /// <summary>Exports the layout to the export format's file, as the layout view's export does (call off the UI thread).</summary>
    public void Export(ArcGIS.Desktop.Mapping.ExportFormat exportFormat) =>
      ArcGIS.Desktop.Internal.Layouts.LayoutViewInternal.ExportInternal(ProjectID, URI, exportFormat);

    /// <summary>
    /// The name of an element flag as the undo history shows it (visible, locked); the expanded
    /// flags, which are not kept in the history, have none.
    /// </summary>
    /// <summary>
    /// A scratch layout that belongs to no project (no path): the layout setup pages collect a new
    /// layout's page and name in it, starting from a default page.
    /// </summary>
    internal Layout() : this(null, -1)
    {
      _definition = new CIMLayout { Page = new CIMPage() };
    }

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
