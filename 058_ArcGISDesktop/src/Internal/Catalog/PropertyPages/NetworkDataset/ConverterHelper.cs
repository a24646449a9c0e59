using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res; 
using static ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.TravelAttributesPropertyPageViewRes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Data;
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public static class ConverterHelper
	{
		public enum ConvertFailureReason
		{
			None = 0,
			Overflow,
			NotConvertible
		}

		public static Type QueryTypeObjectOfDataType(esriNetworkAttributeDataType dataTypeEnumValue)
		{
			switch (dataTypeEnumValue)
			{
				case esriNetworkAttributeDataType.esriNADTDouble:
					return typeof(double);
				case esriNetworkAttributeDataType.esriNADTFloat:
					return typeof(float);
				case esriNetworkAttributeDataType.esriNADTInteger:
					return typeof(int);
				case esriNetworkAttributeDataType.esriNADTBoolean:
					return typeof(bool);
				default:
					// Data types with no entry here are converted as double.
					return typeof(double);
			}
		}

		public static (object result, ConvertFailureReason reason) ConvertObjectValue(object inputValue, esriNetworkAttributeDataType dataTypeEnumValue, CultureInfo? overrideCultureInfo = null)
		{
			return ConvertObjectValue(inputValue, toDataTypeObject: QueryTypeObjectOfDataType(dataTypeEnumValue), overrideCultureInfo);
		}

		public static (object result, ConvertFailureReason reason) ConvertObjectValue(object inputValue, Type toDataTypeObject, CultureInfo? overrideCultureInfo = null)
		{
			return ConvertObjectValueImpl(inputValue, toDataTypeObject, forceCoerceDataType: false, overrideCultureInfo);
		}

		public static object ForceConvertObjectValue(object inputValue, esriNetworkAttributeDataType dataTypeEnumValue, CultureInfo? overrideCultureInfo = null)
		{
			return ForceConvertObjectValue(inputValue, QueryTypeObjectOfDataType(dataTypeEnumValue), overrideCultureInfo);
		}

		public static object ForceConvertObjectValue(object inputValue, Type toDataTypeObject, CultureInfo? overrideCultureInfo = null)
		{
			(object result, ConvertFailureReason _) = ConvertObjectValueImpl(inputValue, toDataTypeObject, forceCoerceDataType: true, overrideCultureInfo);

			// Forcing discards the failure reason. Callers get the converted value or the target's
			// default.
			return result;
		}

		private static (object result, ConvertFailureReason reason) ConvertObjectValueImpl(object inputValue, Type toDataTypeObject, bool forceCoerceDataType, CultureInfo? overrideCultureInfo = null)
		{
			if (!HasValue(inputValue))
			{
				// Empty input yields (null, None). It is treated as no value, not as a failure.
				return default;
			}

			if (toDataTypeObject == null || toDataTypeObject == typeof(DBNull))
			{
				return default;
			}

			Type? inputValueDataType = inputValue?.GetType();

			if (inputValueDataType == null)
			{
				return default;
			}

			CultureInfo cultureInfo = overrideCultureInfo ?? CultureInfo.CurrentCulture;

			object systemDefaultValue = SystemDefaultValue(toDataTypeObject);

			// First attempt assumes no conversion is needed. Later, when conersion is considered, this designation will be updated.
			bool isInputDataType_Numeric = IsDataTypeNumeric(inputValueDataType);
			bool isOutputDataType_Numeric = IsDataTypeNumeric(toDataTypeObject);
			ConvertFailureReason convertFailureReason = ConvertFailureReason.None;

			// Small danger here with questionable logic. If the data to be output is not a numeric data type,
			// it will probably fail to convert at some point in the logic... but since the logic might fail
			// in various ways, let's go ahead and check this early and avoid the headaches.
			if (isInputDataType_Numeric)
			{
				// Prime the Float == double danger first...
				bool safeForHandOffDueToNumericValue = true;

				if (inputValue is double inputValueAsDouble)
				{
					if (!double.IsFinite(inputValueAsDouble))
					{
						safeForHandOffDueToNumericValue = false;
					}
				}
				if (inputValue is float inputValueAsFloat)
				{
					if (!float.IsFinite(inputValueAsFloat))
					{
						safeForHandOffDueToNumericValue = false;
					}
				}

				if (!safeForHandOffDueToNumericValue)
				{
					// Primed for decimal value overflowing floating point memory.
					if (!forceCoerceDataType)
					{
						convertFailureReason = ConvertFailureReason.Overflow;
					}

					// Non-finite input stops here, before the same-type check. So NaN converted
					// even to double is reported as Overflow, and when forced it becomes the
					// target's default.
					return (forceCoerceDataType ? systemDefaultValue : inputValue, convertFailureReason);
				}
			}

			// A bool converted to bool exits here, before it is rewritten as a short below.
			if (inputValueDataType == toDataTypeObject)
			{
				// If the input value already equals the output value type, early exit.
				// This can happen when loop recursion calls this function the second time
				// to massage an output value to be stored as IConvertible to something
				// like .NET Short or Boolean... problem is, Short and Boolean are not members
				// of the IConvertible type enumeration.
				// If the data type does equal the current runtime declared data type,
				// there is nothing more for us to do.
				return (inputValue, convertFailureReason);
			}

			// Special case: Boolean can look like an integer, just be safe and cast to a short.
			if (inputValue is bool boolInputValue)
			{
				// Rewriting true/false as 1/0 sends bool input down the numeric path. A
				// bool-to-int conversion therefore yields 1 or 0.
				isInputDataType_Numeric = true;
				inputValueDataType = typeof(short);
				inputValue = boolInputValue ? (short)1 : (short)0;
			}


			// A branch that assigns nothing returns this target default with reason None.
			object? convertedValue = systemDefaultValue;

			if (isInputDataType_Numeric)
			{
				// Boot the assumption this is going to be bad.
				bool safeForHandOffDueToConvertedNumericValue = true;

				// Attempt numeric-to-numeric conversion.
				if (isOutputDataType_Numeric)
				{
					try
					{
						// Test if the .NET sees this as a value overflow.
						convertedValue = Convert.ChangeType(inputValue, toDataTypeObject, cultureInfo);

						if (convertedValue is double convertedValueAsDouble)
						{
							if (!double.IsFinite(convertedValueAsDouble))
							{
								safeForHandOffDueToConvertedNumericValue = false;
							}
						}
						if (convertedValue is float convertedValueAsFloat)
						{
							if (!float.IsFinite(convertedValueAsFloat))
							{
								safeForHandOffDueToConvertedNumericValue = false;
							}
						}

						// This sometimes happens with integer types converted to Singles and Doubles that cannot represent the integer exactly.
						if (!safeForHandOffDueToConvertedNumericValue && !forceCoerceDataType)
						{
							convertFailureReason = ConvertFailureReason.Overflow;
						}
					}
					catch
					{
						// This sometimes happens with overflow conditions.
						safeForHandOffDueToConvertedNumericValue = false;

						// Any exception from ChangeType, not just an overflow, is reported as
						// Overflow here.
						if (!forceCoerceDataType)
						{
							convertFailureReason = ConvertFailureReason.Overflow;
						}
					}

					// Error found. Last chance conversion.
					if (!safeForHandOffDueToConvertedNumericValue)
					{
						// Not primed to make an exception.
						convertedValue = forceCoerceDataType ? systemDefaultValue : inputValue;
					}
				}
				else if (toDataTypeObject == typeof(bool))
				{
					// Boolean special case: number to Boolean.
					try
					{
						// The number goes through double before the zero test, so any non-zero
						// value, fractional or large, gives true.
						convertedValue = Convert.ToDouble(inputValue, cultureInfo) != 0;
					}
					catch
					{
						// There was an error during the type conversion process.
						safeForHandOffDueToConvertedNumericValue = false;

						if (!forceCoerceDataType)
						{
							convertFailureReason = ConvertFailureReason.NotConvertible;
						}

						// Error found. Last chance conversion.
						if (!safeForHandOffDueToConvertedNumericValue)
						{
							// Not primed to make an exception.
							convertedValue = forceCoerceDataType ? systemDefaultValue : inputValue;
						}
					}

				}
			}
			else
			{
				// Attempt string-to-number conversion
				if (inputValue is string stringInputValue)
				{
					if (string.IsNullOrWhiteSpace(stringInputValue))
					{
						convertedValue = null;
					}
					else if (toDataTypeObject == typeof(bool))
					{
						// Boolean special case: string to Boolean. Check against values we intend to present, i.e. localized strings.
						convertedValue = string.Equals(stringInputValue, bool.TrueString, StringComparison.OrdinalIgnoreCase)
							|| string.Equals(stringInputValue, TrueValueDescription, StringComparison.OrdinalIgnoreCase)
							|| string.Equals(stringInputValue, YesValueDescription, StringComparison.OrdinalIgnoreCase);
					}
					else if (isOutputDataType_Numeric)
					{
						// General case of converting string to number.
						if (double.TryParse(stringInputValue, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, cultureInfo, out var units))
						{
							// Delegate work to the superior DataType-DataType converter.
							(convertedValue, convertFailureReason) = ConvertObjectValueImpl(units, toDataTypeObject, forceCoerceDataType, null);
						}
						else
						{
							if (!forceCoerceDataType)
							{
								convertFailureReason = ConvertFailureReason.NotConvertible;
							}

							convertedValue = forceCoerceDataType ? systemDefaultValue : inputValue;
						}
					}
				}
				else
				{
					if (!forceCoerceDataType)
					{
						convertFailureReason = ConvertFailureReason.NotConvertible;
					}

					// No basis for type conversion. Just return the system default.
					convertedValue = forceCoerceDataType ? systemDefaultValue : inputValue;
				}
			}

			return (convertedValue, convertFailureReason);
		}

		private static object SystemDefaultValue(Type dataTypeObject)
		{
			if (dataTypeObject == typeof(int))
			{
				return default(int);
			}
			else if (dataTypeObject == typeof(short))
			{
				return default(short);
			}
			else if (dataTypeObject == typeof(double))
			{
				return default(double);
			}
			else if (dataTypeObject == typeof(float))
			{
				return default(float);
			}
			if (dataTypeObject == typeof(bool))
			{
				return default(bool);
			}
			else if (dataTypeObject == typeof(string))
			{
				return default(string);
			}
			else if (dataTypeObject == typeof(DateTime))
			{
				// The DateTime default is 08:00 on the current local date, so it differs from day
				// to day.
				return DateTime.Today.Add(new TimeSpan(hours: 8, minutes: 0, seconds: 0));
			}

			return null;
		}

		public static string ConvertUnitsDomainEnumValueToLocalizedString(UnitsDomain unitsDomain)
		{
			// A domain not in the map yields an empty string, never null.
			if (!GetUnitsDomainEnumValueToLocalizedStringDictionary().TryGetValue(unitsDomain, out string value))
				value = string.Empty;
			return value;
		}

		public static bool IsValueType(object obj)
		{
			return obj != null && obj.GetType().IsValueType;
		}
		private static bool AreAllNullXmlNodes(XmlNode[]? nodes)
		{
			if (nodes == null)
			{
				return true;
			}

			// An empty array also counts as all-nil.
			return nodes.All(IsNullXmlNode);
		}

		/// <summary>
		/// WPF DataBinding OneWay syncronization will send us XmlNode boxes of null XML, which we then need to freebase and unbox.
		/// </summary>
		/// <param name="node">XmlNode candidate</param>
		/// <returns>true if the XmlNode is empty or whitespace (actually marked as NIL). false, otherwise.</returns>
		private static bool IsNullXmlNode(XmlNode node) => node == null || node.OuterXml == @"xsi:nil=""true""";

		public static bool HasValue(object? value)
		{
			// No value means any of: null, DBNull, UnsetValue, a nil XML node, an array of only
			// nil nodes, or a blank string.
			return value != null && !ReferenceEquals(value, DBNull.Value) && !ReferenceEquals(value, DependencyProperty.UnsetValue) &&
				(value is not XmlNode xmlNode || !IsNullXmlNode(xmlNode)) &&
				(value is not XmlNode[] xmlNodes || !AreAllNullXmlNodes(xmlNodes)) &&
				(value is not string stringValue || !string.IsNullOrWhiteSpace(stringValue));
		}

		/// <summary>
		/// VT_BOOL, VT_DATE and VT_BSTR are not counted as numeric.
		/// </summary>
		public static bool IsVarEnumNumeric(VarEnum vt) => new[]
			{
				VarEnum.VT_I2, VarEnum.VT_I4, VarEnum.VT_R4, VarEnum.VT_R8, VarEnum.VT_CY, VarEnum.VT_DECIMAL, VarEnum.VT_I1,
				VarEnum.VT_UI1, VarEnum.VT_UI2, VarEnum.VT_UI4, VarEnum.VT_I8, VarEnum.VT_UI8, VarEnum.VT_INT, VarEnum.VT_UINT
			}.Contains(vt);

		/// <summary>
		/// Only these six types take the numeric path. Input such as byte or long gets there, but
		/// byte or uint input is treated as non-numeric and is reported as NotConvertible.
		/// </summary>
		public static bool IsDataTypeNumeric(Type dataTypeObject) => new[] { typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(decimal) }.Contains(dataTypeObject);
		/// <summary>
		/// Gets a localized collection relating <see cref="UnitsDomain"/> values to a localized string.
		/// </summary>
		public static Dictionary<UnitsDomain, string> GetUnitsDomainEnumValueToLocalizedStringDictionary() => new Dictionary<UnitsDomain, string>()
		{
			{ UnitsDomain.Other, UnitsDomainOther },
			{ UnitsDomain.Time, UnitsDomainTime },
			{ UnitsDomain.Distance, UnitsDomainDistance },
			{ UnitsDomain.Speed, UnitsDomainSpeed }
		};

		/// <summary>
		/// Gets a localized collection relating the localized string of <see cref="UnitsDomain"/> values to the actual <see cref="UnitsDomain"/> value..
		/// </summary>
		public static Dictionary<string, UnitsDomain> GetUnitsDomainLocalizedStringToEnumValueDictionary() => GetReversedDictionary(GetUnitsDomainEnumValueToLocalizedStringDictionary());

		/// <summary>
		/// Gets a localized collection relating <see cref="esriNetworkForwardStarBacktrack"/> values to a localized string.
		/// </summary>
		public static Dictionary<esriNetworkForwardStarBacktrack, string> GetAllowedUTurnTypeEnumValueToLocalizedStringDictionary() => new Dictionary<esriNetworkForwardStarBacktrack, string>()
		{
			{ esriNetworkForwardStarBacktrack.esriNFSBNoBacktrack, AllowedUTurnTypeNone },
			{ esriNetworkForwardStarBacktrack.esriNFSBAllowBacktrack, AllowedUTurnTypeAll },
			{ esriNetworkForwardStarBacktrack.esriNFSBAtDeadEndsOnly, AllowedUTurnTypeDeadEnds },
			{ esriNetworkForwardStarBacktrack.esriNFSBAtDeadEndsAndIntersections, AllowedUTurnTypeIntersectionsAndDeadEnds }
		};

		/// <summary>
		/// Gets a localized collection relating the localized string of <see cref="esriNetworkForwardStarBacktrack"/> values to the actual <see cref="esriNetworkForwardStarBacktrack"/> value.
		/// </summary>
		public static Dictionary<string, esriNetworkForwardStarBacktrack> GetAllowedUTurnTypeLocalizedStringToEnumValueDictionary() => GetReversedDictionary(GetAllowedUTurnTypeEnumValueToLocalizedStringDictionary());

		private static Dictionary<string, string> GetBasicXMLEntityReferenceToCharacterDictionary() => new Dictionary<string, string>()
		{
			{ @"&lt;", "<" },
			{ @"&gt;", ">" },
			{ @"&quot;", "\"" },
			{ @"&apos;", "'" },
			{ @"&amp;", "&" }
		};

		/// <summary>
		/// Each pair is applied to the whole string in turn, so the output of one replacement can
		/// match a later key. A null map leaves the string unchanged.
		/// </summary>
		private static string? SearchAndReplace(string? s, Dictionary<string, string>? d) => s == null ? null : d?.Aggregate(s, (current, pair) => current.Replace(pair.Key, pair.Value ?? string.Empty)) ?? s;

		private static Dictionary<string, string> GetCharacterToBasicXMLEntityReferenceDictionary() => GetReversedDictionary(GetBasicXMLEntityReferenceToCharacterDictionary());

		/// <summary>
		/// Since I'm not sure the order of the data retrieved from a dictionary is necessarily of the same order as when I reversed it, I went ahead and performed the reversal operations for these dictionaries in code instead of typing in the entire dictionary in reverse manually.
		/// </summary>
		public static Dictionary<TV, TK> GetReversedDictionary<TK, TV>(Dictionary<TK, TV> kvd) => kvd.GroupBy(kvp => kvp.Value).ToDictionary(g => g.Key, g => g.Select(kvp => kvp.Key).FirstOrDefault());

		/// <summary>
		/// The ampersand is escaped first and then dropped from the map. Otherwise the "&amp;"
		/// inside "&amp;lt;" would be escaped a second time. Example: "a&lt;b&amp;c" becomes
		/// "a&amp;amp;b&amp;amp;c" after the first step, then "a&amp;lt;b&amp;amp;c".
		/// </summary>
		public static string? EncodeXmlValue(string? input) => SearchAndReplace(input?.Replace("&", "&amp;"), GetCharacterToBasicXMLEntityReferenceDictionary().Where(pair => pair.Key != "&").ToDictionary(pair => pair.Key, pair => pair.Value));

		/// <summary>
		/// Replacements run in map order, so "&amp;amp;" is decoded last, after the other
		/// entities. Example: "&amp;amp;lt;" decodes to "&amp;lt;", not to "&lt;".
		/// </summary>
		public static string? DecodeXmlValue(string? input) => SearchAndReplace(input, GetBasicXMLEntityReferenceToCharacterDictionary());

		/// <summary>
		/// Throws for value converters that only support one-way binding.
		/// </summary>
		public static object? ThrowConvertBackNotSupported(IValueConverter converter)
		{
			if (converter == null)
			{
				throw new ArgumentNullException();
			}

			// This always throws. The return type only lets a ConvertBack body be written as a
			// single return statement.
			throw new NotSupportedException(converter.GetType().Name + " is a OneWay value converter.");
		}

		public static object?[] ThrowConvertBackNotSupported(IMultiValueConverter converter)
		{
			if (converter == null)
			{
				throw new ArgumentNullException();
			}

			throw new NotSupportedException(converter.GetType().Name + " is a OneWay multi-value converter.");
		}
	}
}
