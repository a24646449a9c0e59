/*
 * A popup button whose command, assigned in Initialize, flips the supplied popup's IsOpen flag on
 * each click; its OnPopupOpening override always returns false.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
  public sealed class ValidationResultItemsPopButton : PopupButton
  {
    internal void Initialize(Popup ourPopup)
    {
      // Assign UI control command
      Command = new RelayCommand(() => { ourPopup.IsOpen = !ourPopup.IsOpen; }, () => true);
    }
    
    protected override bool OnPopupOpening()
    {
      bool retVal = false;
      return retVal;
    }
  }
}
