/*
 * Declares the callbacks that layout code calls on report-specific logic: captions for element
 * types and formats, selected sub-elements filtered by enabled types and sub-styles, context-menu
 * and selection overrides, placeholder text, and pasting elements into a layout.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Core.CIM;
using ServiceContracts;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.Layouts
{
  internal interface IReportHook
  {
    string GetHumanReadableTypeString(LayoutElementType type);

    string GetFormatCaption(string selectedTypeString);

    ObservableCollection<SubElement> GetSelectedSubElements(string selectedTypeString, HashSet<string> enabledTypes, HashSet<SubStyle> enabledSubStyles);

    string ContextMenuOverride(Element element);

    bool HasElementDockPaneSelection();

    string GetNoElementSelectedText();
    /// <summary>
    /// Pastes the given CIM elements into the layout, with the source layout URI and a group
    /// element name passed alongside them.
    /// </summary>
    System.Threading.Tasks.Task Paste(Layout layout, string srcLayoutURI, CIMElement[] elements, string groupElementName);

    void ActivateSelectedElementTab();
  }
}
