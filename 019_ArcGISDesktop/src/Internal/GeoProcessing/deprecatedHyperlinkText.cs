/*
 * Performs the same placeholder-to-link conversion for deprecation banners, but the text and link
 * label come from the third and fourth bound values. The link invokes the banner's
 * OnDeprecatedClick with no parameter or tooltip. The TextBlock is changed in place and null is
 * returned.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
  public class deprecatedHyperlinkText : IMultiValueConverter
  {
    public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (value[0] is TextBlock targetTextBlock && value[1] is elevateToolBanner banner && value[2] is string bannertext && value[3] is string deprecateHyperlinkText)
      {
        int position = bannertext.IndexOf("{0}");
        if (position < 0)
          targetTextBlock.Text = bannertext;
        else
        {
          try
          {
            Hyperlink hyperlink = new Hyperlink(new Run(deprecateHyperlinkText));

            // Text before the first "{0}" and after its three characters stays as plain runs, and
            // any later placeholders remain literal in the trailing run.
            hyperlink.Command = banner.OnDeprecatedClick;
            targetTextBlock.Inlines.Clear();
            targetTextBlock.Inlines.Add(new Run(bannertext.Substring(0, position)));
            targetTextBlock.Inlines.Add(hyperlink);
            targetTextBlock.Inlines.Add(new Run(bannertext.Substring(position + 3)));
          }
          catch
          {
            // On failure, all placeholders become the plain link label.
            targetTextBlock.Text = bannertext.Replace("{0}", deprecateHyperlinkText);
          }
        }
      }
      return null;
    }

    public Object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
