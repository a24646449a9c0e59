using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// The symbology picker's view: a combo box over the items of its RendererColorizerPickerViewModel (the data
  /// context), whose selection the view model applies.
  /// </summary>
  public class RendererColorizerPicker : UserControl
  {
    public RendererColorizerPicker()
    {
      var combo = new ComboBox { DisplayMemberPath = nameof(RendererGalleryItem.Heading) };
      combo.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(RendererColorizerPickerViewModel.AllItems)));
      combo.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(RendererColorizerPickerViewModel.SelectedItem)) { Mode = BindingMode.TwoWay });
      Content = combo;
    }
  }
}
