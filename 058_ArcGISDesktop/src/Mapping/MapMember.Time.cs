using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class MapMember
  {
    /// <summary>The time fields of the member's table (a feature layer's feature table or a standalone table), or null.</summary>
    private CIMTimeTableDefinition GetTimeTableDefinition() => this switch
    {
      Layer layer => (layer.GetDefinition() as CIMBasicFeatureLayer)?.FeatureTable?.TimeFields,
      StandaloneTable table => table.GetDefinition()?.TimeFields,
      _ => null
    };

    /// <summary>Whether the member's time settings can be read: its table's definition names time fields. Call on the worker thread.</summary>
    public bool CanGetTime() => GetTimeTableDefinition() != null;

    /// <summary>The member's time settings (its start and end time fields), or null when it has none. Call on the worker thread.</summary>
    public TimeParameters GetTime()
    {
      var timeFields = GetTimeTableDefinition();
      return timeFields == null ? null : new TimeParameters { StartTimeFieldName = timeFields.StartTimeField, EndTimeFieldName = timeFields.EndTimeField };
    }
  }
}
