/*
 * Declares the catalog's design-view facade. Its methods open field, domain, subtype, version,
 * attribute-rule and contingent-value panes for an item, read annotation and dimension source
 * properties, and create, change, delete or list visual review rules. It also declares a small
 * contract for objects that finish setting up asynchronously. Items are passed as object, so the
 * compiler does not limit what type a caller hands in.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Catalog
{
  public partial interface IDesignViewItem
  {
    Task<Pane> OpenDomainsViewFromItemAsync(object sourceItem);
    /// <summary>
    /// Only sourceItem is required. The other parameters default to false, null and false.
    /// </summary>
    Task<Pane> OpenFieldsViewFromItemAsync(object sourceItem, bool disableSubtypesAndDomains = false, string[] seletedFields = null, bool openedFromCatalogPane = false);
    Task<Pane> OpenFieldsViewFromItemForAddAsync(object sourceItem);
    Task<Pane> OpenSubtypesViewFromItemAsync(object sourceItem);
    Task<Pane> OpenVersionsViewFromItemAsync(object sourceItem);
    Task<Pane> OpenAttributeRulesViewFromItemAsync(object sourceItem);
    Task<Pane> OpenContingentValuesViewFromItemAsync(object sourceItem);
    Task OpenFieldGroupsDialogFromItemAsync(object sourceItem);
    /// <summary>
    /// Returns the three coordinate picker providers together as one Tuple, read as Item1 to Item3.
    /// </summary>
    Tuple<ICoordinateSystemsProvider, ICustomProjectionProvider, ICoordinateSystemFilterProvider> GetCoordinatePickerLayerProperties();

    ObservableCollection<PropertyPages.NameValuePairViewModel> GetAnnotationSourceProperties(string dataConnection);
    ObservableCollection<PropertyPages.NameValuePairViewModel> GetDimensionSourceProperties(string dataConnection);

    Task<bool> HasDataReviewerVisualReviewRuleAsync(string dataConnection);
    /// <summary>
    /// The two overloads differ in input. One takes explicit (int, string) descriptions with a flag
    /// for custom ones; the other takes a catalog path instead.
    /// </summary>
    Task<bool> CreateVisualReviewRulesAsync(ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfo, string key, (int, string)[] descriptions, bool isCustomDescriptions, ArcGIS.Core.CIM.CIMDataConnection dataConnection);
    Task<bool> CreateVisualReviewRulesAsync(ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfo, string key, ArcGIS.Core.CIM.CIMDataConnection dataConnection, string catalogPath);
    Task<bool> DeleteVisualReviewRulesAsync(ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfo, string key, ArcGIS.Core.CIM.CIMDataConnection dataConnection);
    Task<bool> ModifyVisualReviewRulesAsync(ESRI.ArcGIS.ItemIndex.ItemInfoValue itemInfo, string key, (int, string)[] descriptions, bool isCustomDescriptions, ArcGIS.Core.CIM.CIMDataConnection dataConnection);
    Task<(int, string)[]> GetVisualReviewRuleDescriptionsAsync(string dataConnection);
    /// <summary>
    /// Adding a rule category widens each returned tuple with a bool between the int and the
    /// string.
    /// </summary>
    Task<(int, bool, string)[]> GetVisualReviewRuleDescriptionsAsync(string dataConnection, int vrRuleCategory);
    Task<bool> IsValidGeometryTypeForEnablingVisualReviewAsync(object sourceItem);
  }

  public interface IAsyncInitialization
  {
    /// <summary>
    /// Callers can await this task to wait until the object's set-up has finished.
    /// </summary>
    Task Initialization { get; }
  }
}
