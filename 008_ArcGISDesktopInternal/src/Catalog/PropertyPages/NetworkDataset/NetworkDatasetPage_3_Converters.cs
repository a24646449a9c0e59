/*
 * Turns network dataset values into localized display text and UI Automation names for WPF
 * bindings on the property pages. The values include parameter data type codes, booleans, time
 * zone entries, restriction usage values, U-turn policies, evaluator categories and view models.
 * Several converters build on others by creating them on demand. The automation name converters
 * pick the bool, date or restriction converter by data type. The header converter uses the
 * category name converter, which picks the reference type or evaluator type converter. Missing or
 * unconvertible input usually yields DependencyProperty.UnsetValue, so the binding's fallback
 * applies, though some converters return string.Empty instead. Only the parameter data type and
 * U-turn name converters map text back to values; every other ConvertBack goes to
 * ConverterHelper.ThrowConvertBackNotSupported.
 */
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Maps a COM VarEnum data type code, given as an int or anything Convert.ToInt32 accepts, to
	/// its localized name and back.
	/// </summary>
	[ValueConversion(typeof(object), typeof(string))]
	public sealed class ParameterVarEnumToLocalizedNameConverter : IValueConverter
	{
		public ParameterVarEnumToLocalizedNameConverter()
		{
			Simplified = false;
		}

		/// <summary>
		/// When true, Convert first reduces the code through SimplifyVarEnum, and both directions
		/// use the basic-name table instead of the full one; the default is false.
		/// </summary>
		public bool Simplified { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			// Numeric text is parsed with the current culture.
			var invariantCultureInfo = CultureInfo.CurrentCulture;

			int iValue = 0;

			if (value is int)
				iValue = (int)value;
			else
			{
				// A value Convert.ToInt32 rejects, such as non-numeric text or a number out of int
				// range, yields UnsetValue instead of an exception, so the binding uses its
				// fallback.
				try
				{
					iValue = System.Convert.ToInt32(value, invariantCultureInfo);
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			// Any int casts to VarEnum, even one with no named member; such codes are caught by
			// the dictionary lookup below. For example, 8 becomes VT_BSTR.
			var dataType = (VarEnum)iValue;
			if (Simplified)
			{
				dataType = NetworkAttributeParameterValueDataTypeDomainHelper.SimplifyVarEnum(dataType);
			}

			// This must be the same table ConvertBack picks for the same Simplified setting, or a
			// shown name would not map back to a code.
			var dict = Simplified ?
				NetworkAttributeParameterValueDataTypeDomainHelper.VarEnumToBasicLocalizedNames :
				NetworkAttributeParameterValueDataTypeDomainHelper.VarEnumToLocalizedNames;

			string localizedName = string.Empty;
			// A code with no entry in the chosen table gives UnsetValue rather than an empty name.
			if (!dict.TryGetValue(dataType, out localizedName))
				return DependencyProperty.UnsetValue;
			else
				return localizedName;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;
			if (!(value is string))
				return DependencyProperty.UnsetValue;

			var stringValue = (string)value;

			var dict = Simplified ?
				NetworkAttributeParameterValueDataTypeDomainHelper.VarEnumToBasicLocalizedNames :
				NetworkAttributeParameterValueDataTypeDomainHelper.VarEnumToLocalizedNames;

			// The reverse map comes from ConverterHelper.GetReversedDictionary over the chosen
			// table. ConvertBack applies no SimplifyVarEnum step, so with Simplified set it
			// returns whichever code the basic table keys under that name.
			var reversdDictionay = ConverterHelper.GetReversedDictionary(dict);

			VarEnum iValue = VarEnum.VT_EMPTY;
			if (!reversdDictionay.TryGetValue(stringValue, out iValue))
				return DependencyProperty.UnsetValue;

			return iValue;
		}
	}

	/// <summary>
	/// Shows a boolean as localized True/False or Yes/No text, depending on CategoryEnumValue; it
	/// is display only.
	/// </summary>
	[ValueConversion(typeof(Nullable<System.Boolean>), typeof(string))]
	public sealed class BoolValueToLocalizedNameConverter : IValueConverter
	{
		public BoolValueToLocalizedNameConverter()
		{
			CategoryEnumValue = BoolValueCategory.TrueFalse;
		}

		public BoolValueCategory CategoryEnumValue { get; set; }

		/// <summary>
		/// Static, so other code can get the same wording without a converter instance; any
		/// category other than YesNo uses the True/False strings.
		/// </summary>
		public static string GetLocalizedName(bool boolValue,
			BoolValueCategory categoryEnumValue = BoolValueCategory.TrueFalse)
		{
			string localizedString = string.Empty;
			if (categoryEnumValue == BoolValueCategory.YesNo)
			{
				localizedString = (boolValue == true) ?
					TravelAttributesPropertyPageViewRes.YesValueDescription :
					TravelAttributesPropertyPageViewRes.NoValueDescription;
			}
			else
			{
				localizedString = (boolValue == true) ?
					TravelAttributesPropertyPageViewRes.TrueValueDescription :
					TravelAttributesPropertyPageViewRes.FalseValueDescription;
			}

			return localizedString;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			var invariantCultureInfo = CultureInfo.CurrentCulture;
			bool boolValue = false;

			// Anything Convert.ToBoolean cannot handle is shown as the false text instead of
			// failing. For example, 1 gives the true text, while 0 or the string "abc" gives the
			// false text.
			try
			{
				boolValue = System.Convert.ToBoolean(value, invariantCultureInfo);
			}
			catch
			{
				boolValue = false;
			}

			var localizedName = GetLocalizedName(boolValue, CategoryEnumValue);

			return localizedName;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}

	/// <summary>
	/// Shows a time zone table entry by its short or verbose display name.
	/// </summary>
	[ValueConversion(typeof(TimeZoneTableData), typeof(string))]
	public sealed class TimeZoneTableDataItemToDisplayNameConverter : IValueConverter
	{
		public TimeZoneTableDataItemToDisplayNameConverter()
		{
			ShowFallbackAsEmpty = false;
			Verbose = false;
		}

		public bool ShowFallbackAsEmpty { get; set; }

		public bool Verbose { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			// A value of another type gives string.Empty, not UnsetValue, so the target shows a
			// blank instead of the binding's fallback.
			if (!(value is TimeZoneTableData))
				return string.Empty;

			var tzData = value as TimeZoneTableData;
			// Fallback entries are blanked only when ShowFallbackAsEmpty is set; otherwise they
			// show their names like any other entry.
			if (tzData.IsFallback && ShowFallbackAsEmpty)
				return string.Empty;

			if (Verbose)
				return tzData.VerboseDisplayName;
			else
				return tzData.DisplayName;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}

	/// <summary>
	/// Turns a numeric restriction usage value into the localized description from
	/// RestrictionUsageParameterDomainHelper.GetDescription.
	/// </summary>
	[ValueConversion(typeof(TimeZoneTableData), typeof(string))]
	public sealed class RestrictionUsageParameterDomainValueToLocalizedNameConverter : IValueConverter
	{
		public RestrictionUsageParameterDomainValueToLocalizedNameConverter()
		{
			Verbose = false;
		}

		public bool Verbose { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			double doubleValue = -1.0;

			var invariantCultureInfo = CultureInfo.CurrentCulture;

			// An unconvertible value is described as -1.0, so it still gets whatever text the
			// helper gives for that number instead of UnsetValue.
			try
			{
				doubleValue = System.Convert.ToDouble(value, invariantCultureInfo);
			}
			catch
			{
				doubleValue = -1.0;
			}

			var localizedString = RestrictionUsageParameterDomainHelper.GetDescription(doubleValue);
			// Verbose output puts the number and a tab in front of the description. The number is
			// formatted in the current culture, so 0.5 appears as "0.5", or as "0,5" in a culture
			// that uses a comma decimal separator.
			if (Verbose)
				localizedString = doubleValue.ToString(invariantCultureInfo) + "\t" + localizedString;

			return localizedString;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}

	/// <summary>
	/// Builds the UI Automation name for a parameter value by choosing the converter that fits the
	/// parameter's kind and data type.
	/// </summary>
	[ValueConversion(typeof(NetworkAttributeParameterViewModel), typeof(object))]
	public sealed class RestrictionUsageParameterDomainValueToAutomationNameConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			var model = value as NetworkAttributeParameterViewModel;
			if (model == null)
				return string.Empty;

			// Restriction parameters go through the restriction usage converter with Verbose off,
			// before the data type is looked at.
			if (model.IsRestrictionParameter)
			{
				var conv = new RestrictionUsageParameterDomainValueToLocalizedNameConverter();
				return conv.Convert(model.Value, targetType, parameter, cultureInfo);
			}

			// The cases match the simplified code, so any code that SimplifyVarEnum maps onto one
			// of these five still reaches its case.
			var dataTypeEnum = NetworkAttributeParameterValueDataTypeDomainHelper.SimplifyVarEnum(model.DataTypeVarEnum);
			switch (dataTypeEnum)
			{
				// String, integer and double values are returned as they are, as objects, leaving
				// text formatting to the binding target.
				case VarEnum.VT_BSTR:
					return model.Value;
				case VarEnum.VT_I4:
					return model.Value;
				case VarEnum.VT_R8:
					return model.Value;
				// Dates and booleans go through their own display converters; the bool converter
				// uses its default True/False wording.
				case VarEnum.VT_DATE:
					var tzConv = new DateTimeToDescriptionConverter();
					return tzConv.Convert(model.Value, targetType, parameter, cultureInfo);
				case VarEnum.VT_BOOL:
					var boolConv = new BoolValueToLocalizedNameConverter();
					return boolConv.Convert(model.Value, targetType, parameter, cultureInfo);
				// Any other data type gives an empty name.
				default:
					return string.Empty;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}

	/// <summary>
	/// Names a source's group connectivity policy by element type. Junction and edge sources each
	/// use their own policy converter on PolicyEnumValue; any other type gives an empty string.
	/// </summary>
	[ValueConversion(typeof(GroupConnectivityNetworkSourceViewModel), typeof(string))]
	public sealed class GroupConnectivitySourcePolicyAutomationNameConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			var model = value as GroupConnectivityNetworkSourceViewModel;
			if (model == null)
				return string.Empty;

			var sourceType = model.NetworkElementType;
			switch (sourceType)
			{
				case esriNetworkElementType.esriNETJunctionElement:
					{
						var conv = new JunctionSourceGroupConnectivityPolicyEnumValueToLocalizedNameConverter();
						var expr = conv.Convert(model.PolicyEnumValue, targetType, parameter, cultureInfo);
						return expr;
					}
				case esriNetworkElementType.esriNETEdgeElement:
					{
						var conv = new EdgeSourceGroupConnectivityPolicyEnumValueToLocalizedNameConverter();
						var expr = conv.Convert(model.PolicyEnumValue, targetType, parameter, cultureInfo);
						return expr;
					}
				default:
					return string.Empty;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}

	/// <summary>
	/// Convert group positional flags (flag 1, flag 2, flag 3) on a group connectivity source to
	/// a string that describes which are checked.
	/// Expected boolean values are from the set {true, false}
	/// </summary>
	[ValueConversion(typeof(GroupConnectivityNetworkSourceViewModel), typeof(string))]
	public sealed class GroupConnectivitySourceGroupPosFlagsAutomationNameConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			var model = value as GroupConnectivityNetworkSourceViewModel;
			if (model == null)
				return string.Empty;

			// count is the 1-based flag position written into the text. It advances once per flag
			// only inside the branch for types other than esriNETAnyElement.
			int count = 1;
			var sb = new StringBuilder();

			// A source whose type is esriNETAnyElement appends nothing, so its result is empty.
			// Example: a junction source with flags true, false, true gives three segments. Each
			// segment is the position text for 1, 2 or 3, then that flag's checkbox status and "
			// ;".
			foreach (var flagValue in model.GroupPosFlags)
			{
				if (model.NetworkElementType != esriNetworkElementType.esriNETAnyElement)
				{
					sb.AppendFormat(SourceSettingsPropertyPageViewRes.GroupConnectivitySourceGroupPosFlagAutomationName1Arg, count.ToString());

					// Junction flags are described as checkboxes and edge flags as radio buttons.
					// For any other type, only the position text is appended.
					if (model.NetworkElementType == esriNetworkElementType.esriNETJunctionElement)
					{
						var boolConv = new BooleanToCheckboxAutomationItemStatusConverter();
						var nameStr = (string)(boolConv.Convert(flagValue.Value, targetType, parameter, cultureInfo));
						sb.AppendFormat("{0} ;", nameStr);
					}
					else if (model.NetworkElementType == esriNetworkElementType.esriNETEdgeElement)
					{
						var boolConv = new BooleanToRadioButtonAutomationItemStatusConverter();
						var nameStr = (string)(boolConv.Convert(flagValue.Value, targetType, parameter, cultureInfo));
						sb.AppendFormat("{0} ;", nameStr);
					}

					++count;
				}
			}

			return sb.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}

	/// <summary>
	/// Convert a single group positional flag (flag 1, flag 2 or flag 3) on a group connectivity source to
	/// a string that names its position in the flag collection.
	/// </summary>
	[ValueConversion(typeof(ViewModelOfBoolValue), typeof(string))]
	public sealed class GroupConnectivitySourceGroupPosFlagAutomationNameConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			// Expects exactly two bound values: the flag's bool view model, then the collection
			// that holds all the flags. Any other count or type yields an empty string.
			if (values.Length != 2)
				return string.Empty;

			// Bool model
			var model = values[0] as ViewModelOfBoolValue;
			if (model == null)
				return string.Empty;

			// Collection that hosts the bool models for each GroupPosFlag, 1->3
			var flagCollection = values[1] as BoolValueItemsChangeObservableCollection;
			if (flagCollection == null)
				return string.Empty;

			// The position is 1-based, so the second flag in the collection gives 2. If the model
			// is not in the collection, IndexOf returns -1 and the position shown is 0.
			var count = flagCollection.IndexOf(model) + 1;

			var str = string.Format(
				SourceSettingsPropertyPageViewRes.GroupConnectivitySourceGroupPosFlagAutomationName1Arg,
				count.ToString());

			return str;
		}

		public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}

	[ValueConversion(typeof(NetworkAttributeParameterViewModel), typeof(string))]
	public sealed class AttributeParameterReadOnlyNameAndDataTypeAutomationNameConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			var model = value as NetworkAttributeParameterViewModel;
			if (model == null)
				return string.Empty;

			// Non-general parameters are named by Name alone. General ones add the simplified
			// localized data type after a comma, as in "Name, TypeName".
			if (!model.IsGeneralParameter)
			{
				return model.Name;
			}
			else
			{
				var dataTypeConv = new ParameterVarEnumToLocalizedNameConverter()
				{
					Simplified = true
				};
				var str = dataTypeConv.Convert(model.DataTypeVarEnum, targetType, parameter, cultureInfo);
				return $"{model.Name}, {str}";
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}

	[ValueConversion(typeof(TravelModeNetworkAttributeViewModel), typeof(string))]
	public sealed class AttributeParameterValueTableAutomationNameConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			// The fixed table description always starts the name. When the bound value is a travel
			// mode attribute view model, its AutomationDescription is appended after a space.
			var str = TravelAttributesPropertyPageViewRes.AutomationName_OverrideParameterValues_NDSTravelAttributesPropertyPage_TravelModesSubPage_SharedRowDetailsDataGridForTravelModeOverrideParameterValues;

			var model = value as TravelModeNetworkAttributeViewModel;
			if (model == null)
				return str;

			return str + " " + model.AutomationDescription;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}

	[ValueConversion(typeof(object), typeof(object))]
	public sealed class NetworkAttributeMessageTypeToAutomationNameConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			// Expects seven bound values in a fixed order: message type, state text, then the
			// conflict, warning, dependency, excess attribute and excess source messages. A wrong
			// count, a first value that is not a MessageType, or any null or non-string text
			// yields an empty string.
			if (values.Length != 7)
				return string.Empty;

			if (!(values[0] is MessageType))
				return string.Empty;

			var mtEnum = (MessageType)(values[0]);

			var stateStr = values[1] as string;
			if (stateStr == null)
				return string.Empty;

			var conflictStr = values[2] as string;
			if (conflictStr == null)
				return string.Empty;

			var warningStr = values[3] as string;
			if (warningStr == null)
				return string.Empty;

			var dependencyStr = values[4] as string;
			if (dependencyStr == null)
				return string.Empty;

			var excessAttrStr = values[5] as string;
			if (excessAttrStr == null)
				return string.Empty;

			var excessSourceStr = values[6] as string;
			if (excessSourceStr == null)
				return string.Empty;

			// With MessageType.None only the state is reported, and all the message strings are
			// ignored.
			if (mtEnum == MessageType.None)
			{
				return string.Format(
					TravelAttributesPropertyPageViewRes.AutomationName_NetworkAttributeInformationMessageNone1Arg,
					stateStr);
			}

			// Non-empty messages are added in a fixed order, each followed by "; ". Example:
			// conflict "A", an empty warning, dependency "B" and the rest empty give "A; B; ",
			// which fills the second slot of the format.
			var sb = new StringBuilder();
			if (!string.IsNullOrEmpty(conflictStr))
				sb.AppendFormat("{0}; ", conflictStr);

			if (!string.IsNullOrEmpty(warningStr))
				sb.AppendFormat("{0}; ", warningStr);

			if (!string.IsNullOrEmpty(dependencyStr))
				sb.AppendFormat("{0}; ", dependencyStr);

			if (!string.IsNullOrEmpty(excessAttrStr))
				sb.AppendFormat("{0}; ", excessAttrStr);

			if (!string.IsNullOrEmpty(excessSourceStr))
				sb.AppendFormat("{0}; ", excessSourceStr);

			return string.Format(
				TravelAttributesPropertyPageViewRes.AutomationName_NetworkAttributeInformationMessage2Arg,
				stateStr, sb.ToString());
		}

		public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}

	[ValueConversion(typeof(object), typeof(object))]
	public sealed class EvaluatorMessageTypeToAutomationNameConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			// Expects four bound values: message type, state text, conflict text and an optional
			// string array of further messages.
			if (values.Length != 4)
				return string.Empty;

			if (!(values[0] is MessageType))
				return string.Empty;

			var mtEnum = (MessageType)(values[0]);

			var stateStr = values[1] as string;
			if (stateStr == null)
				return string.Empty;

			var conflictStr = values[2] as string;
			if (conflictStr == null)
				return string.Empty;

			var messagesArray = values[3] as string[];
			// Unlike the text values, the array may be null, which counts as no messages. A
			// non-null value of another type still yields an empty string.
			if (messagesArray == null && values[3] != null)
				return string.Empty;

			if (mtEnum == MessageType.None)
			{
				return string.Format(
					TravelAttributesPropertyPageViewRes.AutomationName_SourceEvaluatorInformationMessageNone1Arg,
					stateStr);
			}

			// The conflict text comes first, then each message on its own line. Conflict "C" with
			// messages "m1" and "m2" gives "C", "m1" and "m2" separated by Environment.NewLine. An
			// empty conflict text makes the result start with a line break.
			var str = conflictStr;
			foreach (var m in messagesArray ?? Enumerable.Empty<string>())
			{
				str = string.Join(
					System.Environment.NewLine, [str, m]);
			}

			return string.Format(
				TravelAttributesPropertyPageViewRes.AutomationName_SourceEvaluatorInformationMessage2Arg,
				stateStr, str);
		}

		public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}

	/// <summary>
	/// Maps a U-turn policy value to its localized name and back, using the two dictionaries from
	/// ConverterHelper.
	/// </summary>
	[ValueConversion(typeof(esriNetworkForwardStarBacktrack), typeof(string))]
	public sealed class AllowedUTurnTypeToLocalizedNameConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			var invariantCultureInfo = CultureInfo.CurrentCulture;

			int iValue = 0;

			if (value is int)
				iValue = (int)value;
			else
			{
				try
				{
					iValue = System.Convert.ToInt32(value, invariantCultureInfo);
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			// Any int casts to the enum; values with no dictionary entry give UnsetValue below.
			var allowedUTurnEnum = (esriNetworkForwardStarBacktrack)iValue;
			var dict = ConverterHelper.GetAllowedUTurnTypeEnumValueToLocalizedStringDictionary();

			string localizedName = string.Empty;
			if (!dict.TryGetValue(allowedUTurnEnum, out localizedName))
				return DependencyProperty.UnsetValue;
			else
				return localizedName;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;
			if (!(value is string))
				return DependencyProperty.UnsetValue;

			var stringValue = (string)value;
			// The displayed string is looked up in the name-to-value dictionary. Unknown strings
			// give UnsetValue; a match is returned as the enum value for the source property.
			var dict = ConverterHelper.GetAllowedUTurnTypeLocalizedStringToEnumValueDictionary();

			esriNetworkForwardStarBacktrack netAttrEnum = 0;
			if (!dict.TryGetValue(stringValue, out netAttrEnum))
				return DependencyProperty.UnsetValue;

			return netAttrEnum;
		}
	}

	/// <summary>
	/// Returns the longer description for a U-turn policy. Only the four policies named in the
	/// switch have text; any other int gives UnsetValue.
	/// </summary>
	[ValueConversion(typeof(esriNetworkForwardStarBacktrack), typeof(string))]
	public sealed class AllowedUTurnTypeToDescriptionConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			var invariantCultureInfo = CultureInfo.CurrentCulture;

			int iValue = 0;

			if (value is int)
				iValue = (int)value;
			else
			{
				try
				{
					iValue = System.Convert.ToInt32(value, invariantCultureInfo);
				}
				catch
				{
					return DependencyProperty.UnsetValue;
				}
			}

			var allowUTurns = (esriNetworkForwardStarBacktrack)iValue;
			var localizedString = string.Empty;

			switch (allowUTurns)
			{
				case esriNetworkForwardStarBacktrack.esriNFSBNone:
					localizedString = TravelAttributesPropertyPageViewRes.AllowedUTurnTypeNoneDescription;
					break;
				case esriNetworkForwardStarBacktrack.esriNFSBAtDeadEnds:
					localizedString = TravelAttributesPropertyPageViewRes.AllowedUTurnTypeDeadEndsDescription;
					break;
				case esriNetworkForwardStarBacktrack.esriNFSBAtDeadEndsAndIntersections:
					localizedString = TravelAttributesPropertyPageViewRes.AllowedUTurnTypeIntersectionsAndDeadEndsDescription;
					break;
				case esriNetworkForwardStarBacktrack.esriNFSBIndependent:
					localizedString = TravelAttributesPropertyPageViewRes.AllowedUTurnTypeAllDescription;
					break;
				default:
					return DependencyProperty.UnsetValue;
			}

			return localizedString;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}

	/// <summary>
	/// Convert the evaluator assignment categorty for an evaluator to a localize name.
	/// This is for display in some cases.  Where a value is required, an evaluator assignment view model
	/// is necessary.
	/// </summary>
	[ValueConversion(typeof(EvaluatorAssignmentCategoryDescriptor), typeof(string))]
	public sealed class EvaluatorAssignmentCategoryDescriptorToLocalizedNameConverter : IValueConverter
	{
		/// <summary>
		/// The inner converters are created once per instance and reused on every call. Format1Arg
		/// starts empty, so the bare name is returned until a format is set.
		/// </summary>
		public EvaluatorAssignmentCategoryDescriptorToLocalizedNameConverter()
		{
			EvaluatorRefTypeToLocalizedNameConverter = new EvaluatorRefTypeToLocalizedNameConverter();
			EvaluatorTypeToLocalizedNameConverter = new EvaluatorTypeToLocalizedNameConverter();
			Format1Arg = string.Empty;
		}

		private EvaluatorRefTypeToLocalizedNameConverter EvaluatorRefTypeToLocalizedNameConverter { get; }

		private EvaluatorTypeToLocalizedNameConverter EvaluatorTypeToLocalizedNameConverter { get; }

		/// <summary>
		/// This is used to format the evaluator.  The format string is optional.
		/// </summary>
		public string Format1Arg { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			var nameObj = ConvertToLocalizedName(value, targetType, parameter, cultureInfo);
			// Anything other than a non-blank string from the inner converter, including
			// UnsetValue, becomes UnsetValue.
			if (!ConverterHelper.HasValue(nameObj))
				return DependencyProperty.UnsetValue;

			var nameStr = nameObj as string;
			if (nameStr == null || string.IsNullOrWhiteSpace(nameStr))
				return DependencyProperty.UnsetValue;

			if (string.IsNullOrWhiteSpace(Format1Arg))
				return nameStr;

			// A malformed format string, or one that needs more than one argument, makes
			// string.Format throw, and the bare name is shown instead. Example: format "Type: {0}"
			// with name "X" gives "Type: X".
			try
			{
				return string.Format(Format1Arg, nameStr);
			}
			catch
			{
				return nameStr;
			}
		}

		/// <summary>
		/// Descriptors with a nonzero ReferenceType are named by reference type; EvaluatorType is
		/// used only when ReferenceType is zero.
		/// </summary>
		private object ConvertToLocalizedName(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			var descriptor = value as EvaluatorAssignmentCategoryDescriptor;
			if (descriptor == null)
				return DependencyProperty.UnsetValue;

			if (descriptor.ReferenceType != 0)
			{
				return EvaluatorRefTypeToLocalizedNameConverter.Convert(
					descriptor.ReferenceType, targetType, parameter, cultureInfo);
			}
			else
			{
				return EvaluatorTypeToLocalizedNameConverter.Convert(
					descriptor.EvaluatorType, targetType, parameter, cultureInfo);
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}

	/// <summary>
	/// Convert the evaluator assignment categorty for an evaluator to a localize description.
	/// This is for display in some cases.  Where a value is required, an evaluator assignment view model
	/// is necessary.
	/// </summary>
	[ValueConversion(typeof(EvaluatorAssignmentCategoryDescriptor), typeof(string))]
	public sealed class EvaluatorAssignmentCategoryDescriptorToLocalizedDescriptionConverter : IValueConverter
	{
		/// <summary>
		/// Like the name converter, it creates its inner converters once per instance and reuses
		/// them.
		/// </summary>
		public EvaluatorAssignmentCategoryDescriptorToLocalizedDescriptionConverter()
		{
			EvaluatorRefTypeToLocalizedDescriptionConverter = new EvaluatorRefTypeToLocalizedDescriptionConverter();
			EvaluatorTypeToLocalizedDescriptionConverter = new EvaluatorTypeToLocalizedDescriptionConverter();
		}

		private EvaluatorRefTypeToLocalizedDescriptionConverter
			EvaluatorRefTypeToLocalizedDescriptionConverter
		{ get; }

		private EvaluatorTypeToLocalizedDescriptionConverter
			EvaluatorTypeToLocalizedDescriptionConverter
		{ get; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			var descObj = ConvertToLocalizedDescription(value, targetType, parameter, cultureInfo);
			// Missing or blank descriptions become UnsetValue, so the binding's fallback applies.
			if (!ConverterHelper.HasValue(descObj))
				return DependencyProperty.UnsetValue;

			var descStr = descObj as string;
			if (descStr == null || string.IsNullOrWhiteSpace(descStr))
				return DependencyProperty.UnsetValue;

			return descStr;
		}

		/// <summary>
		/// Picks the inner converter by the same ReferenceType test as the name converter, so the
		/// name and the description of one descriptor refer to the same type.
		/// </summary>
		private object ConvertToLocalizedDescription(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			var descriptor = value as EvaluatorAssignmentCategoryDescriptor;
			if (descriptor == null)
				return DependencyProperty.UnsetValue;

			if (descriptor.ReferenceType != 0) /* NOT Set->Undefined */
			{
				return EvaluatorRefTypeToLocalizedDescriptionConverter.Convert(
					descriptor.ReferenceType, targetType, parameter, cultureInfo);
			}
			else
			{
				return EvaluatorTypeToLocalizedDescriptionConverter.Convert(
					descriptor.EvaluatorType, targetType, parameter, cultureInfo);
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}

	/// <summary>
	/// Convert an evaluator assignment view model instance into a string that can be
	/// used as the table header.
	/// </summary>
	[ValueConversion(typeof(object), typeof(string))]
	public sealed class EvaluatorAssignmentToLocalizedHeaderConverter : IValueConverter
	{
		public EvaluatorAssignmentToLocalizedHeaderConverter()
		{
			DescribeAssignmentPath = false;
		}

		/// <summary>
		/// When true, the header also names the assignment's attribute and source; false, the
		/// default, gives the localized category name alone.
		/// </summary>
		public bool DescribeAssignmentPath { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			if (!ConverterHelper.HasValue(value))
				return DependencyProperty.UnsetValue;

			EvaluatorAssignmentViewModel assignment = null;
			EvaluatorViewModelBase evaluator = null;

			// Case number one: bind to a given evaluator.  The structure will need to get
			// the evaluator's parent to get the remaining properties required.
			if (value is EvaluatorViewModelBase evaluatorValue)
			{
				assignment = evaluatorValue.Parent;
				evaluator = evaluatorValue;
			}
			else if (value is EvaluatorAssignmentViewModel assignmentValue)
			{
				assignment = assignmentValue;
				evaluator = assignmentValue.Evaluator;
			}

			if (assignment == null)
				return DependencyProperty.UnsetValue;

			// The evaluator is used here only for this check, so an assignment with no evaluator
			// gets no header.
			if (evaluator == null)
				return DependencyProperty.UnsetValue;

			// Convert assignment's category descriptor to a localized name, part one for the display name.
			var theDescriptor = assignment.CategoryDescriptor;
			if (theDescriptor == null)
				return DependencyProperty.UnsetValue;

			// A new converter has an empty Format1Arg, so the name comes back unformatted; this
			// converter's own parameter is not passed on.
			var convLocName = new EvaluatorAssignmentCategoryDescriptorToLocalizedNameConverter();
			var locNameObj = convLocName.Convert(theDescriptor, targetType, null, cultureInfo);
			if (!ConverterHelper.HasValue(locNameObj))
				return DependencyProperty.UnsetValue;

			var locNameStr = locNameObj?.ToString();
			if (string.IsNullOrWhiteSpace(locNameStr))
				return DependencyProperty.UnsetValue;

			var typeHeaderStr = string.Empty;
			// Example: name "N", attribute "A" and source "S" give "N: A [S]".
			if (DescribeAssignmentPath)
			{
				var assignmentAttributeName = assignment.Attribute.Name;
				var assignmentSourceName = assignment.SourceDisplayName;
				typeHeaderStr = $"{locNameStr}: {assignmentAttributeName} [{assignmentSourceName}]";
			}
			else
			{
				// The localized name alone is used as the header.
				typeHeaderStr = locNameStr;
			}

			return typeHeaderStr;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
		{
			return ConverterHelper.ThrowConvertBackNotSupported(this);
		}
	}
}
