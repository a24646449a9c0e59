/*
 * Shows a sign-on button in the title bar and hides its caption text when the main window reports
 * a cramped title. It re-checks this on each window resize and once on the first active-pane
 * change. It registers a callback with the portal manager that closes the button's popup menu if
 * it is open, and opens the popup when the button's key tip is invoked.
 */
using System;
using System.Web;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Bars;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core.Portal;

namespace ArcGIS.Desktop.Core
{
  public partial class SignOnRoot : UserControl
  {
    public SignOnRoot()
    {
      InitializeComponent();

      CoreModule.Current.GetPortalManager().RegisterCallback(Callback);

      if (FrameworkWindow.Current != null)
      {
        FrameworkWindow.Current.SizeChanged += Current_SizeChanged;
      }

      Tag = "esri_core_SignOnRootCommand";
      ActivePaneChangedEvent.Subscribe(OnActiveWindowChanged, false);
    }

    private void OnActiveWindowChanged(PaneEventArgs eventArgs)
    {
      // Runs the cramped-title check once after the first pane activation, then unsubscribes so
      // later pane changes do not repeat it.
      Current_SizeChanged(null, null);
      ActivePaneChangedEvent.Unsubscribe(OnActiveWindowChanged);
    }

    void Current_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      // Any value other than true leaves the caption visible.
      if (FrameworkWindow.Current.IsTitleCramped == true)
        this.ProTitleBarSignOnCaptionTxtBlock.Visibility = Visibility.Collapsed;
      else
        this.ProTitleBarSignOnCaptionTxtBlock.Visibility = Visibility.Visible;
    }

    private void Callback()
    {
      if (this.SignOnRootBtn.PopupMenu.IsOpen)
      {
        this.SignOnRootBtn.PopupMenu.IsOpen = false;
      }
    }

    private void SignOnRootBtn_KeyTipInvoked(object sender, KeyTipInvokedEventArgs e)
    {
      if (sender is PopupButton button)
      {
        button.IsPopupOpen = true;
        e.Handled = true;
      }
    }
  }
}
