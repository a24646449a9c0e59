/*
 * Supplies the code-behind constructor for the BindVariableResources partial class. It also
 * supplies a template selector that picks the editing template for a value editor view model:
 * single-value editors by their DataType, multi-value editors by their type.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder.SqlEditor
{
  internal partial class BindVariableResources
  {
    public BindVariableResources()
    {
      InitializeComponent();
    }
  }

  internal class VariableEditorTemplateSelector : DataTemplateSelector
  {
    public DataTemplate SingleValueStringEditTemplate { get; set; }
    public DataTemplate SingleValueIntegerValueEditTemplate { get; set; }
    public DataTemplate SingleValueDoubleValueEditTemplate { get; set; }
    public DataTemplate SingleValueDateValueEditTemplate { get; set; }
    public DataTemplate MultiValueEditTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      var svov = item as SingleValueEditorViewModel;
      if (svov != null)
      {
        // Any type other than Int, Double or Date, Text included, gets the string template. An
        // editor built in expression mode reports Text, so it lands here.
        switch (svov.DataType)
        {
          case BindVariableType.Int:
            return SingleValueIntegerValueEditTemplate;
          case BindVariableType.Double:
            return SingleValueDoubleValueEditTemplate;
          case BindVariableType.Date:
            return SingleValueDateValueEditTemplate;
          default:
            return SingleValueStringEditTemplate;
        }
      }

      // Items that are neither editor kind fall back to the base selector.
      if (item is MultiValueEditorViewModel)
        return MultiValueEditTemplate;
      else
        return base.SelectTemplate(item, container);
    }
  }
}
