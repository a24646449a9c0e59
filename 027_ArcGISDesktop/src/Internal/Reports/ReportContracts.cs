/*
 * Declares the hook report code implements for the layout UI: activation, type names, sub-element
 * selection, context menu overrides, selection and text change checks, and paste. It also declares
 * the wizard's schema and query callbacks, the custom template path, map element info, the choice
 * of report rows and two string constants.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Reports
{
  internal interface IReportHook
  {
    void Activate();

    void Deactivate();

    string GetHumanReadableTypeString(ServiceContracts.LayoutElementType type);

    ObservableCollection<ArcGIS.Desktop.Layouts.SubElement> GetSelectedSubElements(string selectedTypeString, HashSet<string> enabledTypes, HashSet<ServiceContracts.SubStyle> enabledSubStyles);

    string ContextMenuOverride(ArcGIS.Desktop.Layouts.Element element);

    bool HasElementDockPaneSelection();

    string GetNoElementSelectedText();

    bool HasReportTextChange();

    bool CanPaste { get; }

    Task Paste(ArcGIS.Desktop.Layouts.Layout layout, string srcUri, ArcGIS.Desktop.Internal.Mapping.WKSEnvelope srcExtent, int srcUnitID, CIMElement[] elements, string groupElementName);
  }

  internal interface IReportWizardUpdate
  {
    Task OnSchemaChanged();

    Task<bool> IsQueryValid();
  }

  public interface IReportsModuleInternal
  {
    string ReportCustomTemplatePath { get; }
  }

  internal struct MapElementInfo
  {
    public string ElementName;
    public bool IsInDynamicSection;
  }

  internal enum ReportRows
  {
    AllRows = 0,
    Query = 1,
    SelectionSet = 2,
  }

  internal static class StringConstants
  {
    /// <summary>
    /// This is lowercase, unlike bool.ToString(), which gives "True", so an ordinal comparison
    /// between the two fails.
    /// </summary>
    internal const string TrueLowerCase = "true";
    internal const string IsEmpty = "IsEmpty";
  }
}
