/*
 * Picks the WPF data template for a task parameter row by comparing the parameter's TemplateType
 * text against fixed keys, returning one of six settable template properties. Items that are not
 * TaskParameter objects get no template.
 */
using System.Windows;

namespace ArcGIS.Desktop.Sharing
{
  public class ParameterTemplateSelector : System.Windows.Controls.DataTemplateSelector
  {
    #region Properties
    public DataTemplate ConstantTemplate { get; set; }
    public DataTemplate OutputTemplate { get; set; }
    public DataTemplate StringTemplate { get; set; }
    public DataTemplate FeatureSetTemplate { get; set; }
    public DataTemplate ValueTableTemplate { get; set; }
    public DataTemplate CompositeTemplate { get; set; }
    #endregion

    #region Methods
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      var pVm = item as TaskParameter;
      if (pVm ==  null)
        return null;
      // Keys are matched by exact, case-sensitive comparison. stringVM and stringlikeVM share
      // StringTemplate. Any other key, or a template property left unset, yields null.
      if (pVm.TemplateType == "outputVM")
        return OutputTemplate;
      if (pVm.TemplateType == "stringVM")
        return StringTemplate;
      if (pVm.TemplateType == "constantVM")
        return ConstantTemplate;
      if (pVm.TemplateType == "recordsetVM")
        return FeatureSetTemplate;
      if (pVm.TemplateType == "stringlikeVM")
        return StringTemplate;
      if (pVm.TemplateType == "valuetableVM")
        return ValueTableTemplate;
      if (pVm.TemplateType == "compositeVM")
        return CompositeTemplate;

      return null;
    }
    #endregion
  }
}
