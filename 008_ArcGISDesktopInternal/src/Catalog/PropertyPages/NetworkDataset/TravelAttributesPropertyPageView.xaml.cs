using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	// LocalizationReviewed: All done

	/// <summary>
	/// Converts an ENUM value that represents ArcGIS.Core.CIM.esriNetworkAttributeUnits or ArcGIS.Core.Internal.CIM.esriNetworkAttributeUnits2
	/// to a string UI representation.
	/// </summary>
	public sealed class NAUnitsEnumValueToLocalizedNameConverter : IValueConverter
	{
		#region IValueConverter Members

		/// <summary>
		/// Converts a network attribute units value to its localized name.
		/// </summary>
		/// <param name="value">
		/// <para>An integer or System.String that represents the value from the binding source entity.</para>
		/// <para>-or-</para>
		/// <para>DependencyProperty.UnsetValue if the value is null.</para>
		/// </param>
		/// <param name="targetType">The System.Type of data expected by the target dependency property.</param>
		/// <param name="parameter">
		/// Custom parameter. If the parameter is a bool, the names are converted to lower case.
		/// If the paramiter is a two element array of objects, the first element must be a bool
		/// and is used to determine case. The second element is a bool that should be 'true'
		/// to use the abbreviated forms of the names.
		/// </param>
		/// <param name="cultureInfo">The <see cref="CultureInfo" /> to use as the converter culture.</param>
		/// <returns>
		/// <para>A string that represents the network sttribute's units type.</para>
		/// <para>-or-</para>
		/// <para>DependencyProperty.UnsetValue if any exception occurs or the given value is invalid for the conversion</para>
		/// </returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			int result = 0;
			object converted = value;

			// A boxed int is used directly; other inputs, such as enum values or numeric strings,
			// go through Convert.ToInt32, and any value that cannot convert makes the binding fall
			// back to UnsetValue.
			if (converted is int convertedInt)
				result = convertedInt;
			else
			{
				try
				{
					result = System.Convert.ToInt32(value, cultureInfo);
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			// Any int is accepted by this cast; values with no named member are handled by the
			// dictionary fallback below.
			ArcGIS.Core.CIM.esriNetworkAttributeUnits convertedEnumValue = (ArcGIS.Core.CIM.esriNetworkAttributeUnits)result;

			bool lowerCase = false;
			bool abbreviatedForm = false;

			if (ConverterHelper.HasValue(parameter))
			{
				object param = null;
				object param2 = null;

				// With an array parameter, element 0 selects lower case and element 1 selects the
				// abbreviated names; a shorter array leaves the missing flags false, and an empty
				// array leaves both false.
				if (parameter is object[] paramList)
				{
					if (paramList.Length >= 1)
						param = paramList[0];
					if (paramList.Length >= 2)
						param2 = paramList[1];
				}
				else
					param = parameter;

				if (ConverterHelper.HasValue(param))
				{
					// A bool is used as is; any other value goes through Convert.ToBoolean, so the
					// string "True" works, and anything unconvertible quietly means false instead
					// of failing the binding.
					if (param is bool lowerCaseBool)
						lowerCase = lowerCaseBool;
					else
					{
						try
						{
							lowerCase = System.Convert.ToBoolean(param, cultureInfo);
						}
						catch
						{
							lowerCase = false;
						}
					}
				}

				if (ConverterHelper.HasValue(param2))
				{
					if (param2 is bool abbreviatedBool)
						abbreviatedForm = abbreviatedBool;
					else
					{
						try
						{
							abbreviatedForm = System.Convert.ToBoolean(param2, cultureInfo);
						}
						catch
						{
							abbreviatedForm = false;
						}
					}
				}
			}

			string localizedName = string.Empty;

			var names = abbreviatedForm ? NAUnitsHelper.AbbreviatedNames : NAUnitsHelper.PluralNames;

			if (names != null)
			{
				// An unmapped unit value falls back to the name stored for esriNAUUnknown, and it
				// becomes an empty string only when that entry is missing as well.
				if (!names.TryGetValue(convertedEnumValue, out localizedName))
				{
					if (!names.TryGetValue(ArcGIS.Core.CIM.esriNetworkAttributeUnits.esriNAUUnknown, out localizedName))
						localizedName = string.Empty;
				}
			}

			// A null or whitespace name is normalized to an empty string, so this converter
			// returns an empty string rather than UnsetValue when no name is found.
			if (string.IsNullOrWhiteSpace(localizedName))
				localizedName = string.Empty;
			else if (lowerCase)
				localizedName = localizedName.ToLower(cultureInfo);

			return localizedName;
		}

		/// <summary>Convert back not allowed.</summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}

		#endregion
	}

	/// <summary>
	/// Converts a ENUM value that represents ArcGIS.Desktop.Catalog.NetworkDataset.PropertyPages.UnitsDomain
	/// to a string UI representation..
	/// </summary>
	public sealed class NAUnitsDomainEnumValueToLocalizedNameConverter : IValueConverter
	{
		#region IValueConverter Members

		/// <summary>
		/// Converts a ENUM value that represents ArcGIS.Desktop.Catalog.NetworkDataset.PropertyPages.UnitsDomain
		/// to a string UI representation.
		/// </summary>
		/// <param name="value">
		/// An ENUM value that represents ArcGIS.Desktop.Catalog.NetworkDataset.PropertyPages.UnitsDomain that will be converted.
		/// </param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="cultureInfo">The culture to use in the converter.</param>
		/// <returns>
		/// <para>A string that represents the network sttribute's units type.</para>
		/// <para>-or-</para>
		/// <para>DependencyProperty.UnsetValue if any exception occurs or the given value is invalid for the conversion</para>
		/// </returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			int result = 0;
			object converted = value;

			if (converted is int convertedInt)
				result = convertedInt;
			else
			{
				try
				{
					result = System.Convert.ToInt32(value, cultureInfo);
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			return ConverterHelper.ConvertUnitsDomainEnumValueToLocalizedString((UnitsDomain)result);
		}

		/// <summary>Convert back not allowed.</summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}

		#endregion
	}

	/// <summary>
	/// Converts an ENUM value that represents ArcGIS.Desktop.Catalog.NetworkDataset.PropertyPages.UnitsDomain
	/// to a string UI representation.
	/// </summary>
	public sealed class NAUnitsDomainEnumValueToLocalizedGroupConverter : IValueConverter
	{
		#region IValueConverter Members

		/// <summary>
		/// Converts an ENUM value that represents ArcGIS.Desktop.Catalog.NetworkDataset.PropertyPages.UnitsDomain
		/// to a string UI representation.
		/// </summary>
		/// <param name="value">
		/// An ENUM value that represents ArcGIS.Desktop.Catalog.NetworkDataset.PropertyPages.UnitsDomain that will be converted.
		/// </param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="cultureInfo">The culture to use in the converter.</param>
		/// <returns>A string that represents the network sttribute's units type.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			int result = 0;
			object converted = value;

			if (converted is int convertedInt)
				result = convertedInt;
			else
			{
				try
				{
					result = System.Convert.ToInt32(value, cultureInfo);
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			string localizedValue = ConverterHelper.ConvertUnitsDomainEnumValueToLocalizedString((UnitsDomain)result);
			// An empty domain name gives UnsetValue rather than a group header made from only the
			// format text.
			if (string.IsNullOrEmpty(localizedValue))
				return DependencyProperty.UnsetValue;

			return string.Format(TravelAttributesPropertyPageViewRes.GroupFormat1Arg, localizedValue);
		}

		/// <summary>Convert back not allowed.</summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}

		#endregion
	}

	/// <summary>
	/// Converter that produces a combined tooltip description for a TravelModeCategoryViewModel
	/// and NetworkAttributeViewModelBase.
	/// </summary>
	public sealed class TravelModeCategoryAndImpedanceCostToTooltipConverter : IMultiValueConverter
	{
		#region IMultiValueConverter

		/// <summary>
		/// Converts the source values to a basic UI type for values that include a category and attribute.
		/// </summary>
		/// <param name="values">A TravelModeCategoryViewModel followed by NetworkAttributeViewModelBase</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="cultureInfo">The culture to use in the converter.</param>
		/// <returns>A string that represents a UI label.</returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (values == null || values.Length != 2)
				return DependencyProperty.UnsetValue;

			if (values.Any((value) => !ConverterHelper.HasValue(value)))
				return DependencyProperty.UnsetValue;

			if (!(values[0] is TravelModeCategoryViewModel category))
				return DependencyProperty.UnsetValue;

			if (!(values[1] is NetworkAttributeViewModelBase attribute))
				return DependencyProperty.UnsetValue;

			string localizedCategoryName = category.LocalizedName ?? string.Empty;
			string attributeName = attribute.Name ?? string.Empty;

			// A missing NAUnitsVM is shown as the Other domain and as unknown units, so the
			// tooltip is still built.
			string attributePrimaryUnitsType = ConverterHelper.ConvertUnitsDomainEnumValueToLocalizedString(attribute.NAUnitsVM?.UnitsDomainEnumValue ?? UnitsDomain.Other);

			var modelUnits = attribute.NAUnitsVM?.NAUnits2EnumValue ?? ArcGIS.Core.Internal.CIM.esriNetworkAttributeUnits2.esriNAU2Unknown;
			// PluralNames is keyed here by the units2 value while the fallback below uses the
			// units key, so the indexer throws KeyNotFoundException if the units entry is missing
			// too, unlike Convert in NAUnitsEnumValueToLocalizedNameConverter, which uses
			// TryGetValue for both lookups.
			if (!NAUnitsHelper.PluralNames.TryGetValue(modelUnits, out string modelUnitsName))
				modelUnitsName = NAUnitsHelper.PluralNames[ArcGIS.Core.CIM.esriNetworkAttributeUnits.esriNAUUnknown];

			// The format takes four arguments in this order: category, attribute name, units
			// domain and model units.
			return string.Format(TravelAttributesPropertyPageViewRes.CategoryAndImpedanceCostTooltipFormat4Arg,
				localizedCategoryName, attributeName, attributePrimaryUnitsType, modelUnitsName);
		}

		/// <summary>
		/// ConvertBack is not supported for this value converter class.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}

		#endregion
	}

	/// <summary>
	/// Converts an ENUM value that represents ArcGIS.Desktop.Catalog.NetworkDataset.PropertyPages.EvaluatorType
	/// to a string UI representation.
	/// </summary>
	public sealed class EvaluatorAssignmentCategoryTypeToLocalizedNameConverter : IValueConverter
	{
		public EvaluatorAssignmentCategoryTypeToLocalizedNameConverter()
		{
			EvaluatorAssignmentReferenceTypeToLocalizedNameConverter = new EvaluatorAssignmentReferenceTypeToLocalizedNameConverter();
			EvaluatorTypeToLocalizedNameConverter = new EvaluatorTypeToLocalizedNameConverter();
			Format1Arg = string.Empty;
		}

		private EvaluatorAssignmentReferenceTypeToLocalizedNameConverter EvaluatorAssignmentReferenceTypeToLocalizedNameConverter { get; }

		private EvaluatorTypeToLocalizedNameConverter EvaluatorTypeToLocalizedNameConverter { get; }

		/// <summary>
		/// Message format that can include a single argument. Optional.
		/// </summary>
		public string Format1Arg { get; set; }

		/// <summary>
		/// Converts an ENUM value that represents ArcGIS.Desktop.Catalog.NetworkDataset.PropertyPages.EvaluatorType
		/// to a string UI representation.
		/// </summary>
		/// <param name="value">
		/// An ENUM value that represents ArcGIS.Desktop.Catalog.NetworkDataset.PropertyPages.EvaluatorAssignmentCategory that will be converted.
		/// </param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="cultureInfo">The culture to use in the converter.</param>
		/// <returns>
		/// A localized string that represents the network sttribute's evaluator assignment category type.
		/// </returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			// The helper may return UnsetValue or an empty string, for example the empty name that
			// RefNone maps to; both give UnsetValue here.
			object converted = ConvertToLocalizedDescription(value, targetType, parameter, cultureInfo);
			if (ConverterHelper.HasValue(converted))
			{
				if (converted is string converted_localizedName && !string.IsNullOrWhiteSpace(converted_localizedName))
				{
					// Format1Arg is optional; when it is blank, the bare localized name is
					// returned.
					if (string.IsNullOrWhiteSpace(Format1Arg))
						return converted_localizedName;

					try
					{
						// A malformed Format1Arg set in XAML throws FormatException; the
						// unformatted name is returned instead so the label still shows.
						return string.Format(Format1Arg, converted_localizedName);
					}
					catch { }

					return converted_localizedName;
				}
			}

			return DependencyProperty.UnsetValue;
		}

		private object ConvertToLocalizedDescription(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			if (!(value is EvaluatorAssignmentCategory castValue))
				return DependencyProperty.UnsetValue;

			// With RefNone, the label comes from the evaluator type; otherwise the reference type,
			// Default or Along, takes precedence.
			if (castValue.ReferenceType == EvaluatorAssignmentReferenceType.RefNone)
				return EvaluatorTypeToLocalizedNameConverter.Convert(castValue.EvaluatorType, targetType, parameter, cultureInfo);  //  This could be "DependencyProperty.UnsetValue" here.

			return EvaluatorAssignmentReferenceTypeToLocalizedNameConverter.Convert(castValue.ReferenceType, targetType, parameter, cultureInfo);  //  This could be "DependencyProperty.UnsetValue" here.
		}

		/// <summary>Convert back not allowed.</summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}

	/// <summary>
	/// Converts a ENUM value that represents ArcGIS.Desktop.Catalog.NetworkDataset.PropertyPages.EvaluatorAssignmentReferenceType
	/// to a string UI representation.
	/// </summary>
	public sealed class EvaluatorAssignmentReferenceTypeToLocalizedNameConverter : IValueConverter
	{
		#region IValueConverter Members

		/// <summary>
		/// Converts a ENUM value that represents ArcGIS.Desktop.Catalog.NetworkDataset.PropertyPages.EvaluatorAssignmentReferenceType
		/// to a string UI representation.
		/// </summary>
		/// <param name="value">
		/// An ENUM value that represents ArcGIS.Desktop.Catalog.NetworkDataset.PropertyPages.EvaluatorAssignmentReferenceType that will be converted.
		/// </param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="cultureInfo">The culture to use in the converter.</param>
		/// <returns>
		/// A localized string that represents the network sttribute's evaluator assignment category type.
		/// </returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			int result = 0;
			object converted = value;

			if (converted is int convertedInt)
				result = convertedInt;
			else
			{
				try
				{
					result = System.Convert.ToInt32(value, cultureInfo);
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			var convertedEnumValue = (EvaluatorAssignmentReferenceType)result;

			string localizedName = string.Empty;

			switch (convertedEnumValue)
			{
				case EvaluatorAssignmentReferenceType.RefNone:
					// RefNone maps to an empty string and not UnsetValue, so callers see an empty
					// label for it.
					localizedName = string.Empty;
					break;
				case EvaluatorAssignmentReferenceType.RefDefault:
					localizedName = TravelAttributesPropertyPageViewRes.EvaluatorReferencesDefault;
					break;
				case EvaluatorAssignmentReferenceType.RefAlong:
					localizedName = TravelAttributesPropertyPageViewRes.EvaluatorReferencesAlong;
					break;
				// Undefined reference values give UnsetValue rather than a blank label.
				default:
					return DependencyProperty.UnsetValue;
			}

			return localizedName;
		}

		/// <summary>Convert back not allowed.</summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}

		#endregion
	}

	/// <summary>
	/// Converter that produces an image based on a TravelModeCategoryViewModel and NetworkAttributeViewModelBase.
	/// </summary>
	public sealed class TravelModeCategoryAndImpedanceCostToImageConverter : IMultiValueConverter
	{
		#region IMultiValueConverter

		/// <summary>
		/// Converts the source values to an image for values that include a category and attribute.
		/// </summary>
		/// <param name="values">A TravelModeCategoryViewModel followed by NetworkAttributeViewModelBase</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="cultureInfo">The culture to use in the converter.</param>
		/// <returns>An image that represents the category and attribute units.</returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (values == null || values.Length != 2)
				return DependencyProperty.UnsetValue;

			if (values.Any((value) => !ConverterHelper.HasValue(value)))
				return DependencyProperty.UnsetValue;

			if (!(values[0] is TravelModeCategoryViewModel travelModeCategory))
				return DependencyProperty.UnsetValue;

			if (!(values[1] is NetworkAttributeViewModelBase networkAttributeVM))
				return DependencyProperty.UnsetValue;

			var categoryType = travelModeCategory.Type;
			// NAUnitsVM is dereferenced without a null check here, unlike the tooltip converter,
			// which falls back to UnitsDomain.Other when it is null.
			var networkAttributeUnitsDomain = networkAttributeVM.NAUnitsVM.UnitsDomainEnumValue;

			// 32 is passed as the image size requested from the resource key helper.
			var imageIndex = TravelAttributeImageResourceUtility.TravelModeCategoryTypeAndUnitsDomainPairToImageResourceKey(categoryType, networkAttributeUnitsDomain, 32);

			var image = TravelAttributeImageResourceUtility.FindResourceImage(imageIndex);
			if (image == null)
				return DependencyProperty.UnsetValue;

			return image;
		}

		/// <summary>
		/// ConvertBack is not supported for this value converter class.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}

		#endregion
	}

	/// <summary>
	/// Converts an ENUM value that represents ArcGIS.Desktop.Catalog.NetworkDataset.PropertyPages.UnitsDomain
	/// to an image UI representation.
	/// </summary>
	public sealed class NAUnitsDomainEnumValueToImageConverter : IValueConverter
	{
		#region IValueConverter Members

		/// <summary>
		/// Converts an ENUM value that represents ArcGIS.Desktop.Catalog.NetworkDataset.PropertyPages.UnitsDomain
		/// to an image UI representation.
		/// </summary>
		/// <param name="value">
		/// An ENUM value that represents ArcGIS.Desktop.Catalog.NetworkDataset.PropertyPages.UnitsDomain that will be converted.
		/// </param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="cultureInfo">The culture to use in the converter.</param>
		/// <returns>
		/// An ImageSource that represents the network sttribute's units type.
		/// </returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			int result = 0;
			object converted = value;

			if (converted is int convertedInt)
				result = convertedInt;
			else
			{
				try
				{
					result = System.Convert.ToInt32(value, cultureInfo);
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			// The "24x16" suffix selects the image resource variant used for units-domain icons.
			var resourceName = TravelAttributeImageResourceUtility.UnitsDomainEnumValueToImageResourceKey((UnitsDomain)result, resourceSuffix: "24x16");
			var image = TravelAttributeImageResourceUtility.FindResourceImage(resourceName);
			if (image != null)
				return image;

			return DependencyProperty.UnsetValue;
		}

		/// <summary>Convert back not allowed.</summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}

		#endregion
	}

	/// <summary>
	/// Converts int TravelAttributesSubPageType to index integer starting with zero.
	/// </summary>
	public sealed class TravelAttributesSubPageTypeToIndexConverter : IValueConverter
	{
		#region IValueConverter

		/// <summary>
		/// Converts an ENUM value that represents TravelAttributesSubPageType
		/// to an integer UI representation.
		/// </summary>
		/// <param name="value">
		/// An ENUM value that represents TravelAttributesSubPageType that will be converted.
		/// </param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="cultureInfo">The culture to use in the converter.</param>
		/// <returns>An integer that represents the sub-page type index starting at zero.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			TravelAttributesSubPageType result = TravelAttributesSubPageType.TravelModes;

			// An int can be unboxed straight to the enum because a boxed int unboxes to any enum
			// whose underlying type is int; other numeric types, such as a long, would throw here,
			// so they go through the string parse instead.
			if (value is TravelAttributesSubPageType || value is int)
				result = (TravelAttributesSubPageType)value;
			else
			{
				try
				{
					// A value that does not parse as a sub-page name or number gives UnsetValue.
					if (!Enum.TryParse<TravelAttributesSubPageType>(value?.ToString(), out result))
						return DependencyProperty.UnsetValue;
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			// Casting and parsing both accept numbers with no named member, such as 99 or "99", so
			// IsDefined is the only guard that keeps undefined sub-page values from becoming an
			// index.
			if (!Enum.IsDefined(typeof(TravelAttributesSubPageType), result))
				return DependencyProperty.UnsetValue;

			return (int)result;
		}

		/// <summary>
		/// Converts back from an index value to TravelAttributesSubPageType.
		/// </summary>
		/// <returns>The TravelAttributesSubPageType value.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			int result = 0;
			object converted = value;

			if (converted is int convertedInt)
				result = convertedInt;
			else
			{
				try
				{
					result = System.Convert.ToInt32(value, cultureInfo);
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			var convertedEnumValue = (TravelAttributesSubPageType)result;

			// The cast from int never fails, so an index with no matching member, such as -1 from
			// a cleared selection, is rejected here and reported as UnsetValue instead of being
			// pushed to the source.
			if (!Enum.IsDefined(typeof(TravelAttributesSubPageType), convertedEnumValue))
				return DependencyProperty.UnsetValue;

			return convertedEnumValue;
		}

		#endregion
	}

	/// <summary>
	/// Converter that calculates a width based on the width of a formatted string and the FlowDirection used to measure the string.
	/// </summary>
	public sealed class FormattedWidthConverter : IMultiValueConverter
	{
		#region IMultiValueConverter

		/// <summary>
		/// Converts a collection of values to a width value.
		/// </summary>
		/// <param name="values">An array of values to convert.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="cultureInfo">The culture to use in the converter.</param>
		/// <returns>A width value based on the width of the string and specified FlowDirection value.</returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (values == null || values.Length != 2)
				return DependencyProperty.UnsetValue;

			if (values.Any((value) => !ConverterHelper.HasValue(value)))
				return DependencyProperty.UnsetValue;

			if (!(values[0] is Control control))
				return DependencyProperty.UnsetValue;

			if (!(values[1] is String text))
				return DependencyProperty.UnsetValue;

			// The text is measured with the control's own font settings and flow direction, so the
			// width matches how the control renders the text; the brush does not affect the
			// measurement.
			var ft = new FormattedText(
				text,
				cultureInfo,
				control.FlowDirection,
				new Typeface(control.FontFamily, control.FontStyle, control.FontWeight, control.FontStretch),
				control.FontSize,
				System.Windows.Media.Brushes.Black);

			double width = ft.Width;

			// An empty string measures as zero width, so it gives UnsetValue instead of a width
			// made up of only the padding.
			if (double.IsNaN(width) || width <= 0.0)
				return DependencyProperty.UnsetValue;

			// 30 device-independent units of padding are added to the measured text. For example,
			// text measuring 120 gives 150.
			width += 30.0;

			// Look for a maximum bound from the parameter.
			if (ConverterHelper.HasValue(parameter))
			{
				object param = parameter;

				// The cap is applied only when the parameter is an actual double; a string
				// parameter written in XAML is not converted and leaves the width uncapped. For
				// example, a width of 150 with a parameter of 100.0 gives 100.
				if (param is double paramDouble && !double.IsNaN(paramDouble) && paramDouble > 0.0)
					width = Math.Min(width, paramDouble);
			}

			return width;
		}

		/// <summary>
		/// ConvertBack is not supported for this value converter class.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}

		#endregion
	}

	/// <summary>
	/// Converts a supplied value into itself as the convert result but if the value is not reasonable fail with an UnsetValue.
	/// </summary>
	public sealed class DummyConverter : MarkupExtension, IValueConverter
	{
		// Singleton instance of the converter.
		private static DummyConverter _converter;

		#region Public Methods

		/// <summary>
		/// Returns a converter.
		/// </summary>
		/// <param name="serviceProvider">MarkupExtension service provider.</param>
		/// <returns>A converter.</returns>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// The first ProvideValue call creates the single instance shared by every XAML use;
			// the check is not locked, which is fine for use on one UI thread.
			if (_converter == null)
				_converter = new DummyConverter();

			return _converter;
		}

		#endregion

		#region IValueConverter Members

		/// <summary>
		/// Converts a supplied value into itself as the convert result but if the value is not reasonable fail with an UnsetValue.
		/// </summary>
		/// <param name="value">The value from the binding target.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="cultureInfo">The culture to use in the converter.</param>
		/// <returns>A value equal to the input one if it is in the right form.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			// Null and UnsetValue inputs, as judged by HasValue, give UnsetValue so the binding
			// falls back; any other value passes through unchanged.
			if (ConverterHelper.HasValue(value))
				return value;

			return DependencyProperty.UnsetValue;
		}

		/// <summary>Convert back not allowed.</summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}

		#endregion
	}
}
