namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A scene layer that draws a building (a building scene service or scene layer package); its sublayers are
  /// the building's disciplines.</summary>
  public sealed partial class BuildingSceneLayer : CompositeLayer
  {
    internal BuildingSceneLayer() { }

    /// <summary>Appends "field = value" to a filter expression, joined to what it holds with OR (a string value quoted).</summary>
    internal static void AppendExpr(string fieldName, string value, bool isNumeric, System.Text.StringBuilder sb)
    {
      if (sb.Length != 0)
        sb.Append(" OR ");
      sb.Append(fieldName).Append(" = ").Append(SqlValue(value, isNumeric));
    }

    /// <summary>Appends "field &lt;&gt; value" (not in that demolished phase) to a filter expression, joined to what it holds with AND.</summary>
    internal static void AppendDemolishedPhaseExpr(string fieldName, string value, bool isNumeric, System.Text.StringBuilder sb)
    {
      if (sb.Length != 0)
        sb.Append(" AND ");
      sb.Append(fieldName).Append(" <> ").Append(SqlValue(value, isNumeric));
    }

    private static string SqlValue(string value, bool isNumeric) => isNumeric ? value : "'" + value?.Replace("'", "''") + "'";
  }

  /// <summary>A discipline of a building scene layer (architectural, structural...); its sublayers are its categories.</summary>
  public sealed class BuildingDisciplineSceneLayer : CompositeLayer
  {
    internal BuildingDisciplineSceneLayer() { }
  }
}
