using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Catalog.Wizards;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.FeatureClass
{
  /// <summary>
  /// A simple structure for encapsulating the editor tracking status of a feature class
  /// </summary>
  internal struct EditorTrackingInfo
  {
    /// <summary>
    /// Plain struct, so a default instance has tracking off, UTC off and all four field names null;
    /// treat null names as "no field chosen".
    /// </summary>
    internal bool EditorTrackingEnabled;
    /// <summary>
    /// When false, the created and edited dates are stored in the database's local time rather than
    /// UTC.
    /// </summary>
    internal bool RecordDatesInUtc;
    /// <summary>
    /// The creator and editor fields hold user names; the created and edited fields hold
    /// timestamps, matching the order of the EnableEditorTracking parameters.
    /// </summary>
    internal string CreatorFieldName;
    internal string CreatedFieldName;
    internal string EditorFieldName;
    internal string EditedFieldName;
  }

  /// <summary>
  /// Encapsulates the Editor Tracking related calls that are used by InfoPropertyPageViewModelHelper (tests pass in mock dependencies)
  /// </summary>
  internal interface IEditorTrackingDependencyContainer
  {
    /// <summary>
    /// Uses the INativeCatalogItemUtilities interface to retrieve a set of properties from a given ItemInfoValue
    /// </summary>
    /// <param name="iiv"></param>
    /// <returns></returns>
    Task<INativePropertySet> GetEditorTrackingProperties(ItemInfoValue iiv);

    /// <summary>
    /// Disables editor tracking on the feature class
    /// </summary>
    /// <param name="dbi"></param>
    /// <returns></returns>
    Task<IGPResult> DisableEditorTracking(IDatabaseItem dbi);

    /// <summary>
    /// Enables editor tracking on a feature class
    /// </summary>
    /// <param name="dbi"></param>
    /// <param name="creatorField"></param>
    /// <param name="createdDateField"></param>
    /// <param name="editorField"></param>
    /// <param name="editedDateField"></param>
    /// <param name="recordDatesInUtc"></param>
    /// <returns></returns>
    Task<IGPResult> EnableEditorTracking(IDatabaseItem dbi, string creatorField, string createdDateField, string editorField, string editedDateField, bool recordDatesInUtc);

    /// <summary>
    /// Displays the result of an IGPResult
    /// </summary>
    /// <param name="messages">The list of IGPMessages returned by a geoprocessing tool.</param>
    /// <param name="title">The title to show in the Error window</param>
    void ShowGPError(IEnumerable<IGPMessage> messages, string title);
  }
}
