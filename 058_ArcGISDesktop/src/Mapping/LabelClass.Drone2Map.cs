using System;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public partial class LabelClass
  {
    /// <summary>The SQL where clause that picks the features the class labels, as the layer's definition holds it now.</summary>
    public string WhereClause => Find(_layer.GetDefinition())?.WhereClause;

    public void SetExpression(string expression) => Update(labelClass => labelClass.Expression = expression);

    public void SetUseCodedValue(bool useCodedValue) => Update(labelClass => labelClass.UseCodedValue = useCodedValue);

    public void SetLabelVisibility(bool visibility) => Update(labelClass => labelClass.Visibility = visibility);

    public void SetWhereClause(string whereClause) => Update(labelClass => labelClass.WhereClause = whereClause);

    /// <summary>Changes the class in the layer's definition and writes the definition back (as SetTextSymbol does).</summary>
    private void Update(Action<CIMLabelClass> change)
    {
      var definition = _layer.GetDefinition();
      var labelClass = Find(definition);
      if (labelClass == null)
        return;
      change(labelClass);
      _layer.SetDefinition(definition);
    }
  }
}
