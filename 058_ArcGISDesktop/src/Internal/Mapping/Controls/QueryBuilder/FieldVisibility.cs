namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  ///<summary>
  ///Field Visibility Option - Set before the query builder panel is initialized 
  ///</summary>
  public enum FieldVisibility
  {
    /// <summary>
    /// All fields are available with this option
    /// </summary>
    AllFields,
    /// <summary>
    /// Only fields that are visible in the layer are available
    /// </summary>
    VisibleFields
  }
}
