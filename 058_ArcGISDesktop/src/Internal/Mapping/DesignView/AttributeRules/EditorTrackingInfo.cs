/*
 * Holds the editor, creator, edit date and create date tracking field names and whether edit
 * tracking is enabled.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  internal struct EditorTrackingInfo
  {
    public string EditorFieldName;
    public string CreatorFieldName;
    public string EditDateFieldName;
    public string CreateDateFieldName;
    public bool IsEditTrackingEnabled;
  }
}
