/*
 * Turns a feed status into localized tooltip text for a one-way WPF binding. Flags are tested in a
 * fixed order and the first one present picks the text, so a status carrying several flags shows
 * only the earliest.
 */
using ArcGIS.Desktop.Internal.MotionImagery.FeedManager;
using ArcGIS.Desktop.Internal.MotionImagery.LocalResources;
using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls.Converters
{
  internal sealed class FeedStatusToToolTipConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Anything that is not a FeedStatus, including null, falls through to a null tooltip.
      if (value is FeedStatus)
      {
        FeedStatus feedStatus = (FeedStatus)value;

        if (feedStatus.HasFlag(FeedStatus.Active))
        {
          return FeedManagerRes.FeedStatus_Active;
        }
        else if (feedStatus.HasFlag(FeedStatus.Inactive))
        {
          return FeedManagerRes.FeedStatus_Inactive;
        }
        else if (feedStatus.HasFlag(FeedStatus.Refreshing))
        {
          return FeedManagerRes.FeedStatus_Refreshing;
        }
        else if (feedStatus.HasFlag(FeedStatus.InvalidSource))
        {
          return FeedManagerRes.FeedStatus_InvalidSource;
        }
        else if (feedStatus.HasFlag(FeedStatus.RefreshCanceled))
        {
          return FeedManagerRes.FeedStatus_RefreshCanceled;
        }
        else if (feedStatus.HasFlag(FeedStatus.AddressAlreadyInUse))
        {
          return FeedManagerRes.FeedStatus_AddressAlreadyInUse;
        }
      }

      // Also reached when no listed flag is set.
      return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Binding from the tooltip back to a status is not supported and throws.
      throw new NotSupportedException();
    }
  }
}
