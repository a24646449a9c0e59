using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using System;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
	/// <summary>
	/// Binds true only when the source string names a feature class, compared against the localized
	/// resource text rather than a fixed literal.
	/// </summary>
	internal class IsFeatureClassPropertyConverter : IValueConverter
	{
		#region IValueConverter Members

		/// <summary>
		/// Converts source values to a value for the binding target. The data returned binds to Include Feature Class Definition
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Both sides are normalized so composed and decomposed forms of the same localized
			// text compare equal; non-string input, including null, yields false.
			if (value is string)
				return string.Equals((value as string).Normalize(), DataSourceViewRes.FeatureClass.Normalize(), StringComparison.CurrentCultureIgnoreCase);
			return false;
		}

		/// <summary>
		/// One-way use only: the target value is passed back unchanged.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return value;
		}

		#endregion IValueConverter Members
	}

	/// <summary>
	/// Same rule as the feature class converter, matching against the localized query text instead.
	/// </summary>
	internal class IsQueryClassPropertyConverter : IValueConverter
	{
		#region IValueConverter Members

		/// <summary>
		/// Converts source values to a value for the binding target.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is string)
				return string.Equals((value as string).Normalize(), DataSourceViewRes.Query.Normalize(), StringComparison.CurrentCultureIgnoreCase);
			return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return value;
		}

		#endregion IValueConverter Members
	}
}
