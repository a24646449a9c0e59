using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// The font family and font style lists of a text symbol's font: it shows the FontVM
  /// (<see cref="FontViewModel"/>) of its data context, and a family or style that the user picks
  /// goes to the model's UpdateCommand. A selection that only follows the model applies nothing.
  /// </summary>
  public class FontStyleControl : UserControl
  {
    private readonly ComboBox _families = new ComboBox { DisplayMemberPath = "Text", IsTextSearchEnabled = true, MinWidth = 150 };
    private readonly ComboBox _styles = new ComboBox { DisplayMemberPath = "Text", SelectedValuePath = "Text", MinWidth = 100, Margin = new Thickness(5, 0, 0, 0) };

    public FontStyleControl()
    {
      _families.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("FontVM.FontListCompositeCollection"));
      _families.SetBinding(Selector.SelectedItemProperty, new Binding("FontVM.SelectedFont") { Mode = BindingMode.OneWay });
      _styles.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("FontVM.SelectedFont.Children"));
      _styles.SetBinding(Selector.SelectedValueProperty, new Binding("FontVM.FontStyle") { Mode = BindingMode.OneWay });
      _families.SelectionChanged += (sender, e) => Apply(_families.SelectedItem);
      _styles.SelectionChanged += (sender, e) => Apply(_styles.SelectedItem);

      var panel = new DockPanel();
      DockPanel.SetDock(_styles, Dock.Right);
      panel.Children.Add(_styles);
      panel.Children.Add(_families);
      Content = panel;
    }

    /// <summary>The data context's FontVM (the glyph picker's and the text backstage's models both have one).</summary>
    private FontViewModel FontVM => DataContext?.GetType().GetProperty("FontVM")?.GetValue(DataContext) as FontViewModel;

    /// <summary>Hands a picked family or style to the model, unless it is what the model holds already.</summary>
    private void Apply(object item)
    {
      var fontVM = FontVM;
      if (fontVM == null || item == null)
        return;
      if (item is FontFamilyViewModel family && family.Equals(fontVM.SelectedFont))
        return;
      if (item is FontStyleViewModel style && style.Text == fontVM.FontStyle)
        return;
      if (fontVM.UpdateCommand.CanExecute(item))
        fontVM.UpdateCommand.Execute(item);
    }
  }
}
