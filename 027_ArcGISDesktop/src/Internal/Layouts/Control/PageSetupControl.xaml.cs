/*
 * A WPF user control for page setup whose view model comes from the VM dependency property, so
 * XAML bindings and styles can set it.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Layouts.Control
{
  /// <summary>
  /// Interaction logic for PageSetupControl.xaml
  /// </summary>
  internal partial class PageSetupControl : UserControl
  {
    public PageSetupControl()
    {
      InitializeComponent();
    }

    #region Properties

    public PageSetupControlVM VM
    {
      get { return (PageSetupControlVM)GetValue(VMProperty); }
      set { SetValue(VMProperty, value); }
    }

    /// <summary>
    /// Registered without metadata, so VM defaults to null and no callback runs when it changes.
    /// </summary>
    public static readonly DependencyProperty VMProperty =
        DependencyProperty.Register("VM", typeof(PageSetupControlVM), typeof(PageSetupControl));

    #endregion Properties
  }
}
