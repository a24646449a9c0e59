namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  // Written for this repo from its callers (the charts' expression builders, which the first commit names it from).
  public static partial class SymbolizerUtils
  {
    /// <summary>The Arcade expression that reads a field of the feature, the form the charts write for a field ("$feature." and its name).</summary>
    public static string MakeArcadeExpressionFromFieldName(string fieldName) => "$feature." + fieldName;
  }
}
