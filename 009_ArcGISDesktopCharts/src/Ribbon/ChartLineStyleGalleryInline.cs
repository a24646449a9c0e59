/*
 * Fills a ribbon gallery with six chart line dash styles, each paired with a localized label and
 * an icon rendered for that style. The gallery is enabled only while line-style formatting is
 * allowed and a chart is active. LoadItemsAsync builds the items in a fixed order, Solid, Dot,
 * Dash, DashDot, LongDash, LongDashDot, and awaits each icon before adding its item.
 */
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Charts.Ribbon
{
  class ChartLineStyleGalleryInline : ChartFormatGalleryViewModel<ChartFormatGalleryItem<ChartLineDashStyle>, ChartLineDashStyle>
  {
    internal ChartLineStyleGalleryInline() : base(FormatStyleType.enumStyleType_LineStyle, true, false)
    {
    }

    /// <summary>
    /// Both checks run on every call, so the gallery turns off as soon as no chart is active, even
    /// if the style type is still allowed.
    /// </summary>
    public override bool IsEnabled()
    {
      return ChartUtils.IsFormatStyleEnabled(FormatStyleType.enumStyleType_LineStyle) &&
             ChartUtils.GetActiveChart() != null;
    }

    /// <summary>
    /// Each icon is awaited before its Add, so if rendering one style throws, loading stops there
    /// and only the styles added before it stay in the gallery.
    /// </summary>
    protected override async Task LoadItemsAsync()
    {
      string lineStyleSolid = LocalResources.Local.LineStyleSolid;
      BitmapSource image = await GetImageFromTypeAsync(ChartLineDashStyle.Solid);
      Add(new ChartFormatGalleryItem<ChartLineDashStyle>(lineStyleSolid, ChartLineDashStyle.Solid,
        null, image, "Line Style"));

      string lineStyleDot = LocalResources.Local.LineStyleDot;
      image = await GetImageFromTypeAsync(ChartLineDashStyle.Dot);
      Add(new ChartFormatGalleryItem<ChartLineDashStyle>(lineStyleDot, ChartLineDashStyle.Dot, null,
        image, "Line Style"));

      string lineStyleDash = LocalResources.Local.LineStyleDash;
      image = await GetImageFromTypeAsync(ChartLineDashStyle.Dash);
      Add(new ChartFormatGalleryItem<ChartLineDashStyle>(lineStyleDash, ChartLineDashStyle.Dash,
        null, image, "Line Style"));

      string lineStyleDashDot = LocalResources.Local.LineStyleDashDot;
      image = await GetImageFromTypeAsync(ChartLineDashStyle.DashDot);
      Add(new ChartFormatGalleryItem<ChartLineDashStyle>(lineStyleDashDot,
        ChartLineDashStyle.DashDot, null, image, "Line Style"));

      string lineStyleLongDash = LocalResources.Local.LineStyleLongDash;
      image = await GetImageFromTypeAsync(ChartLineDashStyle.LongDash);
      Add(new ChartFormatGalleryItem<ChartLineDashStyle>(lineStyleLongDash,
        ChartLineDashStyle.LongDash, null, image, "Line Style"));

      string lineStyleLongDashDot = LocalResources.Local.LineStyleLongDashDot;
      image = await GetImageFromTypeAsync(ChartLineDashStyle.LongDashDot);
      Add(new ChartFormatGalleryItem<ChartLineDashStyle>(lineStyleLongDashDot,
        ChartLineDashStyle.LongDashDot, null, image, "Line Style"));
    }

    /// <summary>
    /// Gets an image from the specified type.
    /// </summary>
    /// <param name="dashStyle">The type.</param>
    /// <returns>A BitmapSource.</returns>
    protected override Task<BitmapSource> GetImageFromTypeAsync(ChartLineDashStyle dashStyle)
    {
      // LoadItemsAsync calls this once per dash style. The task is returned without awaiting, so
      // its result and any error surface at the caller's await.
      return ChartUtils.CreateLineStyleIcon(dashStyle);
    }
  }
}
