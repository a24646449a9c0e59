using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  /// <summary>
  /// A resource that carries a data context (Data) to bindings and validation rules outside the
  /// visual tree; a Freezable, so it inherits the data context where it is declared.
  /// </summary>
  internal class BindingProxy : Freezable
  {
    protected override Freezable CreateInstanceCore() => new BindingProxy();

    public object Data
    {
      get { return GetValue(DataProperty); }
      set { SetValue(DataProperty, value); }
    }

    public static readonly DependencyProperty DataProperty =
      DependencyProperty.Register(nameof(Data), typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));
  }
}
