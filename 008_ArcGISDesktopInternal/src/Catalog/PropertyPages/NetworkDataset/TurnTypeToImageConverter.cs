/*
 * Chooses a turn icon for a TurnType. The bound value is made into an int and cast to TurnType.
 * Right, Left, StraightAhead or Reverse selects a key part, which
 * ImageResourceUtility.GetImageResourceKey combines with "Turn", "16" and "NetworkAnalyst" before
 * the image lookup. Any other value, or input that cannot be converted, yields
 * DependencyProperty.UnsetValue.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Globalization;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    #region TurnType Converters

    public sealed class TurnTypeToImageConverter : IValueConverter
    {
        public TurnTypeToImageConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            if (!ConverterHelper.HasValue(value))
                return DependencyProperty.UnsetValue;

            var culture = CultureInfo.CurrentCulture;

            int localValue = 0;
            if (value is int)
                localValue = (int)value;
            else
            {
                try
                {
                    // CurrentCulture governs text parsing here; member names like "Left" throw and
                    // end as UnsetValue.
                    localValue = System.Convert.ToInt32(value, culture);
                }
                catch
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            var turnType = (TurnType)localValue;

            string resKeyPart = string.Empty;

            switch (turnType)
            {
                case TurnType.Right:
                    resKeyPart = "Right";
                    break;
                case TurnType.Left:
                    resKeyPart = "Left";
                    break;
                case TurnType.StraightAhead:
                    resKeyPart = "StraightAhead";
                    break;
                case TurnType.Reverse:
                    resKeyPart = "Reverse";
                    break;
                default:
                    resKeyPart = string.Empty;
                    break;
            }

            // Only the four listed turn types reach the image lookup.
            if (string.IsNullOrEmpty(resKeyPart))
                return DependencyProperty.UnsetValue;

            // Unlike the converters that add ?? UnsetValue, this returns the lookup result
            // unchanged, even when it is null.
            return ImageResourceUtility.FindResourceImage(ImageResourceUtility.GetImageResourceKey("Turn", resKeyPart, "16", "NetworkAnalyst"));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // Only source-to-target conversion is offered; a two-way binding would throw here.
            throw new NotSupportedException();
        }
    }

    #endregion
}
