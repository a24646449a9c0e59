namespace ArcGIS.Desktop.Mapping
{
  public partial class FieldDescription
  {
    /// <summary>A description of no field (the space time cube's "None" entry gives it only an alias).</summary>
    public FieldDescription() : this((ArcGIS.Core.CIM.CIMFieldDescription)null, default(ArcGIS.Core.Data.FieldType)) { }
  }
}
