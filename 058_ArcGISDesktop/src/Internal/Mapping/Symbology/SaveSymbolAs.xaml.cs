using System.Windows;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The save symbol window: shows SaveSymbolAsViewModel for the style item and closes once the item is saved.
  /// The window it is opened from (if any) is its owner unless the caller sets another.
  /// </summary>
  public partial class SaveSymbolAs
  {
    private readonly SaveSymbolAsViewModel _vm;

    public SaveSymbolAs(StyleItemInternal item, Window parent)
    {
      InitializeComponent();
      Owner = parent;
      DataContext = _vm = new SaveSymbolAsViewModel(item);
    }

    private async void OnSave(object sender, RoutedEventArgs e)
    {
      await _vm.SaveAsync();
      if (_vm.DialogResult == true)
        DialogResult = true;
    }
  }
}
