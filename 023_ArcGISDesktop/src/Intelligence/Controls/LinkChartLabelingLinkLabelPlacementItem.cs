/*
 * Pairs a link chart link label placement value with the display text of a combo box item, and
 * exposes the value read-only.
 */
using ArcGIS.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Controls;

internal class LinkChartLabelingLinkLabelPlacementItem : ComboBoxItem
{
  internal ArcGIS.Core.CIM.LinkChartLinkLabelPlacement Value { get; }

  internal LinkChartLabelingLinkLabelPlacementItem(ArcGIS.Core.CIM.LinkChartLinkLabelPlacement labelPlacement, string text) : base(text)
  {
    Value = labelPlacement;
  }
}
