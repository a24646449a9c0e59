/*
 * Maps a QueryableItemDataType to its localized name for WPF bindings through a static Convert
 * that other code can also call directly with the enum. The binding path first turns the value
 * into an int, and binding back is not supported.
 */
using System;
using System.Globalization;

using System.Windows;
using System.Windows.Data;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Besides the declared enum source type, Convert accepts an int or anything
	/// System.Convert.ToInt32 can convert.
	/// </summary>
	[ValueConversion(typeof(QueryableItemDataType), typeof(string))]
	public sealed class QueryableItemDataTypeToLocalizedNameConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			// Values rejected by ConverterHelper.HasValue leave the target unset.
			if (!ConverterHelper.HasValue(value))
				return System.Windows.DependencyProperty.UnsetValue;

			CultureInfo currentCulture = CultureInfo.CurrentCulture;

			int intValue = 0;
			if (value is int)
				intValue = (int)value;

			else
			{
				try
				{
					// Conversion uses the current thread culture, not the cultureInfo argument,
					// and any exception it throws leaves the target unset.
					intValue = System.Convert.ToInt32(value, currentCulture);
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			// The cast does not reject undefined integers; they reach the default case below.
			return Convert((QueryableItemDataType)intValue);
		}

		public static string Convert(QueryableItemDataType enumValue)
		{
			string localizedName;
			// Each of the seven listed members, from All through Other, has its own resource
			// string. Anything else gives string.Empty rather than UnsetValue.
			switch (enumValue)
			{
				case QueryableItemDataType.All:
					localizedName = TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_QueryableItemDataType_All;
					break;

				case QueryableItemDataType.Numeric:
					localizedName = TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_QueryableItemDataType_Numeric;
					break;

				case QueryableItemDataType.Boolean:
					localizedName = TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_QueryableItemDataType_Boolean;
					break;

				case QueryableItemDataType.Text:
					localizedName = TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_QueryableItemDataType_Text;
					break;

				case QueryableItemDataType.Date:
					localizedName = TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_QueryableItemDataType_Date;
					break;

				case QueryableItemDataType.Shape:
					localizedName = TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_QueryableItemDataType_Shape;
					break;

				case QueryableItemDataType.Other:
					localizedName = TravelAttributesPropertyPageViewRes.Evaluator_ScriptBuilder_QueryableItemDataType_Other;
					break;

				default:
					localizedName = string.Empty;
					break;
			}

			return localizedName;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}

		#endregion
	}
}
