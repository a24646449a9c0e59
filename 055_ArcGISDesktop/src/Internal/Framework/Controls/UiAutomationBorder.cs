/*
 * Border whose automation peer reports it as a control element, so UI Automation includes it in
 * the control view instead of treating it as layout only.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  internal class UiAutomationBorder : Border
  {
    protected override AutomationPeer OnCreateAutomationPeer()
    {
      return new BorderAutomationPeer(this);
    }

    private class BorderAutomationPeer : FrameworkElementAutomationPeer
    {
      public BorderAutomationPeer(Border border)
        : base(border)
      {
      }

      protected override bool IsControlElementCore()
      {
        return true;
      }
    }
  }
}
