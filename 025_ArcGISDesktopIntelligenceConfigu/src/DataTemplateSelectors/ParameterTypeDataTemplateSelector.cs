/*
 * Chooses the template for each script tool parameter from its data type. Templates are assigned
 * in XAML, and the default is used for anything unmatched.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Intelligence.Configuration.Models;

namespace ArcGIS.Desktop.Intelligence.Configuration.DataTemplateSelectors
{
  /// <summary>
  /// This class is a template selector for the Parameters list. It uses the data-type to determine which template to select.
  /// </summary>
  internal sealed class ParameterTypeDataTemplateSelector : DataTemplateSelector
  {
    public DataTemplate DefaultParameterDataTemplate { get; set; }

    public DataTemplate FeatureClassParameterDataTemplate { get; set; }

    public DataTemplate FieldParameterDataTemplate { get; set; }

    public DataTemplate LinearUnitParameterDataTemplate { get; set; }

    public DataTemplate StringValueListParameterDataTemplate { get; set; }

    public DataTemplate QueryBuilderParameterDataTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      var parameter = item as ScriptToolParameter;

      // Checks run top to bottom, and the first match wins. A null item or any non-parameter
      // object falls through to the default.
      if (parameter is not null && parameter.eDataType == EnumDataType.FeatureLayer)
        return FeatureClassParameterDataTemplate;
      if (parameter is not null && parameter.eDataType == EnumDataType.Field)
        return FieldParameterDataTemplate;
      if (parameter is not null && parameter.eDataType == EnumDataType.LinearUnit)
        return LinearUnitParameterDataTemplate;
      // A string gets the value list template only when its filter is ValueList and at least one
      // filter value exists. Otherwise it uses the default template.
      if (parameter is not null && parameter.eDataType == EnumDataType.String && parameter.Filter == "ValueList" && parameter.Filters.Any())
        return StringValueListParameterDataTemplate;
      if (parameter is not null && parameter.eDataType == EnumDataType.SQLExpression)
        return QueryBuilderParameterDataTemplate;
      // Returns null if this property was never set in XAML.
      return DefaultParameterDataTemplate;
    }
  }
}
