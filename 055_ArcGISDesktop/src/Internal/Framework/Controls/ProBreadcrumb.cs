/*
 * Extends a breadcrumb so callers can close the drop-down of the combo box found in its applied
 * template.
 */
using QuaneniaSoftware.Windows.Controls.Navigation;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  public class ProBreadcrumb : Breadcrumb
  {
    ComboBox _comboBox;
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      // Null when the template has no such part, which makes CloseHistory do nothing.
      _comboBox = this.GetTemplateChild("PART_EditingComboBox") as ComboBox;
    }

    public void CloseHistory()
    {
      //closes the history drop down list
      if (_comboBox != null)
        _comboBox.IsDropDownOpen = false;
    }    
  }
}
