/*
 * Turns network analysis enum values into localized display text, tooltip text, image resource
 * keys and images, and parses localized display text back into enum values. Most enums follow one
 * pattern: a switch reads a resource string for each member, a private builder assembles a key
 * fragment (empty or null when there is none), a key method hands that fragment and a size
 * descriptor to NAImageResourceHelper, and an image method looks the finished key up. Parsers
 * compare their input against the same resource strings the text methods return, so only text
 * matching the current resources parses. Nested IValueConverter classes, exposed through
 * AccessNestedInXAML_ properties, let XAML bindings reach the one-way name lookups. The only
 * class-level state is one constant key prefix used by the waste collection images.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Symbology;
using ArcGIS.Desktop.Mapping;


namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
	internal static partial class NAEnumConverter
	{
		/// <summary>
		/// Names the time reference support flags: Undefined (no flag) shows as empty text, the others by
		/// their flag names, combined flags joined (no resource strings name them).
		/// </summary>
		internal static string TimeReferenceSupportFlagToLocalizedName(NATimeReferenceSupportFlag flag)
		{
			// Enum.ToString does not depend on culture, so these names are the enum member
			// identifiers and not translated text. A value that matches no member or combination
			// of members prints as its number.
			return flag == NATimeReferenceSupportFlag.Undefined ? string.Empty : flag.ToString();
		}

		// ------------------------ Generic helper subroutines ---------------------

		/// <summary>
		/// Converts an object to an enum, returning a bool to indicate success.
		/// </summary>
		/// <remarks>Compares against both the enum type and the enum's string representation.</remarks>
		internal static bool TryConvertToEnum<TEnum>(object o, out TEnum value)
			where TEnum : struct, IConvertible
		{
			// The out parameter has to be set on every return path, so it is set first. On every
			// failure the caller sees default(TEnum).
			value = default(TEnum);

			// The IsEnum test is needed because the struct, IConvertible constraint also admits
			// types such as int and double. For those types, and for null input, the method
			// returns false without trying to parse.
			if (!typeof (TEnum).IsEnum || (o == null))
			{
				return false;
			}

			// A value whose runtime type is exactly TEnum is simply unboxed. A boxed value of the
			// enum's underlying type, such as a boxed int, fails this test and falls through to
			// the string parse.
			if (o.GetType() == typeof (TEnum))
			{
				value = (TEnum) o;
				return true;
			}

			// This Enum.TryParse overload matches member names case-sensitively and also accepts
			// comma-separated flag names and numeric strings. A numeric string such as "42"
			// succeeds even when 42 names no member, so value can hold a number outside the
			// declared members.
			return Enum.TryParse(o.ToString(), out value);
		}

		/// <summary>
		/// Converts an object to an enum if possible. If an exact conversion isn't possible, returns the default enum value for TEnum.
		/// </summary>
		/// <remarks>Compares against both the enum type and the enum's string representation.</remarks>
		internal static TEnum ConvertToEnum<TEnum>(object o)
			where TEnum : struct, IConvertible
		{
			TEnum value;

			// Because failure returns default(TEnum), a caller cannot tell input that could not be
			// converted from input that really converted to the zero value. Call TryConvertToEnum
			// when that difference matters.
			return TryConvertToEnum(o, out value) ? value : default(TEnum);
		}

		/// <summary>
		/// Converts a managed enum value into its native equivalent enum type
		/// </summary>
		internal static T ConvertToNativeEnumValue<F, T>(F fromEnumValue) where F : Enum
		                                                                  where T : Enum
		{
			// With an offset of -1, a source member whose integer value is 3 becomes the target
			// member whose integer value is 2.
			return ConvertEnumValue<F, T>(fromEnumValue, -1);
		}

		/// <summary>
		/// Converts a native enum value into its managed equivalent enum
		/// </summary>
		internal static T ConvertToManagedEnumValue<F, T>(F fromEnumValue) where F : Enum
		                                                                   where T : Enum
		{
			// The +1 offset is the inverse of ConvertToNativeEnumValue: 2 maps back to 3. A value
			// converted one way and then back comes out unchanged.
			return ConvertEnumValue<F, T>(fromEnumValue, +1);
		}

		/// <summary>
		/// Internal helper routines to convert between native and managed enum values (and vice versa).
		/// </summary>
		internal static T ConvertEnumValue<F, T>(F fromEnumValue, int offset)
			where F : Enum
			where T : Enum
		{
			// Convert.ToInt32 reads the enum's integral value through IConvertible. An underlying
			// value too large for an int, such as a big ulong, throws OverflowException at this
			// point.
			int iValue = Convert.ToInt32(fromEnumValue);
			// The boxed int is unboxed directly to T, which requires T's underlying type to be
			// int; for any other underlying type the cast throws InvalidCastException. Nothing
			// checks that the shifted number names a member of T.
			return (T) (object) (iValue + offset);
		}

		/// <summary>
		/// A static entry point that XAML can reference. It builds a new converter on every read;
		/// the converter keeps no state, so every instance behaves the same.
		/// </summary>
		public static NASharedSymbologyUpdateModeTypeToLocalizedNameConverter AccessNestedInXAML_NASharedSymbologyUpdateModeTypeToLocalizedNameConverter
		{
			get { return new NASharedSymbologyUpdateModeTypeToLocalizedNameConverter(); }
		}

		public sealed class NASharedSymbologyUpdateModeTypeToLocalizedNameConverter : IValueConverter
		{
			#region Implementation of IValueConverter

			public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
			{
				// When ConverterHelper.HasValue rejects the value, the converter returns
				// DependencyProperty.UnsetValue. WPF then treats the binding as having produced no
				// value and uses its FallbackValue or the property default.
				if (!ConverterHelper.HasValue(value))
				{
					return DependencyProperty.UnsetValue;
				}

				int valueInt;

				// An int is used as it is. Any other type goes through Convert.ToInt32 with the
				// binding culture, so the string "1" or a boxed enum value also works.
				if (value is int)
				{
					valueInt = (int) value;
				}
				else
				{
					try
					{
						valueInt = System.Convert.ToInt32(value, cultureInfo);
					}
					catch
					{
						// Any conversion failure, such as non-numeric text, a number too large for
						// int, or a type without IConvertible, is caught and returned to WPF as
						// UnsetValue instead of being thrown into the binding engine.
						return DependencyProperty.UnsetValue;
					}
				}

				// The cast to the enum never fails. An integer that matches no member reaches the
				// switch, takes the default branch and comes back as empty text.
				return
					NASharedSymbologyUpdateModeTypeToLocalizedName(
					                                               (NASharedSymbologyUpdateModeType) valueInt);
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
			{
				// ConvertBack hands off to ConverterHelper.ThrowConvertBackNotSupported. No label
				// is ever mapped back to an enum value, so use these converters only in one-way
				// bindings.
				return ConverterHelper.ThrowConvertBackNotSupported(this);
			}

			#endregion

			#region Localized value conversion

			public static string NASharedSymbologyUpdateModeTypeToLocalizedName(
				NASharedSymbologyUpdateModeType naSharedSymbologyUpdateModeType)
			{
				string rValue;

				// Unlike most lookups in this class, these labels come from
				// NetworkAnalystLayerRendererRes and not NAEnumConverterRes. Values not listed get
				// empty text.
				switch (naSharedSymbologyUpdateModeType)
				{
					case NASharedSymbologyUpdateModeType.ResetSymbology:
						rValue = NetworkAnalystLayerRendererRes.NASharedSymbologyPane_UpdateMode_ResetSymbology;
						break;
					case NASharedSymbologyUpdateModeType.SynchronizeSymbology:
						rValue = NetworkAnalystLayerRendererRes.NASharedSymbologyPane_UpdateMode_SynchronizeSymbology;
						break;
					case NASharedSymbologyUpdateModeType.ResetLabelClassCollections:
						rValue = NetworkAnalystLayerRendererRes.NASharedSymbologyPane_UpdateMode_ResetLabelClassCollections;
						break;
					default:
						rValue = string.Empty;
						break;
				}

				return rValue;
			}

			#endregion
		}

		/// <summary>
		/// Same factory shape as the update mode property above: every read returns a new,
		/// stateless converter for XAML to use.
		/// </summary>
		public static NASharedSymbologyColorUsageTypeToLocalizedNameConverter
			AccessNestedInXAML_NASharedSymbologyColorUsageTypeToLocalizedNameConverter
		{
			get { return new NASharedSymbologyColorUsageTypeToLocalizedNameConverter(); }
		}

		public sealed class NASharedSymbologyColorUsageTypeToLocalizedNameConverter : IValueConverter
		{
			#region Implementation of IValueConverter

			/// <summary>
			/// Uses the same input coercion as the update mode converter. Ints pass straight
			/// through, other values are converted with the binding culture, and anything that
			/// cannot be converted becomes UnsetValue.
			/// </summary>
			public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
			{
				if (!ConverterHelper.HasValue(value))
				{
					return DependencyProperty.UnsetValue;
				}

				int valueInt;

				if (value is int)
				{
					valueInt = (int) value;
				}
				else
				{
					try
					{
						valueInt = System.Convert.ToInt32(value, cultureInfo);
					}
					catch
					{
						return DependencyProperty.UnsetValue;
					}
				}

				// This converter and the description converter below cast the same int to
				// NASharedSymbologyColorUsageType. The only difference is that this one returns
				// the short resource string and the other the _Verbose one.
				return
					NASharedSymbologyColorUsageTypeToLocalizedName(
					                                               (NASharedSymbologyColorUsageType) valueInt);
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
			{
				return ConverterHelper.ThrowConvertBackNotSupported(this);
			}

			#endregion

			#region Localized value conversion

			public static string NASharedSymbologyColorUsageTypeToLocalizedName(
				NASharedSymbologyColorUsageType naSharedSymbologyColorUsageType)
			{
				string rValue;

				// Only SingleRepresentativeColor and OneToManyColorRotation have labels. Any other
				// value, including one cast from an unmatched integer, gives empty text.
				switch (naSharedSymbologyColorUsageType)
				{
					case NASharedSymbologyColorUsageType.SingleRepresentativeColor:
						rValue =
							NetworkAnalystLayerRendererRes
								.NASharedSymbologyPane_UpdateMode_ResetSymbology_SharedColorUsageType_RepresentativeColor;
						break;
					case NASharedSymbologyColorUsageType.OneToManyColorRotation:
						rValue =
							NetworkAnalystLayerRendererRes
								.NASharedSymbologyPane_UpdateMode_ResetSymbology_SharedColorUsageType_OneToManyColors;
						break;
					default:
						rValue = string.Empty;
						break;
				}

				return rValue;
			}

			#endregion
		}

		public static NASharedSymbologyColorUsageTypeToLocalizedDescriptionConverter
			AccessNestedInXAML_NASharedSymbologyColorUsageTypeToLocalizedDescriptionConverter
		{
			get { return new NASharedSymbologyColorUsageTypeToLocalizedDescriptionConverter(); }
		}

		public sealed class NASharedSymbologyColorUsageTypeToLocalizedDescriptionConverter : IValueConverter
		{
			#region Implementation of IValueConverter

			public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
			{
				// Same input handling as the two converters above: null or no value, or an input
				// that cannot be converted to int, returns UnsetValue instead of a string.
				if (!ConverterHelper.HasValue(value))
				{
					return DependencyProperty.UnsetValue;
				}

				int valueInt;

				if (value is int)
				{
					valueInt = (int) value;
				}
				else
				{
					try
					{
						valueInt = System.Convert.ToInt32(value, cultureInfo);
					}
					catch
					{
						return DependencyProperty.UnsetValue;
					}
				}

				return
					NASharedSymbologyColorUsageTypeToLocalizedDescription(
					                                                      (NASharedSymbologyColorUsageType) valueInt);
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
			{
				return ConverterHelper.ThrowConvertBackNotSupported(this);
			}

			#endregion

			#region Localized value conversion

			public static string NASharedSymbologyColorUsageTypeToLocalizedDescription(
				NASharedSymbologyColorUsageType naSharedSymbologyColorUsageType)
			{
				string rValue;

				// Returns the _Verbose resource text for each color usage. Keep its cases in step
				// with NASharedSymbologyColorUsageTypeToLocalizedName so that every label has a
				// matching description.
				switch (naSharedSymbologyColorUsageType)
				{
					case NASharedSymbologyColorUsageType.SingleRepresentativeColor:
						rValue =
							NetworkAnalystLayerRendererRes
								.NASharedSymbologyPane_UpdateMode_ResetSymbology_SharedColorUsageType_RepresentativeColor_Verbose;
						break;
					case NASharedSymbologyColorUsageType.OneToManyColorRotation:
						rValue =
							NetworkAnalystLayerRendererRes
								.NASharedSymbologyPane_UpdateMode_ResetSymbology_SharedColorUsageType_OneToManyColors_Verbose;
						break;
					default:
						rValue = string.Empty;
						break;
				}

				return rValue;
			}

			#endregion
		}

		// ------------------------ NDElementType ---------------------

		public static NDElementTypeToLocalizedNameConverter AccessNestedInXAML_NDElementTypeToLocalizedNameConverter
		{
			get { return new NDElementTypeToLocalizedNameConverter(); }
		}

		public sealed class NDElementTypeToLocalizedNameConverter : IValueConverter
		{
			#region Implementation of IValueConverter

			public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
			{
				// Same int coercion and UnsetValue fallback as the other converters. In addition,
				// this one reads ConverterParameter to choose between singular and plural wording.
				if (!ConverterHelper.HasValue(value))
				{
					return DependencyProperty.UnsetValue;
				}

				int valueInt;

				if (value is int)
				{
					valueInt = (int) value;
				}
				else
				{
					try
					{
						valueInt = System.Convert.ToInt32(value, cultureInfo);
					}
					catch
					{
						return DependencyProperty.UnsetValue;
					}
				}

				// The element type is settled before the parameter is read. The parameter only
				// picks the wording and never changes which type is named.
				NDElementType ndElementType = (NDElementType) valueInt;

				bool usePluralName = false;

				// ConverterParameter can be a single value or an object[]. From an array only the
				// first element is used; an empty array, or a first element with no value, leaves
				// the name singular.
				if (ConverterHelper.HasValue(parameter))
				{
					object param = null;
					object[] paramArray = parameter as object[];
					if (paramArray != null)
					{
						if (paramArray.Length > 0)
						{
							param = paramArray[0];
						}
					}
					else
					{
						param = parameter;
					}

					if (ConverterHelper.HasValue(param))
					{
						// A bool is used directly. Anything else goes through Convert.ToBoolean
						// with the binding culture, so "True" in any letter case or a nonzero
						// number selects the plural. Text such as "yes" throws, and the catch
						// falls back to singular.
						if (param is bool)
						{
							usePluralName = (bool) param;
						}
						else
						{
							try
							{
								usePluralName = System.Convert.ToBoolean(param, cultureInfo);
							}
							catch
							{
								usePluralName = false;
							}
						}
					}
				}

				return ElementTypeToLocalizedName(ndElementType, usePluralName);
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
			{
				return ConverterHelper.ThrowConvertBackNotSupported(this);
			}

			#endregion

			#region Localized value conversion

			public static string ElementTypeToLocalizedName(NDElementType eltType, bool usePluralName = false)
			{
				// retValue starts empty and neither switch has a default. Element types other than
				// Edge, Junction and Turn therefore give empty text in both singular and plural
				// form.
				string retValue = string.Empty;

				// The plural branch returns early, so the singular switch below runs only when
				// usePluralName is false.
				if (usePluralName)
				{
					switch (eltType)
					{
						case NDElementType.Edge:
							retValue = NetworkElementsExploreDockPaneViewRes.NetworkElementTypeEdgePlural;
							break;
						case NDElementType.Junction:
							retValue = NetworkElementsExploreDockPaneViewRes.NetworkElementTypeJunctionPlural;
							break;
						case NDElementType.Turn:
							retValue = NetworkElementsExploreDockPaneViewRes.NetworkElementTypeTurnPlural;
							break;
					}
					return retValue;
				}

				switch (eltType)
				{
					case NDElementType.Edge:
						retValue = NetworkElementsExploreDockPaneViewRes.NetworkElementTypeEdge;
						break;
					case NDElementType.Junction:
						retValue = NetworkElementsExploreDockPaneViewRes.NetworkElementTypeJunction;
						break;
					case NDElementType.Turn:
						retValue = NetworkElementsExploreDockPaneViewRes.NetworkElementTypeTurn;
						break;
				}
				return retValue;
			}

			#endregion
		}

		// ------------------------ NDDataSourceType ---------------------

		private static string NDDataSourceTypeToBaseImageResourceKey(
				NDDataSourceType dataSourceType)
		{
			// Builds the first part of a data source image key as "NetworkDataSourceType" plus a
			// suffix. For example, Portal gives "NetworkDataSourceTypePortalService" and AGOL
			// gives "NetworkDataSourceTypeAGOService".
			const string baseResourceKeyPrefix = "NetworkDataSourceType";
			string dsTypeSuffix;

			switch (dataSourceType)
			{
				case NDDataSourceType.Undefined:
				case NDDataSourceType.None:
					dsTypeSuffix = string.Empty;
					break;
				case NDDataSourceType.AGOL:
					dsTypeSuffix = "AGOService";
					break;
				case NDDataSourceType.Portal:
					dsTypeSuffix = "PortalService";
					break;
				case NDDataSourceType.Geodatabase:
					dsTypeSuffix = "Geodatabase";
					break;
				// Enterprise uses the same "Geodatabase" suffix as Geodatabase, so both source
				// types resolve to the same image.
				case NDDataSourceType.Enterprise:
					dsTypeSuffix = "Geodatabase";
					break;
				default:
					dsTypeSuffix = string.Empty;
					break;
			}

			string resourceKey = dsTypeSuffix;

			// Undefined, None and values not listed have no suffix. They return empty text instead
			// of the bare prefix.
			if (!string.IsNullOrEmpty(resourceKey))
			{
				return baseResourceKeyPrefix + resourceKey;
			}

			return string.Empty;
		}
		internal static string NDDataSourceTypeToImageResourceKey(
							NDDataSourceType dataSourceType, bool isAdornment, int size = 32)
		{
			// The key is built in this order: base key, then an optional "Adornment" suffix, then
			// whatever GetImageResourceKey adds for the size. Geodatabase with isAdornment true
			// gives "NetworkDataSourceTypeGeodatabaseAdornment" before the size part is added.
			string resourceKey = NDDataSourceTypeToBaseImageResourceKey(dataSourceType);

			// The adornment suffix is skipped when the base key is empty, so a type with no image
			// never becomes the key "Adornment".
			if (isAdornment && !string.IsNullOrWhiteSpace(resourceKey))
			{
				resourceKey += "Adornment";
			}

			// The pixel size (32 by default) is turned into a text descriptor by
			// NAImageResourceHelper before it is joined to the key. An empty base key is still
			// passed on to GetImageResourceKey.
			string sizeDescriptor = NAImageResourceHelper.GetSizeDescriptor(size);
			string fullResourceKey = NAImageResourceHelper.GetImageResourceKey(resourceKey, sizeDescriptor);
			return fullResourceKey;
		}

		internal static System.Windows.Media.ImageSource NDDataSourceTypeToImage(
				NDDataSourceType ndDataSourceType, bool isAdornment, int size = 32)
		{
			// Combines building the key and looking up the resource. The result is whatever
			// FindResourceImage returns for that key.
			return NAImageResourceHelper.FindResourceImage(
					NDDataSourceTypeToImageResourceKey(ndDataSourceType, isAdornment, size));
		}

		// ------------------------ NDDataSourceType ---------------------

		public static NDDataSourceTypeToLocalizedNameConverter
			AccessNestedInXAML_NDDataSourceTypeToLocalizedNameConverter
		{
			get { return new NDDataSourceTypeToLocalizedNameConverter(); }
		}

		public sealed class NDDataSourceTypeToLocalizedNameConverter : IValueConverter
		{
			#region Implementation of IValueConverter

			public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
			{
				// Same coercion as the other converters. Null or no value, or an input that cannot
				// be converted, returns UnsetValue.
				if (!ConverterHelper.HasValue(value))
				{
					return DependencyProperty.UnsetValue;
				}

				int valueInt;

				if (value is int)
				{
					valueInt = (int) value;
				}
				else
				{
					try
					{
						valueInt = System.Convert.ToInt32(value, cultureInfo);
					}
					catch
					{
						return DependencyProperty.UnsetValue;
					}
				}

				// Any int is cast to NDDataSourceType without a range check. Values that match no
				// member come back as empty text from ToLocalizedName.
				return ToLocalizedName((NDDataSourceType) valueInt);
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
			{
				return ConverterHelper.ThrowConvertBackNotSupported(this);
			}

			#endregion

			#region Localized value conversion

			internal static string ToLocalizedName(NDDataSourceType ndDataSourceType)
			{
				// Undefined gives empty text, while None has its own label. Values outside the
				// listed cases keep the initial empty string because the switch has no default.
				string retVal = string.Empty;

				switch (ndDataSourceType)
				{
					case NDDataSourceType.Undefined:
						retVal = string.Empty;
						break;
					case NDDataSourceType.None:
						retVal = NAEnumConverterRes.NDDataSource_Type_None;
						break;
					case NDDataSourceType.AGOL:
						retVal = NAEnumConverterRes.NDDataSource_Type_AGOL;
						break;
					case NDDataSourceType.Portal:
						retVal = NAEnumConverterRes.NDDataSource_Type_Portal;
						break;
					case NDDataSourceType.Geodatabase:
						retVal = NAEnumConverterRes.NDDataSource_Type_Geodatabase;
						break;
					case NDDataSourceType.Enterprise:
						retVal = NAEnumConverterRes.NDDataSource_Type_Enterprise;
						break;
				}

				return retVal;
			}

			#endregion
		}

		// ------------------- ParseNDataSourceType -------------------

		internal static NDDataSourceType ParseNDataSourceType(string ndDataSourceTypeName)
		{
			// This is the inverse of ToLocalizedName. It compares the text against each localized
			// data source label in turn, ignoring case under invariant rules, and returns the
			// first match.
			if (string.IsNullOrEmpty(ndDataSourceTypeName))
			{
				return NDDataSourceType.Undefined;
			}

			NDDataSourceType retVal = NDDataSourceType.Undefined;

			// The tests run in the order None, AGOL, Portal, Geodatabase, Enterprise, and each is
			// a whole-string equality test. The order only matters if two labels were equal
			// ignoring case; the earlier type would then win. No match leaves Undefined.
			if (ndDataSourceTypeName
				.Equals(NAEnumConverterRes.NDDataSource_Type_None, StringComparison.InvariantCultureIgnoreCase))
			{
				retVal = NDDataSourceType.None;
			}
			else
			{
				if (ndDataSourceTypeName
					.Equals(NAEnumConverterRes.NDDataSource_Type_AGOL, StringComparison.InvariantCultureIgnoreCase))
				{
					retVal = NDDataSourceType.AGOL;
				}
				else
				{
					if (ndDataSourceTypeName
						.Equals(NAEnumConverterRes.NDDataSource_Type_Portal, StringComparison.InvariantCultureIgnoreCase))
					{
						retVal = NDDataSourceType.Portal;
					}
					else
					{
						if (ndDataSourceTypeName
							.Equals(NAEnumConverterRes.NDDataSource_Type_Geodatabase,
								StringComparison.InvariantCultureIgnoreCase))
						{
							retVal = NDDataSourceType.Geodatabase;
						}
						else
						{
							// ReSharper disable once RedundantIfElseBlock
							if (ndDataSourceTypeName.Equals(NAEnumConverterRes.NDDataSource_Type_Enterprise, StringComparison.InvariantCultureIgnoreCase))
							{
								retVal = NDDataSourceType.Enterprise;
							}
						}
					}
				}
			}
			return retVal;
		}

		#region NDAttributeUnitsType manipulation

		internal static string UnitDomainToString(NDAttributeUnitsDomainType unitDomainType)
		{
			string unitsDomainName;

			// Undefined is the only domain that gives empty text. None and any domain not listed
			// both use the "other" label, so the result cannot tell them apart.
			switch (unitDomainType)
			{
				case NDAttributeUnitsDomainType.Undefined:
					unitsDomainName = string.Empty;
					break;
				case NDAttributeUnitsDomainType.None:
					unitsDomainName = NAEnumConverterRes.UnitDomainOther;
					break;
				case NDAttributeUnitsDomainType.Time:
					unitsDomainName = NAEnumConverterRes.UnitDomainTime;
					break;
				case NDAttributeUnitsDomainType.Length:
					unitsDomainName = NAEnumConverterRes.UnitDomainDistance;
					break;
				case NDAttributeUnitsDomainType.Speed:
					unitsDomainName = NAEnumConverterRes.UnitDomainSpeed;
					break;
				default:
					unitsDomainName = NAEnumConverterRes.UnitDomainOther;
					break;
			}

			return unitsDomainName;
		}

		internal static string UnitTypeToString(NDAttributeUnitsType unitType)
		{
			string unitsName;

			// Each unit has its own resource label except Unknown and values not listed, which
			// share the "other" label. Undefined alone gives empty text.
			switch (unitType)
			{
				case NDAttributeUnitsType.Undefined:
					unitsName = string.Empty;
					break;
				case NDAttributeUnitsType.Seconds:
					unitsName = NAEnumConverterRes.UnitNameSeconds;
					break;
				case NDAttributeUnitsType.Minutes:
					unitsName = NAEnumConverterRes.UnitNameMinutes;
					break;
				case NDAttributeUnitsType.Hours:
					unitsName = NAEnumConverterRes.UnitNameHours;
					break;
				case NDAttributeUnitsType.Days:
					unitsName = NAEnumConverterRes.UnitNameDays;
					break;
				case NDAttributeUnitsType.Inches:
					unitsName = NAEnumConverterRes.UnitNameInches;
					break;
				case NDAttributeUnitsType.Feet:
					unitsName = NAEnumConverterRes.UnitNameFeet;
					break;
				case NDAttributeUnitsType.Yards:
					unitsName = NAEnumConverterRes.UnitNameYards;
					break;
				case NDAttributeUnitsType.Miles:
					unitsName = NAEnumConverterRes.UnitNameMiles;
					break;
				case NDAttributeUnitsType.NauticalMiles:
					unitsName = NAEnumConverterRes.UnitNameNauticalMiles;
					break;
				case NDAttributeUnitsType.Millimeters:
					unitsName = NAEnumConverterRes.UnitNameMillimeters;
					break;
				case NDAttributeUnitsType.Centimeters:
					unitsName = NAEnumConverterRes.UnitNameCentimeters;
					break;
				case NDAttributeUnitsType.Meters:
					unitsName = NAEnumConverterRes.UnitNameMeters;
					break;
				case NDAttributeUnitsType.Kilometers:
					unitsName = NAEnumConverterRes.UnitNameKilometers;
					break;
				case NDAttributeUnitsType.DecimalDegrees:
					unitsName = NAEnumConverterRes.UnitNameDecimalDegrees;
					break;
				case NDAttributeUnitsType.Decimeters:
					unitsName = NAEnumConverterRes.UnitNameDecimeters;
					break;
				case NDAttributeUnitsType.MilesPerHour:
					unitsName = NAEnumConverterRes.UnitNameMilesPerHour;
					break;
				case NDAttributeUnitsType.KilometersPerHour:
					unitsName = NAEnumConverterRes.UnitNameKilometersPerHour;
					break;
				case NDAttributeUnitsType.Unknown:
					unitsName = NAEnumConverterRes.UnitNameOther;
					break;
				default:
					unitsName = NAEnumConverterRes.UnitNameOther;
					break;
			}

			return unitsName;
		}

		internal static string UnitTypeToAbbreviation(NDAttributeUnitsType unitType)
		{
			string abbreviatedName;

			// Matches UnitTypeToString case for case but returns the abbreviation. When a unit is
			// added, update both switches together so that the name and the abbreviation stay
			// paired.
			switch (unitType)
			{
				case NDAttributeUnitsType.Undefined:
					abbreviatedName = string.Empty;
					break;
				case NDAttributeUnitsType.Seconds:
					abbreviatedName = NAEnumConverterRes.UnitAbbreviationSeconds;
					break;
				case NDAttributeUnitsType.Minutes:
					abbreviatedName = NAEnumConverterRes.UnitAbbreviationMinutes;
					break;
				case NDAttributeUnitsType.Hours:
					abbreviatedName = NAEnumConverterRes.UnitAbbreviationHours;
					break;
				case NDAttributeUnitsType.Days:
					abbreviatedName = NAEnumConverterRes.UnitAbbreviationDays;
					break;
				case NDAttributeUnitsType.Inches:
					abbreviatedName = NAEnumConverterRes.UnitAbbreviationInches;
					break;
				case NDAttributeUnitsType.Feet:
					abbreviatedName = NAEnumConverterRes.UnitAbbreviationFeet;
					break;
				case NDAttributeUnitsType.Yards:
					abbreviatedName = NAEnumConverterRes.UnitAbbreviationYards;
					break;
				case NDAttributeUnitsType.Miles:
					abbreviatedName = NAEnumConverterRes.UnitAbbreviationMiles;
					break;
				case NDAttributeUnitsType.NauticalMiles:
					abbreviatedName = NAEnumConverterRes.UnitAbbreviationNauticalMiles;
					break;
				case NDAttributeUnitsType.Millimeters:
					abbreviatedName = NAEnumConverterRes.UnitAbbreviationMillimeters;
					break;
				case NDAttributeUnitsType.Centimeters:
					abbreviatedName = NAEnumConverterRes.UnitAbbreviationCentimeters;
					break;
				case NDAttributeUnitsType.Meters:
					abbreviatedName = NAEnumConverterRes.UnitAbbreviationMeters;
					break;
				case NDAttributeUnitsType.Kilometers:
					abbreviatedName = NAEnumConverterRes.UnitAbbreviationKilometers;
					break;
				case NDAttributeUnitsType.DecimalDegrees:
					abbreviatedName = NAEnumConverterRes.UnitAbbreviationDecimalDegrees;
					break;
				case NDAttributeUnitsType.Decimeters:
					abbreviatedName = NAEnumConverterRes.UnitAbbreviationDecimeters;
					break;
				case NDAttributeUnitsType.MilesPerHour:
					abbreviatedName = NAEnumConverterRes.UnitAbbreviationMilesPerHour;
					break;
				case NDAttributeUnitsType.KilometersPerHour:
					abbreviatedName = NAEnumConverterRes.UnitAbbreviationKilometersPerHour;
					break;
				case NDAttributeUnitsType.Unknown:
					abbreviatedName = NAEnumConverterRes.UnitAbbreviationOther;
					break;
				default:
					abbreviatedName = NAEnumConverterRes.UnitAbbreviationOther;
					break;
			}

			return abbreviatedName;
		}

		#endregion

		#region NDTravelModeCategory

		#region Convert taravel mode category name to category

		internal static NDTravelModeCategory ParseTravelModeCategoryFromName(string travelModeCategoryName)
		{
			// Matches against the fixed, untranslated names from TravelModeCategoryToNameString,
			// ignoring case, so "walk" and "WALK" both give Walk. Null, empty or unmatched input
			// falls back to Other.
			if (string.IsNullOrEmpty(travelModeCategoryName))
			{
				return NDTravelModeCategory.Other;
			}

			NDTravelModeCategory retCat = NDTravelModeCategory.Other;

			// Enum.GetValues lists members in order of their values, and the loop stops at the
			// first match. Every member without its own case maps to "OTHER", so if several such
			// members exist, the text "OTHER" matches the first of them in that order.
			foreach (var tmc in
				Enum.GetValues(typeof (NDTravelModeCategory)).
					Cast<NDTravelModeCategory>().
					Where(tmc => travelModeCategoryName
						             .Equals(TravelModeCategoryToNameString(tmc),
						                     StringComparison.InvariantCultureIgnoreCase)))
			{
				retCat = tmc;
				break;
			}

			return retCat;
		}

		internal static NDTravelModeCategory ParseTravelModeCategoryFromDisplayName(
				string travelModeCategoryDisplayName)
		{
			if (string.IsNullOrEmpty(travelModeCategoryDisplayName))
			{
				return NDTravelModeCategory.Other;
			}

			NDTravelModeCategory retCat = NDTravelModeCategory.Other;

			// Runs the same search as ParseTravelModeCategoryFromName, but against the localized
			// display names. It recognizes the text that TravelModeCategoryToDisplayNameString
			// produces with the current resources.
			foreach (var tmc in
				Enum.GetValues(typeof (NDTravelModeCategory)).
					Cast<NDTravelModeCategory>().
					Where(tmc => travelModeCategoryDisplayName
						             .Equals(TravelModeCategoryToDisplayNameString(tmc),
						                     StringComparison.InvariantCultureIgnoreCase)))
			{
				retCat = tmc;
				break;
			}

			return retCat;

		}

		internal static string ParseTravelModeCategoryNameToDisplayName(string travelModeCategoryName)
		{
			// Turns a fixed name into its display label. "TRUCK" gives the localized truck label,
			// and an empty or unknown name gives the localized "other" label, because parsing
			// falls back to Other.
			return TravelModeCategoryToDisplayNameString(ParseTravelModeCategoryFromName(travelModeCategoryName));
		}

		internal static string TravelModeCategoryToNameString(NDTravelModeCategory travelModeCategory)
		{
			string found;

			// These upper-case names are constant strings that do not depend on culture, which is
			// why the name parser can match them in any UI language. The default branch covers
			// Other and any member not listed.
			switch (travelModeCategory)
			{
				case NDTravelModeCategory.Automobile:
					found = "AUTOMOBILE";
					break;
				case NDTravelModeCategory.Walk:
					found = "WALK";
					break;
				case NDTravelModeCategory.Truck:
					found = "TRUCK";
					break;
				default:
					found = "OTHER";
					break;
			}

			return found;
		}

		internal static string TravelModeCategoryToDisplayNameString(NDTravelModeCategory travelModeCategory)
		{
			string found;

			// The localized counterpart of TravelModeCategoryToNameString, with the same cases, so
			// both methods map each category to the same slot. Every member not listed shows the
			// "other" label.
			switch (travelModeCategory)
			{
				case NDTravelModeCategory.Automobile:
					found = NAEnumConverterRes.TravelModeCategoryAutomobile;
					break;
				case NDTravelModeCategory.Walk:
					found = NAEnumConverterRes.TravelModeCategoryWalk;
					break;
				case NDTravelModeCategory.Truck:
					found = NAEnumConverterRes.TravelModeCategoryTruck;
					break;
				default:
					found = NAEnumConverterRes.TravelModeCategoryOther;
					break;
			}

			return found;
		}

		#endregion

		#endregion

		#region NARouteStopReorderType

		/// <summary>
		/// Convert route stop reorder type name to NARouteStopReorderType
		/// </summary>
		/// <remarks>
		/// 'Undefined' (NARouteStopReorderType.Undefined)
		/// is returned if 'reorderTypeName' is not recognized as a valid reorder name.
		/// </remarks>
		internal static NARouteStopReorderType ParseRouteStopReorderType(string reorderTypeName)
		{
			// Compares each localized reorder label in turn, ignoring case under invariant rules,
			// in the order None, All, AllButFirstAndLast, AllButFirst, AllButLast. The first equal
			// label decides the result.
			if (string.IsNullOrEmpty(reorderTypeName))
			{
				return NARouteStopReorderType.Undefined;
			}

			NARouteStopReorderType reorderType = NARouteStopReorderType.Undefined;

			if (reorderTypeName
				.Equals(NAEnumConverterRes.RouteStopReorderTypeNone, StringComparison.InvariantCultureIgnoreCase))
			{
				reorderType = NARouteStopReorderType.None;
			}
			else
			{
				if (reorderTypeName
					.Equals(NAEnumConverterRes.RouteStopReorderTypeAll, StringComparison.InvariantCultureIgnoreCase))
				{
					reorderType = NARouteStopReorderType.All;
				}
				else
				{
					// AllButFirstAndLast is tested before AllButFirst and AllButLast. These are
					// whole-string equality tests, so the order only matters if two labels were
					// equal ignoring case.
					if (reorderTypeName
						.Equals(NAEnumConverterRes.RouteStopReorderTypeAllButFirstAndLast,
						        StringComparison.InvariantCultureIgnoreCase))
					{
						reorderType = NARouteStopReorderType.AllButFirstAndLast;
					}
					else
					{
						if (reorderTypeName
							.Equals(NAEnumConverterRes.RouteStopReorderTypeAllButFirst,
							        StringComparison.InvariantCultureIgnoreCase))
						{
							reorderType = NARouteStopReorderType.AllButFirst;
						}
						else
						{
							if (reorderTypeName
								.Equals(NAEnumConverterRes.RouteStopReorderTypeAllButLast,
								        StringComparison.InvariantCultureIgnoreCase))
							{
								reorderType = NARouteStopReorderType.AllButLast;
							}
						}
					}
				}
			}

			return reorderType;
		}

		internal static string RouteStopReorderTypeToString(NARouteStopReorderType reorderType)
		{
			// Undefined and values outside the listed cases both give empty text, the latter
			// because the switch has no default. ParseRouteStopReorderType turns each label back
			// into its member.
			string strReorderType = string.Empty;

			switch (reorderType)
			{
				case NARouteStopReorderType.Undefined:
					strReorderType = string.Empty;
					break;
				case NARouteStopReorderType.None:
					strReorderType = NAEnumConverterRes.RouteStopReorderTypeNone;
					break;
				case NARouteStopReorderType.All:
					strReorderType = NAEnumConverterRes.RouteStopReorderTypeAll;
					break;
				case NARouteStopReorderType.AllButFirstAndLast:
					strReorderType = NAEnumConverterRes.RouteStopReorderTypeAllButFirstAndLast;
					break;
				case NARouteStopReorderType.AllButFirst:
					strReorderType = NAEnumConverterRes.RouteStopReorderTypeAllButFirst;
					break;
				case NARouteStopReorderType.AllButLast:
					strReorderType = NAEnumConverterRes.RouteStopReorderTypeAllButLast;
					break;
			}

			return strReorderType;
		}

		internal static string RouteStopReorderTypeToTooltipString(NARouteStopReorderType reorderType)
		{
			// Same cases as RouteStopReorderTypeToString, but returns the tooltip resource.
			// Undefined and unlisted values give empty text.
			string tipReorderType = string.Empty;

			switch (reorderType)
			{
				case NARouteStopReorderType.Undefined:
					tipReorderType = string.Empty;
					break;
				case NARouteStopReorderType.None:
					tipReorderType = NAEnumConverterRes.RouteStopReorderTypeTooltipNone;
					break;
				case NARouteStopReorderType.All:
					tipReorderType = NAEnumConverterRes.RouteStopReorderTypeTooltipAll;
					break;
				case NARouteStopReorderType.AllButFirstAndLast:
					tipReorderType = NAEnumConverterRes.RouteStopReorderTypeTooltipAllButFirstAndLast;
					break;
				case NARouteStopReorderType.AllButFirst:
					tipReorderType = NAEnumConverterRes.RouteStopReorderTypeTooltipAllButFirst;
					break;
				case NARouteStopReorderType.AllButLast:
					tipReorderType = NAEnumConverterRes.RouteStopReorderTypeTooltipAllButLast;
					break;
			}

			return tipReorderType;
		}

		private static string RouteStopReorderTypeToBaseImageResourceKey(NARouteStopReorderType reorderType)
		{
			// The image key is "RouteStopOrder" plus a suffix. None gives
			// "RouteStopOrderPreserveAll", All gives "RouteStopOrderOptimizeAll" and AllButFirst
			// gives "RouteStopOrderOptimizeAndPreserveFirst".
			const string baseResourceKeyPrefix = "Route" + "StopOrder";
			string reorderTypeSuffix = string.Empty;

			switch (reorderType)
			{
				case NARouteStopReorderType.Undefined:
					reorderTypeSuffix = string.Empty;
					break;
				case NARouteStopReorderType.None:
					reorderTypeSuffix = "PreserveAll";
					break;
				case NARouteStopReorderType.All:
					reorderTypeSuffix = "OptimizeAll";
					break;
				case NARouteStopReorderType.AllButFirstAndLast:
					reorderTypeSuffix = "OptimizeAndPreserveFirstAndLast";
					break;
				case NARouteStopReorderType.AllButFirst:
					reorderTypeSuffix = "OptimizeAndPreserveFirst";
					break;
				case NARouteStopReorderType.AllButLast:
					reorderTypeSuffix = "OptimizeAndPreserveLast";
					break;
			}

			string resourceKey = reorderTypeSuffix;

			// The data source and travel direction builders return empty text when there is no
			// suffix, but this one returns null for Undefined and unlisted values, and that null
			// is passed on to GetImageResourceKey.
			if (!string.IsNullOrEmpty(resourceKey))
			{
				return baseResourceKeyPrefix + resourceKey;
			}

			return null;
		}

		internal static string RouteStopReorderTypeToImageResourceKey(NARouteStopReorderType reorderType,
		                                                              string sizeDescriptor = "Large")
		{
			// The size arrives as a ready descriptor string ("Large" by default) and not as a
			// pixel size, so GetSizeDescriptor is not called here.
			string resourceKey = RouteStopReorderTypeToBaseImageResourceKey(reorderType);

			string fullResourceKey = NAImageResourceHelper.GetImageResourceKey(resourceKey, sizeDescriptor);
			return fullResourceKey;
		}

		internal static System.Windows.Media.ImageSource RouteStopReorderTypeToImage(NARouteStopReorderType reorderType,
		                                                                              string sizeDescriptor = "Large")
		{
			// Combines building the key and looking up the image. Any descriptor text the caller
			// passes goes into the key unchanged.
			return NAImageResourceHelper.FindResourceImage(RouteStopReorderTypeToImageResourceKey(reorderType, sizeDescriptor));
		}

		#endregion

		#region NACompositeFunctionType

		internal static string CompositeFunctionTypeToString(NACompositeFunctionType functionType)
		{
			string fType;

			// Undefined and unlisted function types give empty text. Linear, Power and Exponential
			// map to the labels that ParseCompositeFunctionType compares against.
			switch (functionType)
			{
				case NACompositeFunctionType.Undefined:
					fType = string.Empty;
					break;
				case NACompositeFunctionType.Linear:
					fType = NAEnumConverterRes.CompositeFunctionTypeLinear;
					break;
				case NACompositeFunctionType.Power:
					fType = NAEnumConverterRes.CompositeFunctionTypePower;
					break;
				case NACompositeFunctionType.Exponential:
					fType = NAEnumConverterRes.CompositeFunctionTypeExponential;
					break;
				default:
					fType = string.Empty;
					break;
			}

			return fType;
		}

		internal static string CompositeFunctionTypeToTooltipString(NACompositeFunctionType functionType)
		{
			string tipType;

			// Same cases as CompositeFunctionTypeToString, but returns the tooltip resource for
			// each function type.
			switch (functionType)
			{
				case NACompositeFunctionType.Undefined:
					tipType = string.Empty;
					break;
				case NACompositeFunctionType.Linear:
					tipType = NAEnumConverterRes.CompositeFunctionTypeTooltipLinear;
					break;
				case NACompositeFunctionType.Power:
					tipType = NAEnumConverterRes.CompositeFunctionTypeTooltipPower;
					break;
				case NACompositeFunctionType.Exponential:
					tipType = NAEnumConverterRes.CompositeFunctionTypeTooltipExponential;
					break;
				default:
					tipType = string.Empty;
					break;
			}

			return tipType;
		}

		internal static NACompositeFunctionType ParseCompositeFunctionType(object param)
		{
			// Null gives Undefined; anything else is parsed from its ToString text. A boxed
			// NACompositeFunctionType therefore parses only if its member name equals the
			// localized label.
			return (param != null)
				       ? ParseCompositeFunctionType(param.ToString())
				       : NACompositeFunctionType.Undefined;
		}

		internal static NACompositeFunctionType ParseCompositeFunctionType(string functionTypeName)
		{
			// Compares the Linear, Power and Exponential labels in that order, ignoring case under
			// invariant rules. Null, empty or unmatched text gives Undefined.
			if (string.IsNullOrEmpty(functionTypeName))
			{
				return NACompositeFunctionType.Undefined;
			}

			NACompositeFunctionType fnType = NACompositeFunctionType.Undefined;

			if (functionTypeName.Equals(NAEnumConverterRes.CompositeFunctionTypeLinear,
			                            StringComparison.InvariantCultureIgnoreCase))
			{
				fnType = NACompositeFunctionType.Linear;
			}
			else
			{
				// ReSharper disable once RedundantIfElseBlock
				if (functionTypeName.Equals(NAEnumConverterRes.CompositeFunctionTypePower,
				                            StringComparison.InvariantCultureIgnoreCase))
				{
					fnType = NACompositeFunctionType.Power;
				}
				else
				{
					if (functionTypeName.Equals(NAEnumConverterRes.CompositeFunctionTypeExponential,
					                            StringComparison.InvariantCultureIgnoreCase))
					{
						fnType = NACompositeFunctionType.Exponential;
					}
				}
			}
			return fnType;
		}

		#endregion

		#region NALinearShapeType
		internal static string LinearShapeTypeToString(NALinearShapeType linearShapeType)
		{
			string outputLinearType;

			// None has its own label; Undefined and values not listed give empty text. These
			// labels are the strings ParseLinearShapeType compares against.
			switch (linearShapeType)
			{
				case NALinearShapeType.Undefined:
					outputLinearType = string.Empty;
					break;
				case NALinearShapeType.None:
					outputLinearType = NAEnumConverterRes.LinearShapeTypeNone;
					break;
				case NALinearShapeType.Straight:
					outputLinearType = NAEnumConverterRes.LinearShapeTypeStraight;
					break;
				case NALinearShapeType.TrueShapeNoMeasures:
					outputLinearType = NAEnumConverterRes.LinearShapeTypeTrueShapeNoMeasures;
					break;
				case NALinearShapeType.TrueShapeAndMeasures:
					outputLinearType = NAEnumConverterRes.LinearShapeTypeTrueShapeAndMeasures;
					break;
				default:
					outputLinearType = string.Empty;
					break;
			}

			return outputLinearType;
		}

		internal static string LinearShapeTypeToTooltipString(NALinearShapeType linearShapeType)
		{
			string tipLinearType;

			// Same cases as LinearShapeTypeToString, but returns the tooltip resource text.
			switch (linearShapeType)
			{
				case NALinearShapeType.Undefined:
					tipLinearType = string.Empty;
					break;
				case NALinearShapeType.None:
					tipLinearType = NAEnumConverterRes.LinearShapeTypeTooltipNone;
					break;
				case NALinearShapeType.Straight:
					tipLinearType = NAEnumConverterRes.LinearShapeTypeTooltipStraight;
					break;
				case NALinearShapeType.TrueShapeNoMeasures:
					tipLinearType = NAEnumConverterRes.LinearShapeTypeTooltipTrueShapeNoMeasures;
					break;
				case NALinearShapeType.TrueShapeAndMeasures:
					tipLinearType = NAEnumConverterRes.LinearShapeTypeTooltipTrueShapeAndMeasures;
					break;
				default:
					tipLinearType = string.Empty;
					break;
			}

			return tipLinearType;
		}

		private static string LinearShapeTypeToBaseImageResourceKey(
				NALinearShapeType linearShapeType, bool usageForHeterogeneousEndpoints = false)
		{
			// The fragment chosen here names the shape, such as "None" or "Straight". Both
			// true-shape variants use "AlongNetwork", so with or without measures they share one
			// image.
			string imageSizeDescriptor = string.Empty;

			switch (linearShapeType)
			{
				case NALinearShapeType.Undefined:
					imageSizeDescriptor = string.Empty;
					break;
				case NALinearShapeType.None:
					imageSizeDescriptor = "None";
					break;
				case NALinearShapeType.Straight:
					imageSizeDescriptor = "Straight";
					break;
				case NALinearShapeType.TrueShapeNoMeasures:
					imageSizeDescriptor = "AlongNetwork";
					break;
				case NALinearShapeType.TrueShapeAndMeasures:
					imageSizeDescriptor = "AlongNetwork";
					break;
			}

			// The heterogeneous-endpoints suffix comes after the shape part, so Straight with the
			// flag set gives "OutputLinearShapePathStraightHeterogeneousEndpoints". When the shape
			// part is empty, null is returned and the flag has no effect.
			string hetScheme = (usageForHeterogeneousEndpoints) ? "HeterogeneousEndpoints" : string.Empty;

			string resourceKey = imageSizeDescriptor;

			if (!string.IsNullOrEmpty(resourceKey))
			{
				return "OutputLinearShapePath" + resourceKey + hetScheme;
			}

			return null;
		}

		internal static string LinearShapeTypeToImageResourceKey(
				NALinearShapeType linearShapeType, bool usageForHeterogeneousEndpoints = false, int size = 32)
		{
			// Passes both the shape and the endpoint flag to the base builder, then the size
			// descriptor (32 pixels by default) to GetImageResourceKey. A null base key is passed
			// on as it is.
			string resourceKey = LinearShapeTypeToBaseImageResourceKey(linearShapeType, usageForHeterogeneousEndpoints);

			string sizeDescriptor = NAImageResourceHelper.GetSizeDescriptor(size);
			string fullResourceKey = NAImageResourceHelper.GetImageResourceKey(resourceKey, sizeDescriptor);
			return fullResourceKey;

		}

		internal static System.Windows.Media.ImageSource LinearShapeTypeToImage(
				NALinearShapeType linearShapeType, bool usageForHeterogeneousEndpoints = false, int size = 32)
		{
			return NAImageResourceHelper.FindResourceImage(
					LinearShapeTypeToImageResourceKey(linearShapeType, usageForHeterogeneousEndpoints, size));
		}

		internal static NALinearShapeType ParseLinearShapeType(object param)
		{
			// Null gives Undefined; any other object is parsed from its ToString text against the
			// localized shape labels.
			return (param != null) ? ParseLinearShapeType(param.ToString()) : NALinearShapeType.Undefined;
		}

		internal static NALinearShapeType ParseLinearShapeType(string linearShapeTypeName)
		{
			// Tests the None, Straight, TrueShapeNoMeasures and TrueShapeAndMeasures labels in
			// that order, ignoring case under invariant rules. Empty or unmatched text gives
			// Undefined.
			if (string.IsNullOrEmpty(linearShapeTypeName))
			{
				return NALinearShapeType.Undefined;
			}

			NALinearShapeType linShape = NALinearShapeType.Undefined;

			if (linearShapeTypeName.Equals(NAEnumConverterRes.LinearShapeTypeNone,
			                               StringComparison.InvariantCultureIgnoreCase))
			{
				linShape = NALinearShapeType.None;
			}
			else
			{
				if (linearShapeTypeName.Equals(NAEnumConverterRes.LinearShapeTypeStraight,
				                               StringComparison.InvariantCultureIgnoreCase))
				{
					linShape = NALinearShapeType.Straight;
				}
				else
				{
					if (linearShapeTypeName.Equals(NAEnumConverterRes.LinearShapeTypeTrueShapeNoMeasures,
					                               StringComparison.InvariantCultureIgnoreCase))
					{
						linShape = NALinearShapeType.TrueShapeNoMeasures;
					}
					else
					{
						// ReSharper disable once RedundantIfElseBlock
						if (linearShapeTypeName.Equals(NAEnumConverterRes.LinearShapeTypeTrueShapeAndMeasures,
						                               StringComparison.InvariantCultureIgnoreCase))
						{
							linShape = NALinearShapeType.TrueShapeAndMeasures;
						}
					}
				}
			}

			return linShape;
		}
		#endregion
		#region NATravelDirectionType

		internal static string TravelDirectionTypeToString(NATravelDirectionType travelDirectionType)
		{
			string dirType;

			// AwayFrom and Toward have labels. Undefined and unlisted values give empty text,
			// which ParseTravelDirectionType turns back into Undefined.
			switch (travelDirectionType)
			{
				case NATravelDirectionType.Undefined:
					dirType = string.Empty;
					break;
				case NATravelDirectionType.AwayFrom:
					dirType = NAEnumConverterRes.TravelDirectionAwayFrom;
					break;
				case NATravelDirectionType.Toward:
					dirType = NAEnumConverterRes.TravelDirectionToward;
					break;
				default:
					dirType = string.Empty;
					break;
			}

			return dirType;
		}

		internal static string TravelDirectionTypeToTooltipString(NATravelDirectionType travelDirectionType)
		{
			string tipDirType;

			// Same cases as TravelDirectionTypeToString, but returns the tooltip resource text.
			switch (travelDirectionType)
			{
				case NATravelDirectionType.Undefined:
					tipDirType = string.Empty;
					break;
				case NATravelDirectionType.AwayFrom:
					tipDirType = NAEnumConverterRes.TravelDirectionTooltipAwayFrom;
					break;
				case NATravelDirectionType.Toward:
					tipDirType = NAEnumConverterRes.TravelDirectionTooltipToward;
					break;
				default:
					tipDirType = string.Empty;
					break;
			}

			return tipDirType;
		}

		private static string TravelDirectionTypeToBaseImageResourceKey(NATravelDirectionType travelDirectionType)
		{
			// The key is "Travel" plus "From" or "To", giving "TravelFrom" for AwayFrom and
			// "TravelTo" for Toward. Undefined and unlisted values give empty text.
			const string baseResourceKeyPrefix = "Travel";
			string dirTypeSuffix = string.Empty;

			switch (travelDirectionType)
			{
				case NATravelDirectionType.Undefined:
					dirTypeSuffix = string.Empty;
					break;
				case NATravelDirectionType.AwayFrom:
					dirTypeSuffix = "From";
					break;
				case NATravelDirectionType.Toward:
					dirTypeSuffix = "To";
					break;
			}

			string resourceKey = dirTypeSuffix;

			if (!string.IsNullOrEmpty(resourceKey))
			{
				return baseResourceKeyPrefix + resourceKey;
			}

			return string.Empty;
		}

		internal static string TravelDirectionTypeToImageResourceKey(
							NATravelDirectionType travelDirectionType, int size = 16)
		{
			// The default size here is 16, smaller than the 32 used for the data source, linear
			// shape, synchronize and collection mode images.
			string resourceKey = TravelDirectionTypeToBaseImageResourceKey(travelDirectionType);

			string sizeDescriptor = NAImageResourceHelper.GetSizeDescriptor(size);
			string fullResourceKey = NAImageResourceHelper.GetImageResourceKey(resourceKey, sizeDescriptor);
			return fullResourceKey;
		}

		internal static System.Windows.Media.ImageSource TravelDirectionTypeToImage(
				NATravelDirectionType travelDirectionType, int size = 16)
		{
			return NAImageResourceHelper.FindResourceImage(TravelDirectionTypeToImageResourceKey(travelDirectionType, size));
		}

		internal static NATravelDirectionType ParseTravelDirectionType(object param)
		{
			// Null gives Undefined; other objects are parsed from their ToString text.
			return (param != null) ? ParseTravelDirectionType(param.ToString()) : NATravelDirectionType.Undefined;
		}

		internal static NATravelDirectionType ParseTravelDirectionType(string travelDirectionTypeName)
		{
			// Only the AwayFrom and Toward labels are recognized, ignoring case under invariant
			// rules. Anything else gives Undefined.
			if (string.IsNullOrEmpty(travelDirectionTypeName))
			{
				return NATravelDirectionType.Undefined;
			}

			NATravelDirectionType dirType = NATravelDirectionType.Undefined;

			if (travelDirectionTypeName.Equals(NAEnumConverterRes.TravelDirectionAwayFrom,
			                                   StringComparison.InvariantCultureIgnoreCase))
			{
				dirType = NATravelDirectionType.AwayFrom;
			}
			else
			{
				// ReSharper disable once RedundantIfElseBlock
				if (travelDirectionTypeName.Equals(NAEnumConverterRes.TravelDirectionToward,
				                                   StringComparison.InvariantCultureIgnoreCase))
				{
					dirType = NATravelDirectionType.Toward;
				}
			}

			return dirType;
		}

		#endregion

		#region NAToggleItemStateFlag

		internal static string OutputToggleItemStateFlagToString(NAToggleItemStateFlag toggleItemStateFlag, NAPropertyType naPropertyType)
		{
			string offToggleStateDescription;
			string onToggleStateDescription;
			string mixedToggleStateDescription;

			// The property type chooses which set of off, on and mixed labels applies. For any
			// property type other than the two listed, all three labels are empty, so every state
			// gives empty text.
			switch (naPropertyType)
			{
				case NAPropertyType.OutputDirectionsToggleItemStateFlag:
					offToggleStateDescription = NAEnumConverterRes.OutputDirectionsToggleItemStateFlagOff;
					onToggleStateDescription = NAEnumConverterRes.OutputDirectionsToggleItemStateFlagOn;
					mixedToggleStateDescription = NAEnumConverterRes.OutputDirectionsToggleItemStateFlagMixed;
					break;
				case NAPropertyType.VehicleRoutingProblem_SpatiallyClusterOrdersToggleItemStateFlag:
					offToggleStateDescription = NAEnumConverterRes.SpatiallyClusterOrdersToggleItemStateFlagOff;
					onToggleStateDescription = NAEnumConverterRes.SpatiallyClusterOrdersToggleItemStateFlagOn;
					mixedToggleStateDescription = NAEnumConverterRes.SpatiallyClusterOrdersToggleItemStateFlagMixed;
					break;
				default:
					offToggleStateDescription = string.Empty;
					onToggleStateDescription = string.Empty;
					mixedToggleStateDescription = string.Empty;
					break;
			}

			// The DisableTri bit is cleared before matching, so a state combined with DisableTri
			// reads the same as the plain state: On together with DisableTri shows the On label.
			// Any other mix of bits falls to the default branch and gives empty text.
			NAToggleItemStateFlag normalizedToggleItemStateFlag = toggleItemStateFlag &
			                                                      ~((NAToggleItemStateFlag) (NAToggleItemStateFlag.DisableTri));
			string flagStr;

			switch (normalizedToggleItemStateFlag)
			{
				case NAToggleItemStateFlag.Undefined:
					flagStr = string.Empty;
					break;
				case NAToggleItemStateFlag.Off:
					flagStr = offToggleStateDescription;
					break;
				case NAToggleItemStateFlag.On:
					flagStr = onToggleStateDescription;
					break;
				case NAToggleItemStateFlag.Mixed:
					flagStr = mixedToggleStateDescription;
					break;
				default:
					flagStr = string.Empty;
					break;
			}

			return flagStr;
		}
		#endregion

		#region NATimeUsageType

		internal static NATimeUsageType ParseTimeUsageType(string usageTypeName)
		{
			// This is the inverse of TimeUsageTypeToString: its three labels parse back to None,
			// ArriveTime and DepartTime. Null, empty or unmatched text gives Undefined.
			if (string.IsNullOrEmpty(usageTypeName))
			{
				return NATimeUsageType.Undefined;
			}

			NATimeUsageType utype = NATimeUsageType.Undefined;

			if (usageTypeName.Equals(NAEnumConverterRes.TimeUsageNone, StringComparison.InvariantCultureIgnoreCase))
			{
				utype = NATimeUsageType.None;
			}
			else
			{
				if (usageTypeName.Equals(NAEnumConverterRes.TimeUsageArrive, StringComparison.InvariantCultureIgnoreCase))
				{
					utype = NATimeUsageType.ArriveTime;
				}
				else
				{
					// ReSharper disable once RedundantIfElseBlock
					if (usageTypeName.Equals(NAEnumConverterRes.TimeUsageDepart,
					                         StringComparison.InvariantCultureIgnoreCase))
					{
						utype = NATimeUsageType.DepartTime;
					}
				}
			}

			return utype;
		}

		internal static string TimeUsageTypeToString(NATimeUsageType usageType)
		{
			string usageTypeName = string.Empty;

			// Undefined and values outside the listed cases both keep the initial empty string.
			switch (usageType)
			{
				case NATimeUsageType.Undefined:
					usageTypeName = string.Empty;
					break;
				case NATimeUsageType.None:
					usageTypeName = NAEnumConverterRes.TimeUsageNone;
					break;
				case NATimeUsageType.ArriveTime:
					usageTypeName = NAEnumConverterRes.TimeUsageArrive;
					break;
				case NATimeUsageType.DepartTime:
					usageTypeName = NAEnumConverterRes.TimeUsageDepart;
					break;
			}

			return usageTypeName;
		}

		#endregion

		#region NASynchronizeUsageType

		internal static NASynchronizeUsageType ParseSynchronizeUsageType(string usageTypeName, bool supportsTimeOfDay)
		{
			if (string.IsNullOrEmpty(usageTypeName))
			{
				return NASynchronizeUsageType.Undefined;
			}

			NASynchronizeUsageType utype = NASynchronizeUsageType.Undefined;

			// supportsTimeOfDay chooses which label set is recognized. The Time* labels cover six
			// usage types; the Day* labels cover only CustomDateAndTimeOfDay, Today and DayOfWeek.
			if (supportsTimeOfDay)
			{
				if (usageTypeName.Equals(NAEnumConverterRes.TimeSynchronizeUsageCustomDateAndTimeOfDay,
				                         StringComparison.InvariantCultureIgnoreCase))
				{
					utype = NASynchronizeUsageType.CustomDateAndTimeOfDay;
				}
				else
				{
					if (usageTypeName.Equals(NAEnumConverterRes.TimeSynchronizeUsageToday,
					                         StringComparison.InvariantCultureIgnoreCase))
					{
						utype = NASynchronizeUsageType.Today;
					}
					else
					{
						if (usageTypeName.Equals(NAEnumConverterRes.TimeSynchronizeUsageDayOfWeek,
						                         StringComparison.InvariantCultureIgnoreCase))
						{
							utype = NASynchronizeUsageType.DayOfWeek;
						}
						else
						{
							if (usageTypeName.Equals(NAEnumConverterRes.TimeSynchronizeUsageNone,
							                         StringComparison.InvariantCultureIgnoreCase))
							{
								utype = NASynchronizeUsageType.None;
							}
							else
							{
								if (usageTypeName.Equals(NAEnumConverterRes.TimeSynchronizeUsageNow,
								                         StringComparison.InvariantCultureIgnoreCase))
								{
									utype = NASynchronizeUsageType.Now;
								}
								else
								{
									// ReSharper disable once RedundantIfElseBlock
									if (usageTypeName.Equals(NAEnumConverterRes.TimeSynchronizeUsageMapDateAndTimeOfDay,
									                         StringComparison.InvariantCultureIgnoreCase))
									{
										utype = NASynchronizeUsageType.MapDateAndTimeOfDay;
									}
								}
							}
						}
					}
				}
			}
			else
			{
				// In the day-only context, the custom date label still parses to
				// CustomDateAndTimeOfDay, the same member used when time of day is supported.
				if (usageTypeName.Equals(NAEnumConverterRes.DaySynchronizeUsageCustomDate,
				                         StringComparison.InvariantCultureIgnoreCase))
				{
					utype = NASynchronizeUsageType.CustomDateAndTimeOfDay;
				}
				else
				{
					if (usageTypeName.Equals(NAEnumConverterRes.DaySynchronizeUsageToday,
					                         StringComparison.InvariantCultureIgnoreCase))
					{
						utype = NASynchronizeUsageType.Today;
					}
					else
					{
						// ReSharper disable once RedundantIfElseBlock
						if (usageTypeName.Equals(NAEnumConverterRes.DaySynchronizeUsageDayOfWeek,
						                         StringComparison.InvariantCultureIgnoreCase))
						{
							utype = NASynchronizeUsageType.DayOfWeek;
						}
					}
				}
			}

			return utype;
		}

		internal static string SynchronizeUsageTypeToString(NASynchronizeUsageType usageType, bool isTimeOfDayContext)
		{
			string usageTypeName;

			// Only the three date-based members change wording with isTimeOfDayContext. None, Now
			// and MapDateAndTimeOfDay use their Time* label in either context, and Undefined falls
			// to the default branch and gives empty text.
			switch (usageType)
			{
				case NASynchronizeUsageType.None:
					usageTypeName = NAEnumConverterRes.TimeSynchronizeUsageNone;
					break;
				case NASynchronizeUsageType.Now:
					usageTypeName = NAEnumConverterRes.TimeSynchronizeUsageNow;
					break;
				case NASynchronizeUsageType.CustomDateAndTimeOfDay:
					usageTypeName = (isTimeOfDayContext)
						                ? NAEnumConverterRes.TimeSynchronizeUsageCustomDateAndTimeOfDay
						                : NAEnumConverterRes.DaySynchronizeUsageCustomDate;
					break;
				case NASynchronizeUsageType.Today:
					usageTypeName = (isTimeOfDayContext)
						                ? NAEnumConverterRes.TimeSynchronizeUsageToday
						                : NAEnumConverterRes.DaySynchronizeUsageToday;
					break;
				case NASynchronizeUsageType.DayOfWeek:
					usageTypeName = (isTimeOfDayContext)
						                ? NAEnumConverterRes.TimeSynchronizeUsageDayOfWeek
						                : NAEnumConverterRes.DaySynchronizeUsageDayOfWeek;
					break;
				case NASynchronizeUsageType.MapDateAndTimeOfDay:
					usageTypeName = NAEnumConverterRes.TimeSynchronizeUsageMapDateAndTimeOfDay;
					break;
				default:
					usageTypeName = string.Empty;
					break;
			}

			return usageTypeName;
		}

		private static string SynchronizeUsageTypeToPrefixedBaseImageResourceKey(NASynchronizeUsageType synchronizeUsageType, bool supportsTimeOfDay)
		{
			// With time-of-day support, None gives "NetworkAnalystSolveTimeNone" and Custom gives
			// "NetworkAnalystSolveTimeCustom". Today, Now and DayOfWeek share
			// "NetworkAnalystSolveTimeNow", and map time gives "MapTime" with no prefix. Without
			// that support, every type, even Undefined, gives "GenericCalendar".
			string baseResourceKeyPrefix = string.Empty;
			string resourceKeyBaseName;

			if (supportsTimeOfDay)
			{
				string resourcePart;
				switch (synchronizeUsageType)
				{
					case NASynchronizeUsageType.Undefined:
						resourcePart = string.Empty;
						break;
					case NASynchronizeUsageType.None:
						resourcePart = "None";
						break;
					case NASynchronizeUsageType.CustomDateAndTimeOfDay:
						resourcePart = "Custom";
						break;
					case NASynchronizeUsageType.MapDateAndTimeOfDay:
						resourcePart = "Map";
						break;
					case NASynchronizeUsageType.Today:
					case NASynchronizeUsageType.Now:
					case NASynchronizeUsageType.DayOfWeek:
						resourcePart = "Now";
						break;
					default:
						resourcePart = string.Empty;
						break;
				}
				if (string.IsNullOrEmpty(resourcePart))
				{
					resourceKeyBaseName = string.Empty;
				}
				else
				{
					// MapDateAndTimeOfDay is the only type that skips both the "NetworkAnalyst"
					// prefix and the "SolveTime" part.
					if (synchronizeUsageType == NASynchronizeUsageType.MapDateAndTimeOfDay)
					{
						resourceKeyBaseName = resourcePart + "Time";
					}
					else
					{
						baseResourceKeyPrefix = "NetworkAnalyst";
						resourceKeyBaseName = "SolveTime" + resourcePart;
					}
				}
			}
			else
			{
				resourceKeyBaseName = "GenericCalendar";
			}

			var resourceKey = string.Empty;
			if (!string.IsNullOrEmpty(resourceKeyBaseName))
			{
				resourceKey = !string.IsNullOrEmpty(baseResourceKeyPrefix) ?
					baseResourceKeyPrefix + resourceKeyBaseName : resourceKeyBaseName;
			}

			return resourceKey;
		}

		internal static string SynchronizeUsageTypeToImageResourceKey(
					NASynchronizeUsageType synchronizeUsageType, bool supportsTimeOfDay, int size = 32)
		{
			string resourceKey = SynchronizeUsageTypeToPrefixedBaseImageResourceKey(synchronizeUsageType, supportsTimeOfDay);

			string sizeDescriptor = NAImageResourceHelper.GetSizeDescriptor(size);
			// Unlike most key methods in this class, this one passes a third argument of empty
			// text to GetImageResourceKey; the waste collection key method does the same.
			string fullResourceKey = NAImageResourceHelper.GetImageResourceKey(resourceKey, sizeDescriptor, string.Empty);
			return fullResourceKey;
		}

		internal static System.Windows.Media.ImageSource SynchronizeUsageTypeToImage(
				NASynchronizeUsageType synchronizeUsageType, bool supportsTimeOfDay, int size = 32)
		{
			// Combines building the key and looking up the image; both the usage type and the
			// time-of-day flag take part in the key.
			return
				NAImageResourceHelper.FindResourceImage(
						SynchronizeUsageTypeToImageResourceKey(synchronizeUsageType, supportsTimeOfDay, size));
		}

		#endregion

		#region NADayType

		private static bool TryParseDayOfWeek(string dayOfWeekName, out DayOfWeek dayOfWeek)
		{
			// Accepts either the English enum name, such as "Monday", or the current culture's
			// full day name. Both are compared ignoring case under current-culture rules, and the
			// out value is Sunday on failure.
			dayOfWeek = DayOfWeek.Sunday;
			if (string.IsNullOrEmpty(dayOfWeekName))
			{
				return false;
			}

			var cultureInfo = CultureInfo.CurrentCulture;
			var dateTimeFormatInfo = cultureInfo.DateTimeFormat;

			// The query yields the first DayOfWeek, in enum order from Sunday to Saturday, whose
			// name matches. The method returns inside the loop, so no later match is examined.
			foreach (DayOfWeek dow in from object dowa in Enum.GetValues(typeof(DayOfWeek))
			                          let dow = (DayOfWeek)dowa
			                          where
				                          String.Compare(dayOfWeekName, dow.ToString(), true, cultureInfo) == 0 ||
				                          String.Compare(dayOfWeekName, DayOfWeekToString(dow, dateTimeFormatInfo), true,
				                                         cultureInfo) == 0
			                          select dow)
			{
				dayOfWeek = dow;
				return true;
			}

			return false;
		}

		internal static bool TryConvertToEnum(NAFloatingDayType floatingDayType, out DayOfWeek dayOfWeek)
		{

			dayOfWeek = DayOfWeek.Sunday;

			// This mapping relies on NAFloatingDayType holding its seven weekday members one after
			// another from Sunday, in DayOfWeek order. The offset from Sunday becomes the
			// DayOfWeek value, so an offset of 3 gives Wednesday.
			int iod = (int)floatingDayType - (int)NAFloatingDayType.Sunday;

			// An offset outside 0 to 6 is not one of those seven weekday members, so the
			// conversion fails and Sunday stays in the out value.
			if (iod < 0 || iod >= 7)
			{
				return false;
			}

			dayOfWeek = (DayOfWeek)iod;

			return true;
		}

		internal static bool TryConvertToEnum(DayOfWeek dayOfWeek, out NAFloatingDayType floatingDayType)
		{
			floatingDayType = NAFloatingDayType.Sunday;

			// DayOfWeek runs from 0 (Sunday) to 6 (Saturday). The range check rejects casts from
			// other integers, and the result is Sunday's floating value plus this offset.
			int iod = (int)dayOfWeek;

			if (iod < 0 || iod > 6)
			{
				return false;
			}

			floatingDayType = (NAFloatingDayType)(iod + (int)NAFloatingDayType.Sunday);

			return true;
		}

		internal static NAFloatingDayType ParseFloatingDayType(string floatingDayTypeName)
		{
			if (string.IsNullOrEmpty(floatingDayTypeName))
			{
				return NAFloatingDayType.Undefined;
			}

			// The localized "Today" label is checked before any weekday name, ignoring case under
			// current-culture rules, so it takes priority.
			if (string.Compare(floatingDayTypeName, NAEnumConverterRes.Today, true, CultureInfo.CurrentCulture) == 0)
			{
				return NAFloatingDayType.Today;
			}

			DayOfWeek dow;
			NAFloatingDayType fdt;
			// A weekday name is first parsed to DayOfWeek and then shifted into NAFloatingDayType.
			// If either step fails, the result is Undefined.
			return (TryParseDayOfWeek(floatingDayTypeName, out dow) &&
			        TryConvertToEnum(dow, out fdt))
				       ? fdt
				       : NAFloatingDayType.Undefined;
		}

		internal static string FloatingDayTypeToString(NAFloatingDayType floatingDayType)
		{
			string dowName = string.Empty;

			// Undefined and None give empty text, and Today gives its resource label. A weekday
			// uses the current culture's full day name rather than a resource string.
			if ((floatingDayType == NAFloatingDayType.Undefined) || (floatingDayType == NAFloatingDayType.None))
			{
				dowName = string.Empty;
			}
			else
			{
				if (floatingDayType == NAFloatingDayType.Today)
				{
					dowName = NAEnumConverterRes.Today;
				}
				else
				{
					DayOfWeek dow;

					// Values that are not one of the seven weekday members fail the conversion and
					// leave the empty string.
					if (TryConvertToEnum(floatingDayType, out dow))
					{
						dowName = DayOfWeekToString(dow);
					}
				}
			}

			return dowName;
		}

		internal static IEnumerable<DayOfWeek> DaysOfWeek(DayOfWeek firstDayOfWeek = DayOfWeek.Monday)
		{
			var itr = new List<DayOfWeek>();

			for (int i = 0; i < 7; i++)
			{
				// The modulo wraps around the week. With firstDayOfWeek Monday (1), the days are 1
				// to 6 and then (1+6)%7 = 0, giving Monday through Sunday. Each call builds a new
				// list of exactly seven days.
				DayOfWeek dow = (DayOfWeek)(((int)firstDayOfWeek + i) % 7);
				itr.Add(dow);
			}

			return itr;
		}

		internal static IEnumerable<string> GetFloatingDayTypeDescriptions(
						bool includeToday = false, DayOfWeek firstDayOfWeek = DayOfWeek.Monday, DateTimeFormatInfo dateTimeFormatInfo = null)
		{
			var dowNames = new List<string>();
			// Weekday names use the supplied format info, or the current culture when it is null,
			// and follow the order produced by DaysOfWeek.
			dowNames.AddRange(((DaysOfWeek(firstDayOfWeek))).Select(
					dow => DayOfWeekToString(dow, dateTimeFormatInfo)).ToList());

			if (includeToday)
			{
				// With includeToday set, the "Today" label is put first, giving eight entries.
				// Today always comes from the resources, not from dateTimeFormatInfo.
				dowNames.Insert(0, FloatingDayTypeToString(NAFloatingDayType.Today));
			}

			return dowNames;
		}

		internal static string DayOfWeekToString(DayOfWeek dayOfWeek, DateTimeFormatInfo dateTimeFormatInfo = null)
		{
			try
			{
				// A null format info falls back to the current culture's date format.
				if (dateTimeFormatInfo == null)
				{
					dateTimeFormatInfo = CultureInfo.CurrentCulture.DateTimeFormat;
				}

				return dateTimeFormatInfo.GetDayName(dayOfWeek);
			}
			catch (Exception)
			{
				// GetDayName throws for a value outside 0 to 6. That exception, like any other
				// here, comes back as empty text.
				return string.Empty;
			}
		}
		#endregion

		#region Miscellaneous routines

		internal static DateTime? GetSolveCalendarDate(NAGenericProperties naGenericProperties)
		{
			DateTime? calendarDate = null;
			// A calendar date is returned only in the custom date mode, and only when
			// HasCalendarDate is true. Every other mode gives null, even if CalendarDate holds a
			// value.
			if ((naGenericProperties.SynchronizeUsageType == NASynchronizeUsageType.CustomDateAndTimeOfDay) && naGenericProperties.HasCalendarDate)
			{
				calendarDate = naGenericProperties.CalendarDate;
			}
			return calendarDate;
		}

		internal static string GetSolveDateString(NAGenericProperties naGenericProperties)
		{
			string solveDateStr = string.Empty;

			// The custom mode shows the date in the current culture's short date format. The
			// day-of-week mode shows the weekday name or the Today label.
			switch (naGenericProperties.SynchronizeUsageType)
			{
				case NASynchronizeUsageType.CustomDateAndTimeOfDay:

					if (naGenericProperties.HasCalendarDate)
					{
						solveDateStr = naGenericProperties.CalendarDate.ToShortDateString();
					}

					break;
				case NASynchronizeUsageType.DayOfWeek:

					// None and Undefined are skipped before formatting, so both leave the text
					// empty.
					if ((naGenericProperties.FloatingDayType != NAFloatingDayType.None) &&
					    (naGenericProperties.FloatingDayType != NAFloatingDayType.Undefined))
					{
						solveDateStr = FloatingDayTypeToString(naGenericProperties.FloatingDayType);
					}

					break;
				default:
					solveDateStr = string.Empty;
					break;
			}

			return solveDateStr;
		}

		internal static DateTime? GetSolveTimeOfDay(NAGenericProperties naGenericProperties)
		{
			DateTime? timeOfDayDateTime = null;

			// Time of day applies to the custom date, today and day-of-week modes. None, Now, map
			// time and Undefined give null.
			switch (naGenericProperties.SynchronizeUsageType)
			{
				case NASynchronizeUsageType.CustomDateAndTimeOfDay:
				case NASynchronizeUsageType.Today:
				case NASynchronizeUsageType.DayOfWeek:
				{
					if (naGenericProperties.HasTimeOfDay)
					{
						// Only the time portion of TimeOfDay is kept and added to
						// DateTimeUtility.GetBaseManagedEpochDateTime(). The date part of the
						// result is that base date, not the date of the solve.
						DateTime baseTime = DateTimeUtility.GetBaseManagedEpochDateTime();
						TimeSpan timeOfDay = naGenericProperties.TimeOfDay.TimeOfDay;

						timeOfDayDateTime = baseTime.Add(timeOfDay);
					}
				}
				break;
				default:
					break;
			}

			return timeOfDayDateTime;
		}

		internal static string GetSolveTimeOfDayString(NAGenericProperties naGenericProperties)
		{
			string solveTimeOfDayStr = string.Empty;

			// Uses the same modes and the same HasTimeOfDay test as GetSolveTimeOfDay, so the text
			// is empty exactly when that method returns null.
			switch (naGenericProperties.SynchronizeUsageType)
			{
				case NASynchronizeUsageType.CustomDateAndTimeOfDay:
				case NASynchronizeUsageType.Today:
				case NASynchronizeUsageType.DayOfWeek:
				{
					if (naGenericProperties.HasTimeOfDay)
					{
						DateTime baseTime = DateTimeUtility.GetBaseManagedEpochDateTime();
						TimeSpan timeOfDay = naGenericProperties.TimeOfDay.TimeOfDay;

						DateTime solveTimeOfDay = baseTime.Add(timeOfDay);

						// Formatted with the current culture's short time pattern, so only the
						// time portion shows.
						solveTimeOfDayStr = solveTimeOfDay.ToShortTimeString();
					}
				}
				break;
				default:
					solveTimeOfDayStr = string.Empty;
					break;
			}

			return solveTimeOfDayStr;
		}
		#endregion
		#region NAServiceAreaGeometryType

		internal static string ServiceAreaGeometryTypeToString(NAServiceAreaGeometryType geometryType)
		{
			string geomType;

			// Line, Polygon and PolygonAndLine have labels. Undefined and values not listed give
			// empty text.
			switch (geometryType)
			{
				case NAServiceAreaGeometryType.Undefined:
					geomType = string.Empty;
					break;
				case NAServiceAreaGeometryType.Line:
					geomType = NAEnumConverterRes.ServiceAreaGeometryTypeLine;
					break;
				case NAServiceAreaGeometryType.Polygon:
					geomType = NAEnumConverterRes.ServiceAreaGeometryTypePolygon;
					break;
				case NAServiceAreaGeometryType.PolygonAndLine:
					geomType = NAEnumConverterRes.ServiceAreaGeometryTypePolygonAndLine;
					break;
				default:
					geomType = string.Empty;
					break;
			}

			return geomType;
		}
		#endregion

		#region NAServiceAreaQualityType
		internal static string QualityTypeToString(NAServiceAreaQualityType polygonQualityType)
		{
			string qualityType;

			// Low, Medium and High have labels that ParseQualityType compares against. Undefined
			// and unlisted values give empty text.
			switch (polygonQualityType)
			{
				case NAServiceAreaQualityType.Undefined:
					qualityType = string.Empty;
					break;
				case NAServiceAreaQualityType.Low:
					qualityType = NAEnumConverterRes.QualityLow;
					break;
				case NAServiceAreaQualityType.Medium:
					qualityType = NAEnumConverterRes.QualityMedium;
					break;
				case NAServiceAreaQualityType.High:
					qualityType = NAEnumConverterRes.QualityHigh;
					break;
				default:
					qualityType = string.Empty;
					break;
			}

			return qualityType;
		}

		internal static string QualityTypeToTooltipString(NAServiceAreaQualityType polygonQualityType)
		{
			string tipQualityType = string.Empty;

			// Same cases as QualityTypeToString, but returns the tooltip resource; values not
			// listed keep the initial empty string.
			switch (polygonQualityType)
			{
				case NAServiceAreaQualityType.Undefined:
					tipQualityType = string.Empty;
					break;
				case NAServiceAreaQualityType.Low:
					tipQualityType = NAEnumConverterRes.QualityTooltipLow;
					break;
				case NAServiceAreaQualityType.Medium:
					tipQualityType = NAEnumConverterRes.QualityTooltipMedium;
					break;
				case NAServiceAreaQualityType.High:
					tipQualityType = NAEnumConverterRes.QualityTooltipHigh;
					break;
			}

			return tipQualityType;
		}

		private static string QualityTypeToBaseImageResourceKey(NAServiceAreaQualityType polygonQualityType)
		{
			// The key is "SADetailPolygon" plus a suffix. Low maps to "Hierarchy", Medium to
			// "Medium" and High to "Maximum", so High gives "SADetailPolygonMaximum". Undefined
			// gives null.
			const string baseResourceKeyPrefix = "SA" + "Detail" + "Polygon";
			string polyQualTypeSuffix = string.Empty;

			switch (polygonQualityType)
			{
				case NAServiceAreaQualityType.Undefined:
					polyQualTypeSuffix = string.Empty;
					break;
				case NAServiceAreaQualityType.Low:
					polyQualTypeSuffix = "Hierarchy";
					break;
				case NAServiceAreaQualityType.Medium:
					polyQualTypeSuffix = "Medium";
					break;
				case NAServiceAreaQualityType.High:
					polyQualTypeSuffix = "Maximum";
					break;
			}

			string resourceKey = polyQualTypeSuffix;

			if (!string.IsNullOrEmpty(resourceKey))
			{
				return baseResourceKeyPrefix + resourceKey;
			}

			return null;

		}

		internal static string QualityTypeToImageResourceKey(NAServiceAreaQualityType polygonQualityType,
		                                                     string sizeDescriptor = "Large")
		{
			// The descriptor string ("Large" by default) is passed on unchanged with the base key,
			// which may be null for Undefined.
			string resourceKey = QualityTypeToBaseImageResourceKey(polygonQualityType);

			string fullResourceKey = NAImageResourceHelper.GetImageResourceKey(resourceKey, sizeDescriptor);
			return fullResourceKey;
		}

		internal static System.Windows.Media.ImageSource QualityTypeToImage(NAServiceAreaQualityType polygonQualityType,
		                                                                      string sizeDescriptor = "Large")
		{
			return NAImageResourceHelper.FindResourceImage(QualityTypeToImageResourceKey(polygonQualityType, sizeDescriptor));
		}

		internal static NAServiceAreaQualityType ParseQualityType(object param)
		{
			// Null gives Undefined; other objects are parsed from their ToString text against the
			// localized quality labels.
			return (param != null) ? ParseQualityType(param.ToString()) : NAServiceAreaQualityType.Undefined;
		}

		internal static NAServiceAreaQualityType ParseQualityType(string polygonQualityTypeName)
		{
			if (string.IsNullOrEmpty(polygonQualityTypeName))
			{
				return NAServiceAreaQualityType.Undefined;
			}

			// Tests the Low, Medium and High labels in that order, ignoring case under invariant
			// rules. No match leaves Undefined.
			NAServiceAreaQualityType qualType = NAServiceAreaQualityType.Undefined;

			if (polygonQualityTypeName.Equals(NAEnumConverterRes.QualityLow,
			                                  StringComparison.InvariantCultureIgnoreCase))
			{
				qualType = NAServiceAreaQualityType.Low;
			}
			else
			{
				if (polygonQualityTypeName.Equals(NAEnumConverterRes.QualityMedium,
				                                  StringComparison.InvariantCultureIgnoreCase))
				{
					qualType = NAServiceAreaQualityType.Medium;
				}
				else
				{
					// ReSharper disable once RedundantIfElseBlock
					if (polygonQualityTypeName.Equals(NAEnumConverterRes.QualityHigh,
					                                  StringComparison.InvariantCultureIgnoreCase))
					{
						qualType = NAServiceAreaQualityType.High;
					}
				}
			}

			return qualType;
		}

		#endregion
		#region NAServiceAreaBoundaryType
		internal static string BoundaryTypeToString(NAServiceAreaBoundaryType boundaryType)
		{
			string boundType;

			// Dissolve, Overlap and Split have labels that ParseBoundaryType compares against.
			// Undefined and unlisted values give empty text.
			switch (boundaryType)
			{
				case NAServiceAreaBoundaryType.Undefined:
					boundType = string.Empty;
					break;
				case NAServiceAreaBoundaryType.Dissolve:
					boundType = NAEnumConverterRes.BoundaryDissolve;
					break;
				case NAServiceAreaBoundaryType.Overlap:
					boundType = NAEnumConverterRes.BoundaryOverlap;
					break;
				case NAServiceAreaBoundaryType.Split:
					boundType = NAEnumConverterRes.BoundarySplit;
					break;
				default:
					boundType = string.Empty;
					break;
			}

			return boundType;
		}

		internal static string BoundaryTypeToTooltipString(NAServiceAreaBoundaryType boundaryType)
		{
			string tipBoundType = string.Empty;

			// Same cases as BoundaryTypeToString, but returns the tooltip resource; values not
			// listed keep the initial empty string.
			switch (boundaryType)
			{
				case NAServiceAreaBoundaryType.Undefined:
					tipBoundType = string.Empty;
					break;
				case NAServiceAreaBoundaryType.Dissolve:
					tipBoundType = NAEnumConverterRes.BoundaryTooltipDissolve;
					break;
				case NAServiceAreaBoundaryType.Overlap:
					tipBoundType = NAEnumConverterRes.BoundaryTooltipOverlap;
					break;
				case NAServiceAreaBoundaryType.Split:
					tipBoundType = NAEnumConverterRes.BoundaryTooltipSplit;
					break;
			}

			return tipBoundType;
		}

		private static string BoundaryTypeToBaseImageResourceKey(NAServiceAreaBoundaryType boundaryType,
			                NAServiceAreaGeometryType geometryType = NAServiceAreaGeometryType.Polygon)
		{
			// The key is "SAMultiFacility", then "Line" or "Polygon", then the boundary part, with
			// Dissolve written as "Merge". Polygon Dissolve gives "SAMultiFacilityPolygonMerge".
			// Every geometry except Line, including PolygonAndLine, uses the polygon images.
			const string baseResourceKeyPrefix = "SA" + "MultiFacility";
			string boundTypeSuffix = string.Empty;
			string geometrySuffix;

			if (geometryType == NAServiceAreaGeometryType.Line)
			{
				geometrySuffix = "Line";
				// Line service areas are shown with the split image when dissolve is requested.
				if (boundaryType == NAServiceAreaBoundaryType.Dissolve)
				{
					// Only the local copy of the parameter changes. A line Dissolve therefore
					// produces "SAMultiFacilityLineSplit", while the caller's value is left as it
					// was.
					boundaryType = NAServiceAreaBoundaryType.Split;
				}
			}
			else
			{
				geometrySuffix = "Polygon";
			}

			switch (boundaryType)
			{
				case NAServiceAreaBoundaryType.Undefined:
					boundTypeSuffix = string.Empty;
					break;
				case NAServiceAreaBoundaryType.Dissolve:
					boundTypeSuffix = "Merge";
					break;
				case NAServiceAreaBoundaryType.Overlap:
					boundTypeSuffix = "Overlap";
					break;
				case NAServiceAreaBoundaryType.Split:
					boundTypeSuffix = "Split";
					break;
			}

			string resourceKey = boundTypeSuffix;

			// An Undefined or unlisted boundary type returns null even though a geometry suffix
			// was already chosen.
			if (!string.IsNullOrEmpty(resourceKey))
			{
				return baseResourceKeyPrefix + geometrySuffix + resourceKey;
			}

			return null;

		}

		internal static string BoundaryTypeToImageResourceKey(NAServiceAreaBoundaryType boundaryType,
		                                                      NAServiceAreaGeometryType geometryType =
			                                                      NAServiceAreaGeometryType.Polygon,
		                                                      string sizeDescriptor = "Large")
		{
			// The geometry type (Polygon by default) goes to the base builder, and the size
			// descriptor then goes to GetImageResourceKey.
			string resourceKey = BoundaryTypeToBaseImageResourceKey(boundaryType, geometryType);

			string fullResourceKey = NAImageResourceHelper.GetImageResourceKey(resourceKey, sizeDescriptor);
			return fullResourceKey;
		}

		internal static System.Windows.Media.ImageSource BoundaryTypeToImage(NAServiceAreaBoundaryType boundaryType,
		                                                                      NAServiceAreaGeometryType geometryType =
			                                                                      NAServiceAreaGeometryType.Polygon,
		                                                                      string sizeDescriptor = "Large")
		{
			return
				NAImageResourceHelper.FindResourceImage(BoundaryTypeToImageResourceKey(boundaryType, geometryType,
				                                                                  sizeDescriptor));
		}

		internal static NAServiceAreaBoundaryType ParseBoundaryType(object param)
		{
			// Null gives Undefined; other objects are parsed from their ToString text.
			return (param != null) ? ParseBoundaryType(param.ToString()) : NAServiceAreaBoundaryType.Undefined;
		}

		internal static NAServiceAreaBoundaryType ParseBoundaryType(string boundaryTypeName)
		{
			if (string.IsNullOrEmpty(boundaryTypeName))
			{
				return NAServiceAreaBoundaryType.Undefined;
			}

			// Tests the Dissolve, Overlap and Split labels in that order, ignoring case under
			// invariant rules. Anything else gives Undefined.
			NAServiceAreaBoundaryType boundType = NAServiceAreaBoundaryType.Undefined;

			if (boundaryTypeName.Equals(NAEnumConverterRes.BoundaryDissolve, StringComparison.InvariantCultureIgnoreCase))
			{
				boundType = NAServiceAreaBoundaryType.Dissolve;
			}
			else
			{
				if (boundaryTypeName.Equals(NAEnumConverterRes.BoundaryOverlap,
				                            StringComparison.InvariantCultureIgnoreCase))
				{
					boundType = NAServiceAreaBoundaryType.Overlap;
				}
				else
				{
					// ReSharper disable once RedundantIfElseBlock
					if (boundaryTypeName.Equals(NAEnumConverterRes.BoundarySplit, StringComparison.InvariantCultureIgnoreCase))
					{
						boundType = NAServiceAreaBoundaryType.Split;
					}
				}
			}

			return boundType;
		}

		#endregion

		#region NAServiceAreaTopologyType

		internal static string TopologyTypeToString(NAServiceAreaTopologyType topologyType)
		{
			string topoType;

			// Ring and Disk have labels. Undefined and unlisted values give empty text.
			switch (topologyType)
			{
				case NAServiceAreaTopologyType.Undefined:
					topoType = string.Empty;
					break;
				case NAServiceAreaTopologyType.Ring:
					topoType = NAEnumConverterRes.TopologyTypeRing;
					break;
				case NAServiceAreaTopologyType.Disk:
					topoType = NAEnumConverterRes.TopologyTypeDisk;
					break;
				default:
					topoType = string.Empty;
					break;
			}

			return topoType;
		}

		internal static string TopologyTypeToTooltipString(NAServiceAreaTopologyType topologyType)
		{
			string tipTopoType = string.Empty;

			// Same cases as TopologyTypeToString, but returns the tooltip resource text.
			switch (topologyType)
			{
				case NAServiceAreaTopologyType.Undefined:
					tipTopoType = string.Empty;
					break;
				case NAServiceAreaTopologyType.Ring:
					tipTopoType = NAEnumConverterRes.TopologyTypeTooltipRing;
					break;
				case NAServiceAreaTopologyType.Disk:
					tipTopoType = NAEnumConverterRes.TopologyTypeTooltipDisk;
					break;
			}

			return tipTopoType;
		}

		private static string TopologyTypeToBaseImageResourceKey(NAServiceAreaTopologyType topologyType)
		{
			// The key is "PolygonTopology" plus "Rings" or "Disks", so Ring gives
			// "PolygonTopologyRings". Undefined gives null.
			const string baseResourceKeyPrefix = "Polygon" + "Topology";
			string topoTypeSuffix = string.Empty;

			switch (topologyType)
			{
				case NAServiceAreaTopologyType.Undefined:
					topoTypeSuffix = string.Empty;
					break;
				case NAServiceAreaTopologyType.Ring:
					topoTypeSuffix = "Rings";
					break;
				case NAServiceAreaTopologyType.Disk:
					topoTypeSuffix = "Disks";
					break;
			}

			string resourceKey = topoTypeSuffix;

			if (!string.IsNullOrEmpty(resourceKey))
			{
				return baseResourceKeyPrefix + resourceKey;
			}

			return null;
		}

		internal static string TopologyTypeToImageResourceKey(NAServiceAreaTopologyType topologyType,
		                                                      string sizeDescriptor = "Large")
		{
			// The base key, which may be null, and the descriptor ("Large" by default) are joined
			// by GetImageResourceKey.
			string resourceKey = TopologyTypeToBaseImageResourceKey(topologyType);

			string fullResourceKey = NAImageResourceHelper.GetImageResourceKey(resourceKey, sizeDescriptor);
			return fullResourceKey;
		}

		internal static System.Windows.Media.ImageSource TopologyTypeToImage(NAServiceAreaTopologyType topologyType,
		                                                                      string sizeDescriptor = "Large")
		{
			return
				NAImageResourceHelper.FindResourceImage(TopologyTypeToImageResourceKey(topologyType, sizeDescriptor));
		}

		internal static NAServiceAreaTopologyType ParseTopologyType(string topologyTypeName)
		{
			if (string.IsNullOrEmpty(topologyTypeName))
			{
				return NAServiceAreaTopologyType.Undefined;
			}

			// Recognizes only the Ring and Disk labels, ignoring case under invariant rules. Null,
			// empty or unmatched text gives Undefined.
			NAServiceAreaTopologyType suType = NAServiceAreaTopologyType.Undefined;

			if (topologyTypeName.Equals(NAEnumConverterRes.TopologyTypeRing,
			                            StringComparison.InvariantCultureIgnoreCase))
			{
				suType = NAServiceAreaTopologyType.Ring;
			}
			else
			{
				// ReSharper disable once RedundantIfElseBlock
				if (topologyTypeName.Equals(NAEnumConverterRes.TopologyTypeDisk,
				                            StringComparison.InvariantCultureIgnoreCase))
				{
					suType = NAServiceAreaTopologyType.Disk;
				}
			}

			return suType;
		}

		#endregion

		#region NALocationAllocationProblemType

		internal static string LocationAllocationProblemTypeToString(
				NALocationAllocationProblemType problemType)
		{
			string outputProblemType;

			// Each of the seven problem types reads its own label. Undefined and values not listed
			// give empty text.
			switch (problemType)
			{
				case NALocationAllocationProblemType.Undefined:
					outputProblemType = string.Empty;
					break;

				case NALocationAllocationProblemType.MinimizeWeightedImpedance:
					outputProblemType =
							NAEnumConverterRes.LocationAllocation_ProblemType_MinimizeWeightedImpedance;
					break;

				case NALocationAllocationProblemType.MaximizeCoverage:
					outputProblemType =
							NAEnumConverterRes.LocationAllocation_ProblemType_MaximizeCoverage;
					break;

				case NALocationAllocationProblemType.MaximizeCoverageMinimizeFacilities:
					outputProblemType =
						   NAEnumConverterRes.LocationAllocation_ProblemType_MaximizeCoverageMinimizeFacilities;
					break;

				case NALocationAllocationProblemType.MaximizeAttendance:
					outputProblemType =
							NAEnumConverterRes.LocationAllocation_ProblemType_MaximizeAttendance;
					break;

				case NALocationAllocationProblemType.MaximizeMarketShare:
					outputProblemType =
							NAEnumConverterRes.LocationAllocation_ProblemType_MaximizeMarketShare;
					break;

				case NALocationAllocationProblemType.MaximizeTargetMarketShare:
					outputProblemType =
							NAEnumConverterRes.LocationAllocation_ProblemType_MaximizeTargetMarketShare;
					break;
				case NALocationAllocationProblemType.MaximizeCapacitatedCoverage:
					outputProblemType =
							NAEnumConverterRes.LocationAllocation_ProblemType_MaximizeCapacitatedCoverage;
					break;
				default:
					outputProblemType = string.Empty;
					break;
			}

			return outputProblemType;
		}

		internal static string LocationAllocationProblemTypeToDescription(
				NALocationAllocationProblemType enumValue)
		{
			string description;

			// Same cases as LocationAllocationProblemTypeToString, but returns the longer
			// _Description resource for each problem type.
			switch (enumValue)
			{
				case NALocationAllocationProblemType.Undefined:
					description = string.Empty;
					break;

				case NALocationAllocationProblemType.MinimizeWeightedImpedance:
					description =
							NAEnumConverterRes.LocationAllocation_ProblemType_MinimizeWeightedImpedance_Description;
					break;

				case NALocationAllocationProblemType.MaximizeCoverage:
					description =
							NAEnumConverterRes.LocationAllocation_ProblemType_MaximizeCoverage_Description;
					break;

				case NALocationAllocationProblemType.MaximizeCoverageMinimizeFacilities:
					description =
						   NAEnumConverterRes.LocationAllocation_ProblemType_MaximizeCoverageMinimizeFacilities_Description;
					break;

				case NALocationAllocationProblemType.MaximizeAttendance:
					description =
							NAEnumConverterRes.LocationAllocation_ProblemType_MaximizeAttendance_Description;
					break;

				case NALocationAllocationProblemType.MaximizeMarketShare:
					description =
							NAEnumConverterRes.LocationAllocation_ProblemType_MaximizeMarketShare_Description;
					break;

				case NALocationAllocationProblemType.MaximizeTargetMarketShare:
					description =
							NAEnumConverterRes.LocationAllocation_ProblemType_MaximizeTargetMarketShare_Description;
					break;
				case NALocationAllocationProblemType.MaximizeCapacitatedCoverage:
					description =
							NAEnumConverterRes.LocationAllocation_ProblemType_MaximizeCapacitatedCoverage_Description;
					break;
				default:
					description = string.Empty;
					break;
			}

			return description;
		}

		private static string LocationAllocationProblemTypeToBaseImageResourceKey(
				NALocationAllocationProblemType enumValue)
		{
			// The key is "LAProblemType" plus a short form. MaximizeCoverageMinimizeFacilities
			// gives "LAProblemTypeMaxCoverageMinFacilities", and MaximizeTargetMarketShare gives
			// "LAProblemTypeTargetMarketShare", without "Max".
			const string baseResourceKeyPrefix = "LA" + "ProblemType";
			string imageSizeDescriptor = string.Empty;

			switch (enumValue)
			{

				case NALocationAllocationProblemType.Undefined:
					imageSizeDescriptor = string.Empty;
					break;

				case NALocationAllocationProblemType.MinimizeWeightedImpedance:
					imageSizeDescriptor = "MinWeightCost";
					break;

				case NALocationAllocationProblemType.MaximizeCoverage:
					imageSizeDescriptor = "MaxCoverage";
					break;

				case NALocationAllocationProblemType.MaximizeCoverageMinimizeFacilities:
					imageSizeDescriptor = "MaxCoverageMinFacilities";
					break;

				case NALocationAllocationProblemType.MaximizeAttendance:
					imageSizeDescriptor = "MaxAttendance";
					break;

				case NALocationAllocationProblemType.MaximizeMarketShare:
					imageSizeDescriptor = "MaxMarketShare";
					break;

				case NALocationAllocationProblemType.MaximizeTargetMarketShare:
					imageSizeDescriptor = "TargetMarketShare";
					break;

				case NALocationAllocationProblemType.MaximizeCapacitatedCoverage:
					imageSizeDescriptor = "MaxCapacitatedCoverage";
					break;
			}

			string resourceKey = imageSizeDescriptor;

			// Undefined and unlisted problem types leave the fragment empty and return null.
			if (!string.IsNullOrEmpty(resourceKey))
			{
				return baseResourceKeyPrefix + resourceKey;
			}

			return null;
		}

		internal static string LocationAllocationProblemTypeToImageResourceKey(
				NALocationAllocationProblemType enumValue, string sizeDescriptor = "Large")
		{

			// Joins the base key, which may be null, with the descriptor ("Large" by default)
			// through GetImageResourceKey.
			string resourceKey = LocationAllocationProblemTypeToBaseImageResourceKey(enumValue);

			string fullResourceKey = NAImageResourceHelper.GetImageResourceKey(resourceKey, sizeDescriptor);
			return fullResourceKey;
		}

		internal static System.Windows.Media.ImageSource LocationAllocationProblemTypeToImage(
				NALocationAllocationProblemType enumValue, string sizeDescriptor = "Large")
		{
			return
					NAImageResourceHelper.FindResourceImage(
							LocationAllocationProblemTypeToImageResourceKey(enumValue, sizeDescriptor));
		}

		internal static NALocationAllocationProblemType ParseLocationAllocationProblemType(
				string problemTypeName)
		{
			if (string.IsNullOrEmpty(problemTypeName))
			{
				return NALocationAllocationProblemType.Undefined;
			}

			// Tests the seven localized problem labels in the order
			// LocationAllocationProblemTypeToString lists them, ignoring case under invariant
			// rules. The first equal label wins, and no match leaves Undefined.
			NALocationAllocationProblemType typeEnumValue = NALocationAllocationProblemType.Undefined;

			if (problemTypeName
					.Equals(NAEnumConverterRes.LocationAllocation_ProblemType_MinimizeWeightedImpedance,
							StringComparison.InvariantCultureIgnoreCase))
			{
				typeEnumValue = NALocationAllocationProblemType.MinimizeWeightedImpedance;
			}
			else
			{
				if (problemTypeName
						.Equals(NAEnumConverterRes.LocationAllocation_ProblemType_MaximizeCoverage,
								StringComparison.InvariantCultureIgnoreCase))
				{
					typeEnumValue = NALocationAllocationProblemType.MaximizeCoverage;
				}
				else
				{
					if (problemTypeName
							.Equals(NAEnumConverterRes
							        .LocationAllocation_ProblemType_MaximizeCoverageMinimizeFacilities,
					                StringComparison.InvariantCultureIgnoreCase))
					{
						typeEnumValue = NALocationAllocationProblemType.MaximizeCoverageMinimizeFacilities;
					}
					else
					{
						if (problemTypeName
								.Equals(NAEnumConverterRes.LocationAllocation_ProblemType_MaximizeAttendance,
										StringComparison.InvariantCultureIgnoreCase))
						{
							typeEnumValue = NALocationAllocationProblemType.MaximizeAttendance;
						}
						else
						{
							if (problemTypeName
									.Equals(NAEnumConverterRes
											.LocationAllocation_ProblemType_MaximizeMarketShare,
											StringComparison.InvariantCultureIgnoreCase))
							{
								typeEnumValue = NALocationAllocationProblemType.MaximizeMarketShare;
							}
							else
							{
								if (problemTypeName
										.Equals(NAEnumConverterRes
												.LocationAllocation_ProblemType_MaximizeTargetMarketShare,
												StringComparison.InvariantCultureIgnoreCase))
								{
									typeEnumValue = NALocationAllocationProblemType.MaximizeTargetMarketShare;
								}
								else
								{
									// ReSharper disable once RedundantIfElseBlock
									if (problemTypeName
											.Equals(
													NAEnumConverterRes
															.LocationAllocation_ProblemType_MaximizeCapacitatedCoverage,
													StringComparison.InvariantCultureIgnoreCase))
									{
										typeEnumValue = NALocationAllocationProblemType.MaximizeCapacitatedCoverage;
									}
								}
							}
						}
					}
				}
			}

			return typeEnumValue;
		}

		#endregion
		#region NAWasteCollectionModeType

		internal static string WasteCollectionModeTypeToString(
				NAWasteCollectionModeType enumValue)
		{
			string outputType;

			// This enum has no Undefined case here. None has a real label, and values not listed
			// give empty text.
			switch (enumValue)
			{
				case NAWasteCollectionModeType.None:
					outputType =
							NAEnumConverterRes.WasteCollection_ModeType_None;
					break;

				case NAWasteCollectionModeType.OneSide:
					outputType =
							NAEnumConverterRes.WasteCollection_ModeType_OneSide;
					break;

				case NAWasteCollectionModeType.BothSides:
					outputType =
						   NAEnumConverterRes.WasteCollection_ModeType_BothSides;
					break;

				default:
					outputType = string.Empty;
					break;
			}

			return outputType;
		}

		internal static string WasteCollectionModeTypeToDescription(
				NAWasteCollectionModeType enumValue)
		{
			string outputDescription;

			// Same cases as WasteCollectionModeTypeToString, but returns the _Description resource
			// text.
			switch (enumValue)
			{
				case NAWasteCollectionModeType.None:
					outputDescription =
							NAEnumConverterRes.WasteCollection_ModeType_None_Description;
					break;

				case NAWasteCollectionModeType.OneSide:
					outputDescription =
							NAEnumConverterRes.WasteCollection_ModeType_OneSide_Description;
					break;

				case NAWasteCollectionModeType.BothSides:
					outputDescription =
						   NAEnumConverterRes.WasteCollection_ModeType_BothSides_Description;
					break;

				default:
					outputDescription = string.Empty;
					break;
			}

			return outputDescription;
		}

		private static string WasteCollectionModeTypeToBaseImageResourceKey(
				NAWasteCollectionModeType enumValue)
		{
			// Starts from the class constant baseResourceKeyPrefix,
			// "NetworkAnalystCollectionMode". OneSide and BothSides add to it, giving
			// "NetworkAnalystCollectionModeOneSide", while None replaces it completely with
			// "TableField".
			string resourceKey = NAEnumConverter.baseResourceKeyPrefix;

			switch (enumValue)
			{
				case NAWasteCollectionModeType.None:
					resourceKey = "TableField";
					break;

				case NAWasteCollectionModeType.OneSide:
					resourceKey += "OneSide";
					break;

				case NAWasteCollectionModeType.BothSides:
					resourceKey += "BothSides";
					break;

				default:
					// Values not listed return null, and the key method below turns that into
					// empty text.
					resourceKey = null;
					break;
			}

			return resourceKey;
		}

		/// <summary>
		/// A class-level constant used by the waste collection builder. The other builders declare
		/// local constants with the same name, which hide this field inside their own methods.
		/// </summary>
		private const string baseResourceKeyPrefix = "NetworkAnalystCollectionMode";

		internal static string WasteCollectionModeTypeToImageResourceKey(
				NAWasteCollectionModeType enumValue, int size = 32)
		{
			string resourceKey = WasteCollectionModeTypeToBaseImageResourceKey(enumValue);

			// Unlike the other key methods, a null or empty base key returns empty text here,
			// before any size descriptor is computed or GetImageResourceKey is called.
			if (string.IsNullOrEmpty(resourceKey))
			{
				return string.Empty;
			}

			string sizeDescriptor = NAImageResourceHelper.GetSizeDescriptor(size);
			string fullResourceKey = NAImageResourceHelper.GetImageResourceKey(resourceKey, sizeDescriptor, string.Empty);
			return fullResourceKey;
		}

		internal static System.Windows.Media.ImageSource WasteCollectionModeTypeToImage(
				NAWasteCollectionModeType enumValue, int size = 32)
		{
			return
					NAImageResourceHelper.FindResourceImage(
							WasteCollectionModeTypeToImageResourceKey(enumValue, size));
		}

		internal static NAWasteCollectionModeType ParseWasteCollectionModeEnumValue(object value)
		{
			// Null input falls back to None, matching the fallback in the string overload below.
			return (value != null) ? ParseWasteCollectionModeEnumValue(value.ToString()) : NAWasteCollectionModeType.None;
		}

		internal static NAWasteCollectionModeType ParseWasteCollectionModeEnumValue(string enumValueName)
		{
			if (string.IsNullOrEmpty(enumValueName))
			{
				return NAWasteCollectionModeType.None;
			}

			// Only the OneSide and BothSides labels are compared. The None label is never tested;
			// it gives None through the fallback, as does any unmatched text.
			NAWasteCollectionModeType typeEnumValue = NAWasteCollectionModeType.None;

			if (enumValueName
					.Equals(NAEnumConverterRes.WasteCollection_ModeType_OneSide,
							StringComparison.InvariantCultureIgnoreCase))
			{
				typeEnumValue = NAWasteCollectionModeType.OneSide;
			}
			else
			{
				// ReSharper disable once RedundantIfElseBlock
				if (enumValueName
						.Equals(NAEnumConverterRes.WasteCollection_ModeType_BothSides,
								StringComparison.InvariantCultureIgnoreCase))
				{
					typeEnumValue = NAWasteCollectionModeType.BothSides;
				}
			}

			return typeEnumValue;
		}

		#endregion

		#region Unit conversion

		internal static double EsriNetworkAttributeUnitsToMinutes(this double value, esriNetworkAttributeUnits units)
		{
			double minutes;
			// An extension on double. Time units convert with factors of 60 and 24: 90 seconds
			// gives 1.5 minutes, 2 hours gives 120 and 1 day gives 1440. Unknown gives 0, while
			// length units or any other value throw an Exception.
			switch (units)
			{
				case esriNetworkAttributeUnits.esriNAUSeconds:
					minutes = value / 60;
					break;
				case esriNetworkAttributeUnits.esriNAUMinutes:
					minutes = value;
					break;
				case esriNetworkAttributeUnits.esriNAUHours:
					minutes = value * 60;
					break;
				case esriNetworkAttributeUnits.esriNAUDays:
					minutes = value * 60 * 24;
					break;
				case esriNetworkAttributeUnits.esriNAUUnknown:
					minutes = 0;
					break;
				default:
					throw new Exception("Units are not time units");
			}
			return minutes;
		}

		internal static double EsriNetworkAttributeUnitsToMeters(this double value, esriNetworkAttributeUnits units)
		{
			double meters;
			// Each length unit is divided by its count per meter. One mile gives 1 / 0.00062137,
			// about 1609.3 meters, and 10 feet gives 10 / 3.2808, about 3.048 meters. Metric units
			// use exact powers of ten.
			switch (units)
			{
				case esriNetworkAttributeUnits.esriNAUInches:
					meters = value / 39.37;
					break;
				case esriNetworkAttributeUnits.esriNAUFeet:
					meters = value / 3.2808;
					break;
				case esriNetworkAttributeUnits.esriNAUYards:
					meters = value / 1.0936;
					break;
				case esriNetworkAttributeUnits.esriNAUMiles:
					meters = value / 0.00062137;
					break;
				case esriNetworkAttributeUnits.esriNAUNauticalMiles:
					meters = value / 0.00053996;
					break;
				case esriNetworkAttributeUnits.esriNAUMillimeters:
					meters = value / 1000.0;
					break;
				case esriNetworkAttributeUnits.esriNAUCentimeters:
					meters = value / 100.0;
					break;
				case esriNetworkAttributeUnits.esriNAUMeters:
					meters = value;
					break;
				case esriNetworkAttributeUnits.esriNAUKilometers:
					meters = value * 1000.0;
					break;
				case esriNetworkAttributeUnits.esriNAUDecimeters:
					meters = value / 10.0;
					break;
				case esriNetworkAttributeUnits.esriNAUDecimalDegrees:
					// Decimal degrees are multiplied by the fixed factor 111325.0, so 0.5 gives
					// 55662.5 meters. No other input, such as latitude, changes the result.
					meters = value * 111325.0;
					break;
				case esriNetworkAttributeUnits.esriNAUUnknown:
					// Unknown gives 0. Time units and any other value not listed reach the default
					// branch and throw an Exception.
					meters = 0;
					break;
				default:
					throw new Exception("Units are not length units");
			}
			return meters;
		}
		#endregion
	}

}
