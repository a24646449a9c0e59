using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>The paste special dialog's view: the templates, the layers and whether the template's attributes override.</summary>
  internal class PasteSpecialView : UserControl
  {
    public PasteSpecialView()
    {
      var templates = new ListBox { DisplayMemberPath = "Name", MinHeight = 120, MinWidth = 250 };
      templates.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(PasteSpecialViewModel.FeatureTypes)));
      templates.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(PasteSpecialViewModel.SelectedFeatureType)) { Mode = BindingMode.TwoWay });
      var layers = new ListBox { DisplayMemberPath = "Name", MinHeight = 80 };
      layers.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(PasteSpecialViewModel.Layers)));
      layers.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(PasteSpecialViewModel.SelectedLayer)) { Mode = BindingMode.TwoWay });
      var overrideAttributes = new CheckBox { Content = "Override attributes" };
      overrideAttributes.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(PasteSpecialViewModel.OverrideAttributes)) { Mode = BindingMode.TwoWay });
      var panel = new StackPanel();
      panel.Children.Add(templates);
      panel.Children.Add(layers);
      panel.Children.Add(overrideAttributes);
      Content = panel;
    }
  }
}
