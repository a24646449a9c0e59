/*
 * Converts a market-area value to a bool check state and back. Convert returns true only when the
 * value matches DefaultMarketArea. ConvertBack returns DefaultMarketArea when checked and
 * otherwise hands back the binding's converter parameter unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Models;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Views.Converters
{
    class MarketAreaToBoolConverter : IValueConverter
    {
        public MarketAreaEnum DefaultMarketArea { get; set; }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            MarketAreaEnum result;
            // Matching goes through the value's text form, and && short-circuits, so a failed
            // parse yields false without comparing.
            return (EnumTools.TryParseValue(value.ToString(), out result) && result == DefaultMarketArea);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((bool)value)
                return DefaultMarketArea;
            return parameter;
        }
    }
}
