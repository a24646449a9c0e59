/*
 * Gallery item content wrapper that places its key tip at the lower left and adds the bound
 * command's shortcut to its tooltip as the screen tip opens. When its key tip is accessed, it
 * clicks and invokes the enclosing GalleryItem.
 */
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Wrappers;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// Interaction logic for GalleryItemWrapper.xaml
  /// </summary>
  /// <description>Workaround bug where keytip text ignored for gallery items.</description>
  internal partial class GalleryItemWrapper : IKeyTipTarget
  {
    public GalleryItemWrapper()
    {
      InitializeComponent();

      KeyTipService.SetCustomKeyTipPlacementCallback(this, CustomKeyTipPlacementCallback);

      ScreenTipService.AddScreenTipOpeningHandler(this, (s, e) =>
      {
        CommandWrapper wrapper = this.DataContext as CommandWrapper;
        if (wrapper == null)
          return;
        FrameworkWindow.Current.UpdateTooltipWithShortcut(wrapper, this);
      });
    }

    private static Point CustomKeyTipPlacementCallback(Size keyTipSize, UIElement ownerElement, Point defaultLocation)
    {
      Point ptTmp = defaultLocation;
      ptTmp.X = 2;
      // Aligns the key tip's bottom edge with the owner's bottom edge, rounded to whole units. For
      // example, a 40 high owner and a 16 high tip give Y = 24, with X fixed at 2.
      ptTmp.Y = System.Math.Round(ownerElement.RenderSize.Height - keyTipSize.Height);
      return ptTmp;
    }

    public bool NotifyKeyTipAccessed(string keyTipAccessText)
    {
      GalleryItem gi = UIHelper.FindAncestor<GalleryItem>(this);
      if (gi != null)
      {
        // Raises Click on the GalleryItem and then invokes it through a button automation peer.
        // Returns false when this element has no GalleryItem ancestor.
        RoutedEventArgs args = new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent);
        gi.RaiseEvent(args);
        System.Windows.Automation.Peers.ButtonAutomationPeer buttonAutomationPeer = new System.Windows.Automation.Peers.ButtonAutomationPeer(gi);
        System.Windows.Automation.Provider.IInvokeProvider invokeProvider = buttonAutomationPeer.GetPattern(System.Windows.Automation.Peers.PatternInterface.Invoke) as System.Windows.Automation.Provider.IInvokeProvider;
        invokeProvider.Invoke();
        return true;
      }
      return false;
    }

  }
}
