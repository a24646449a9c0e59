/*
 * Multi-binding converter that fills the bound TextBlock from an elevateToolBanner, turning the
 * banner's "{0}" placeholder into a clickable link labelled with the third value. It writes into
 * the TextBlock itself and returns null, so the bound target receives no value. If any input has
 * the wrong type, nothing is changed.
 */
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
  public class bannertext2inlinesConverter : IMultiValueConverter
  {
    public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (value[0] is TextBlock targetTextBlock && value[1] is elevateToolBanner banner && value[2] is string elevateToolText)
      {
        // Only the first "{0}" becomes a link. For example, "Use {0} now" gives position 4, so the
        // runs "Use " and " now" (from index 7, past the three placeholder characters) surround
        // the hyperlink.
        int position = banner.Text.IndexOf("{0}");
        if (position < 0)
          targetTextBlock.Text = banner.Text;
        else
        {
          try
          {
            // The link passes the banner's ElevateTool to OnClick as the command parameter.
            var hyperlink = new Hyperlink(new Run(elevateToolText))
            {
              Command = banner.OnClick,
              CommandParameter = banner.ElevateTool,
              ToolTip = new ToolTip()
              {
                Content = GpResources.searchDialogOpenTool
              }
            };
            targetTextBlock.Inlines.Clear();
            targetTextBlock.Inlines.Add(new Run(banner.Text.Substring(0, position)));
            targetTextBlock.Inlines.Add(hyperlink);
            targetTextBlock.Inlines.Add(new Run(banner.Text.Substring(position + 3)));
          }
          catch
          {
            // If building the inlines throws, every placeholder is replaced by the plain link text
            // instead.
            targetTextBlock.Text = banner.Text.Replace("{0}", elevateToolText);
          }
        }
      }
      return null;
    }

    public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
