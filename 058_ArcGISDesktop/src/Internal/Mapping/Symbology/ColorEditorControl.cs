using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The color editor window's editing control: once loaded it builds its editor view model from the color
  /// (through CreateColorEditorVMAction, which a window may replace) and shows it; the edited color is handed
  /// back through Color.
  /// </summary>
  public class ColorEditorControl : ContentControl
  {
    public static readonly DependencyProperty ColorProperty =
        DependencyProperty.Register(nameof(Color), typeof(CIMColor), typeof(ColorEditorControl),
          new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public CIMColor Color
    {
      get => (CIMColor)GetValue(ColorProperty);
      set => SetValue(ColorProperty, value);
    }

    public Func<CIMColor, Action, ColorEditorVM> CreateColorEditorVMAction { get; set; } = (color, action) => new ColorEditorVM(color, action);

    public ColorEditorControl()
    {
      Loaded += ColorEditorControl_Loaded;
    }

    private async void ColorEditorControl_Loaded(object sender, RoutedEventArgs e)
    {
      if (Content is ColorEditorVM)
        return;
      ColorEditorVM vm = null;
      vm = CreateColorEditorVMAction(Color, () => Color = vm.Color);
      Content = vm;
      await vm.InitializeAsync();
    }
  }
}
