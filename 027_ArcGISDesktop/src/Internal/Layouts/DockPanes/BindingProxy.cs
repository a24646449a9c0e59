using System.Windows;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  /// <summary>
  /// Proxy class to help access binding source from inside a datagrid.
  /// Add this resource to the DataGrid:
  ///   <DataGrid.Resources>
  ///    <local:BindingProxy x:Key="proxy" Data="{Binding  }"/>
  ///   </DataGrid.Resources>
  /// </summary>
  /// <remarks>https://www.wpftutorial.net/DataGridTemplateColumns.html</remarks>
  public class BindingProxy : Freezable
  {
    #region Overrides of Freezable

    /// <summary>
    /// Freezable needs this factory to make clones.
    /// </summary>
    protected override Freezable CreateInstanceCore()
    {
      return new BindingProxy();
    }

    #endregion

    /// <summary>
    /// Holds the outer DataContext. A Freezable resource inherits it even though the DataGrid rows
    /// do not.
    /// </summary>
    public object Data
    {
      get { return (object)GetValue(DataProperty); }
      set { SetValue(DataProperty, value); }
    }

    // Using a DependencyProperty as the backing store for Data.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty DataProperty =
        DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new PropertyMetadata(null));
  }
}
