namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  ///<summary>
  ///Field Value Filter Option - Set before the query builder panel is initialized 
  ///</summary>
  public enum FieldValueFilter
  {
    /// <summary>
    /// Return uniquevalues for all fields
    /// </summary>
    AllValues,
    /// <summary>
    /// Return uniquevalues for fields with domains
    /// </summary>
    DomainsAndSybtypesValuesOnly
  }
}
