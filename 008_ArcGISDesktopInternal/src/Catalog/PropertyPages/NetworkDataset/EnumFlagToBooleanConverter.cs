/*
 * Converts an enum value into a boolean telling whether the flag given as the binding's converter
 * parameter is set in it; binding back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public sealed class EnumFlagToBooleanConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value)) return System.Windows.DependencyProperty.UnsetValue;
			if (!ConverterHelper.HasValue(parameter)) return System.Windows.DependencyProperty.UnsetValue;
			Type valueType = value?.GetType();
			if (valueType == null) return System.Windows.DependencyProperty.UnsetValue;
			// The parameter is cast to the value's own enum type, so a plain integer works:
			// parameter 4 against a value of 6 gives true. A parameter of 0 gives true for any
			// value.
			Enum converterParameter = (Enum)Enum.ToObject(valueType, parameter ?? 0);
			return ((Enum)value).HasFlag(converterParameter);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}
}
