/*
 * Ribbon button, enabled only during inline text editing, that opens the hyperlink dialog when
 * clicked.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class HyperlinkButton : Button
  {
    public HyperlinkButton()
    {
    }

    protected override void OnUpdate()
    {
      base.OnUpdate();

      Enabled = LayoutsModule.IsInlineEditing;
    }

    /// <summary>
    /// Returns the centre of the view extent when it is an EnvelopeN, for example X 5 for XMin 0
    /// and XMax 10, and otherwise the centre of the layout page.
    /// </summary>
    internal static Point CalcNewElementPoint(Layouts.LayoutViewInternal layoutView)
    {
      PointN pt = new PointN();
      if (layoutView.Extent is EnvelopeN extent)
      {
        pt.X = (extent.XMin + extent.XMax) / 2;
        pt.Y = (extent.YMin + extent.YMax) / 2;
      }
      else
      {
        pt.X = layoutView.Layout.Page.Width / 2;
        pt.Y = layoutView.Layout.Page.Height / 2;
      }
      return pt;
    }

    protected override void OnClick()
    {
      HyperlinkUtil.ShowHyperlinkDialog();
    }
  }
}
