/*
 * Code-behind for the certificate dialog window that passes its native window handle to the
 * PKIAuthenticationDlgViewModel bound as DataContext, so the view model can parent the certificate
 * viewer on this window.
 */
using System;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
  internal partial class PKIAuthenticationDlgView : MetroWindow
  {
    public PKIAuthenticationDlgView()
    {
      InitializeComponent();

      // Both events are handled because either the window or the view model may become available
      // last; each attempt quietly skips until both exist.
      Loaded += View_Loaded;
      DataContextChanged += View_DataContextChanged;
    }

    private void View_Loaded(object sender, RoutedEventArgs e)
    {
      GiveWindowHandleToViewModel();
    }

    private void View_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      GiveWindowHandleToViewModel();
    }

    private void GiveWindowHandleToViewModel()
    {
      var vm = DataContext as PKIAuthenticationDlgViewModel;
      if (vm == null)
        return;

      var windowHandle = GetWindowHandle();
      if (windowHandle == IntPtr.Zero)
        return;

      vm.OnWindowHandleAvailable(windowHandle);
    }

    private IntPtr GetWindowHandle()
    {
      var window = Window.GetWindow(this);
      if (window == null)
        return IntPtr.Zero;

      return new System.Windows.Interop.WindowInteropHelper(window).Handle;
    }

    private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
    {
      Activate();
    }
  }
}
