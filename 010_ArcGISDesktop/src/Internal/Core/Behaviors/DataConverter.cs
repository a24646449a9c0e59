/*
 * Gives subclasses a typed WPF value converter: each interface call casts the value to S or T and
 * passes on only it and the parameter, dropping the target type and culture.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Core.Behaviors
{
	abstract class DataConverter<S, T> : IValueConverter
	{
		#region IValueConverter Members
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Convert((S)value, parameter);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return ConvertBack((T)value, parameter);
		}
		#endregion

		/// <summary>
		/// A direction that is not overridden returns default, so a subclass overrides only the
		/// directions it uses.
		/// </summary>
		public virtual T Convert(S value, object parameter) { return default; }

		public virtual S ConvertBack(T value, object parameter) { return default; }
	}
}
