/*
 * Exposes the WPF context menu attached to this button.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Wizard
{
  internal interface IBurgerButton
  {
    ContextMenu ContextMenu { get; }
  }
}
