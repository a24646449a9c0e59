using System;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using ArcGIS.Core.CIM;
using static ArcGIS.Core.CIM.XmlReaderExtensions;
using static ArcGIS.Core.CIM.XmlWriterExtensions;


namespace ArcGIS.Core.Internal.CIM.NAXSerialize
{
	public static class VariantSerializer
	{
		private const long EpochDaysFromOleAutToJSON = 25569L; // VbDate/DATE epoch = 1899-12-30 which is 25569 days offset from Javascript Epoch of 1970-01-01
		private const long SecondsPerDay = 86400L; // 24 hours = 24 * 60 minutes = 24 * 60 * 60 seconds = 86,400 seconds per day
		private const long MillisecondsPerDay = 86400000L; // thousand milliseconds per second = SecondsPerDay * 1000 

		/// <summary>
		/// Reads one variant value from the current XML element and converts it to the .NET type
		/// for varTypeEnumValue. Returns false for unsupported types or when conversion fails.
		/// Returns true with a null value for an empty element.
		/// </summary>
		public static bool ReadElement(XmlReader reader, out object value, VarEnum varTypeEnumValue)
		{
			value = null;

			// An empty element carries no value. The reader must still move past it so the
			// caller's next read starts at the following node.
			if (reader.IsEmptyElement)
			{
				reader.Read();
				return true;
			}

			// Strip off the "vector" bit to determine if there's a potential match
			int varTypeEnumBaseValue = (int)varTypeEnumValue;
			// VT_VECTOR is a flag bit OR-ed onto the element type. Clearing it and comparing to
			// the original tells a list apart from a single value, while keeping the element type
			// for the switch.
			int vectorStrippedVarType = varTypeEnumBaseValue & (~(int)VarEnum.VT_VECTOR);

			// If this is an array
			if (vectorStrippedVarType != varTypeEnumBaseValue)
			{
				switch ((VarEnum)vectorStrippedVarType)
				{
					// I2 and BOOL lists are read as int because the shared array reader has no
					// short or bool form.
					case VarEnum.VT_I2:
					case VarEnum.VT_I4:
					case VarEnum.VT_BOOL:
						value = reader.ReadCIMSimpleArrayElement<int>();
						break;

					case VarEnum.VT_R4:
					case VarEnum.VT_R8:
					case VarEnum.VT_DATE:
						value = reader.ReadCIMSimpleArrayElement<double>();
						break;

					case VarEnum.VT_BSTR:
						value = reader.ReadCIMSimpleArrayElement<string>();
						break;

					// Other vector types not supported
					default:
						return false;
				}
			}
			else
			{				
				switch (varTypeEnumValue)
				{
					case VarEnum.VT_I2:
					case VarEnum.VT_I4:
						// VT_I2 is read as int here. The later ConvertValue call narrows it to
						// Int16, so an out-of-range value such as 40000 makes the method return
						// false.
						value = reader.ReadBasicElement<int>();
						break;

					case VarEnum.VT_R4:
					case VarEnum.VT_R8:
						value = reader.ReadBasicElement<double>();
						break;

					case VarEnum.VT_DATE:
						value = reader.ReadBasicElement<DateTime>();
						break;

					case VarEnum.VT_BSTR:
						value = reader.ReadBasicElement<string>();
						break;

					case VarEnum.VT_BOOL:
						value = reader.ReadBasicElement<bool>();
						break;

					// Other types not supported
					case VarEnum.VT_EMPTY:
					case VarEnum.VT_UNKNOWN:
					default:
						return false;
				}
			}

			// Property usage turns the raw XML value into the runtime type. For VT_DATE, a
			// DateTime read from the element passes through unchanged.
			if (ConvertValue(value, out object convertedValue, varTypeEnumValue, VariantUsageType.Property, VariantFormatType.Xml))
			{
				value = convertedValue;
			}
			else
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Writes one variant value as a named XML element. Nothing is written when conversion
		/// fails. A null or whitespace-only value is written as an "any" null element.
		/// </summary>
		public static void WriteElement(XmlWriter writer, string name, object value, VarEnum varTypeEnumValue)
		{
			if (ConvertValue(value, out object convertedValue, varTypeEnumValue, VariantUsageType.Serialize, VariantFormatType.Xml))
			{
				value = convertedValue;
			}
			else
			{
				return;
			}

			// ConvertValue reports success with a null result for null, DBNull and whitespace-only
			// input. Such values still produce an element, so the property is present on reload.
			if (value == null)
			{
				writer.WriteAnyNull(name);
				return;
			}

			// Strip off the "vector" bit to determine if there's a potential match
			int varTypeEnumBaseValue = (int)varTypeEnumValue;
			int vectorStrippedVarType = varTypeEnumBaseValue & (~(int)VarEnum.VT_VECTOR);

			// If this is an array
			if (vectorStrippedVarType != varTypeEnumBaseValue)
			{
				switch ((VarEnum)vectorStrippedVarType)
				{
					case VarEnum.VT_I2:
					case VarEnum.VT_I4:
					case VarEnum.VT_BOOL:
						writer.WriteArrayElement<int>(name, (int[])value);
						break;

					case VarEnum.VT_R4:
					case VarEnum.VT_R8:
					case VarEnum.VT_DATE:
						writer.WriteArrayElement<double>(name, (double[])value);
						break;

					case VarEnum.VT_BSTR:
						writer.WriteArrayElement<string>(name, (string[])value);
						break;

					// Other vector types not supported
					case VarEnum.VT_CY:
					case VarEnum.VT_ERROR:
					case VarEnum.VT_DISPATCH:
					default:
						return;
				}
			}
			else
			{
				switch (varTypeEnumValue)
				{
					// These are really any types of serializable XML which can't be determined by the Variant's value
					case VarEnum.VT_EMPTY:
					case VarEnum.VT_NULL:
					case VarEnum.VT_UNKNOWN:
					case VarEnum.VT_DISPATCH:
						writer.WriteAnyNull(name);
						break;

					// These map to simple XML types as defined in http://www.w3.org/TR/xmlschema-2/
					default:
						// The converted value is already typed (Int16, int, float, double,
						// DateTime, string or bool), so the writer can choose the XML schema type
						// from its runtime type.
						writer.WriteAnyTypeElement(name, value);
						break;
				}
			}
		}

		/// <summary>
		/// Adds one variant value to jObject as a property named with the JSON form of name.
		/// Nothing is added when conversion fails; a null result becomes an explicit JSON null.
		/// </summary>
		public static void Serialize(JObject jObject, string name, object value, VarEnum varTypeEnumValue, JsonSerializationSettings settings)
		{
			if (ConvertValue(value, out object convertedValue, varTypeEnumValue, VariantUsageType.Serialize, VariantFormatType.Json))
			{
				value = convertedValue;
			}
			else
			{
				return;
			}

			string jsonName = name.AsJsonName();

			if (value == null)
			{
				var jValue = new JValue((object)null);
				jObject.Add(jsonName, jValue);
				return;
			}

			// Strip off the "vector" bit to determine if there's a potential match
			int varTypeEnumBaseValue = (int)varTypeEnumValue;
			int vectorStrippedVarType = varTypeEnumBaseValue & (~(int)VarEnum.VT_VECTOR);

			// If this is an array
			if (vectorStrippedVarType != varTypeEnumBaseValue)
			{
				switch ((VarEnum)vectorStrippedVarType)
				{
					case VarEnum.VT_I2:
					case VarEnum.VT_I4:
					case VarEnum.VT_BOOL:
						jObject.AddSimpleArrayProperty<int>(jsonName, (int[])value);
						break;

					case VarEnum.VT_R4:
					case VarEnum.VT_R8:
					case VarEnum.VT_DATE:
						jObject.AddSimpleArrayProperty<double>(jsonName, (double[])value);
						break;

					case VarEnum.VT_BSTR:
						jObject.AddSimpleArrayProperty<string>(jsonName, (string[])value);
						break;

					// Other vector types not supported
					case VarEnum.VT_CY:
					case VarEnum.VT_DISPATCH:
					case VarEnum.VT_ERROR:
					default:
						return;
				}
			}
			else
			{
				switch (varTypeEnumValue)
				{
					case VarEnum.VT_I2:
						// ConvertValue boxes VT_I2 as Int16. Unboxing needs this exact type, so
						// casting the box straight to int would throw.
						jObject.AddValueProperty(jsonName, (short)value, settings: settings);
						break;

					case VarEnum.VT_I4:
						jObject.AddValueProperty(jsonName, (int)value, settings: settings);
						break;

				 	case VarEnum.VT_R4:
						// A boxed float cannot be unboxed as double. It must be unboxed as float
						// first and then widened.
						jObject.AddValueProperty(jsonName, (double)(float)value, settings: settings);
						break;

					case VarEnum.VT_R8:
						jObject.AddValueProperty(jsonName, (double)value, settings: settings);
						break;

					case VarEnum.VT_DATE:
						// Without the epoch override, ConvertValue gives the OLE Automation day number as a double.
						jObject.AddValueProperty(jsonName, (double)value, settings: settings);
						break;

					case VarEnum.VT_BSTR:
						// For string types, we have to support pass-through escaped JSON,
						// so we can't use the highly efficient escaping function here 
						// which will escape all the special characters. Instead, pass 'true'.
						jObject.AddValueProperty(jsonName, (string)value, forceNoEscaping: true);
						break;

					case VarEnum.VT_BOOL:
						jObject.AddValueProperty(jsonName, (bool)value, settings: settings);
						break;

					// Other types not supported or shouldn't be attempted for serialization due to unknown value/context
					case VarEnum.VT_EMPTY:
					case VarEnum.VT_UNKNOWN:
					default:
						var jValue = new JValue((object)null);
						jObject.Add(jsonName, jValue);
						break;
				}
			}
		}

		/// <summary>
		/// Reads the property for name from jObject and converts it to the variant's runtime type.
		/// value stays null when the object is null or empty, the property is missing, or
		/// conversion fails.
		/// </summary>
		public static void Deserialize(JObject jObject, string name, out object value, VarEnum varTypeEnumValue, JsonDeserializationSettings settings)
		{
			value = null;

			// An empty or null object has no member to look up, so value is left null without
			// attempting conversion.
			if (jObject == null || !jObject.HasValues || jObject.Type == JTokenType.Null)
			{
				return;
			}

			string jsonName = name.AsJsonName();

			// Strip off the "vector" bit to determine if there's a potential match
			int varTypeEnumBaseValue = (int)varTypeEnumValue;
			int vectorStrippedVarType = varTypeEnumBaseValue & (~(int)VarEnum.VT_VECTOR);

			// If this is an array
			if (vectorStrippedVarType != varTypeEnumBaseValue)
			{
				switch ((VarEnum)vectorStrippedVarType)
				{
					case VarEnum.VT_I2:
					case VarEnum.VT_I4:
					case VarEnum.VT_BOOL:
						int[] intArray = null;
						if (jObject.TrySetSimpleArrayMember<int>(jsonName, ref intArray))
						{
							value = intArray;
						}
						break;

					case VarEnum.VT_R4:
					case VarEnum.VT_R8:
					case VarEnum.VT_DATE:
						double[] dblArray = null;
						if (jObject.TrySetSimpleArrayMember<double>(jsonName, ref dblArray))
						{
							value = dblArray;
						}
						break;

					case VarEnum.VT_BSTR:
						string[] strArray = null;
						if (jObject.TrySetSimpleArrayMember<string>(jsonName, ref strArray))
						{
							value = strArray;
						}
						break;

					// Other vector types not supported
					default:
						value = null;
						break;
				}
			}
			else
			{
				switch (varTypeEnumValue)
				{
					case VarEnum.VT_I2:
					case VarEnum.VT_I4:
						int intValue = default(int);
						// I2 and I4 are both read as int. The final ConvertValue call narrows I2
						// to Int16.
						if (jObject.TrySetSimpleMember<int>(jsonName, ref intValue))
						{
							value = intValue;
						}
						break;

					case VarEnum.VT_R4:
					case VarEnum.VT_R8:
						double dblValue = default(double);
						if (jObject.TrySetSimpleMember<double>(jsonName, ref dblValue))
						{
							// Note: Intentionally NOT casting back to a float for consistency with
							// other deserialize paths that do basic set casting, so consumer can
							// investigate any value loss.
							value = dblValue;
						}
						break;

					case VarEnum.VT_DATE:
						DateTime dateValue = default(DateTime);
						if (jObject.TrySetSimpleMember<DateTime>(jsonName, ref dateValue))
						{
							value = dateValue;
						}
						break;

					case VarEnum.VT_BSTR:
						string strValue = null;
						if (jObject.TrySetSimpleMember<string>(jsonName, ref strValue))
						{
							value = strValue;
						}
						break;

					case VarEnum.VT_BOOL:
						bool boolValue = default(bool);
						if (jObject.TrySetSimpleMember<bool>(jsonName, ref boolValue))
						{
							value = boolValue;
						}
						break;

					// These are probably not legitimate. Unclear what deserialization of "any" should be.
					// These may need revisited for default deserialization handling.
					case VarEnum.VT_EMPTY:
					case VarEnum.VT_UNKNOWN:
					default:
						value = null;
						break;
				}
			}

			// A failed conversion gives null rather than a half-converted value, so callers only
			// ever see a correctly typed value or null.
			value = ((ConvertValue(value, out object convertedValue, varTypeEnumValue, VariantUsageType.Property, VariantFormatType.Json)) ? convertedValue : null);
		}

		/// <summary>
		/// Treats null, DBNull and any value whose text is empty or whitespace as null. For
		/// example, "  " counts as null, while 0 and false do not, because their text is "0" and
		/// "False".
		/// </summary>
		internal static bool IsParameterValueNull(object parameterValue)
		{
			return (parameterValue == null || string.IsNullOrWhiteSpace(parameterValue.ToString()) || parameterValue == DBNull.Value);
		}

		/// <summary>
		/// Converts the input value to the appropriate output type based on the varTypeEnumValue.
		/// </summary>
		/// <param name="sourceValue">The source value to be converted.</param>
		/// <param name="destinationValue">The destination value to receive the converted value.</param>
		/// <param name="varTypeEnumValue">The varTypeEnumValue to be used for conversion.</param>
		/// <param name="usageTypeEnumValue">The VariantUsageType to be used for conversion.</param>
		/// <param name="formatTypeEnumValue">The VariantFormatType to be used for conversion.</param>
		/// <param name="overrideTypesEnumValue">The VariantOverrideTypes to apply to the conversion for optional overriding of behavior for specific types.</param>
		/// <returns>True if conversion successful, false otherwise.</returns>
		public static bool ConvertValue(object sourceValue, out object destinationValue, VarEnum varTypeEnumValue, VariantUsageType usageTypeEnumValue, VariantFormatType formatTypeEnumValue, VariantOverrideTypes overrideTypesEnumValue = VariantOverrideTypes.None)
		{
			// Converts sourceValue to the runtime type for a single (non-vector) variant type.
			// Null-like input succeeds with a null result; vector types become int, double or
			// string arrays. For VT_DATE,
			// usage, format and the epoch override together choose between DateTime, OLE
			// Automation double and epoch milliseconds.
			destinationValue = null;

			// Null-like input counts as success so that writers emit an explicit null instead of
			// skipping the property.
			if (IsParameterValueNull(sourceValue))
			{
				return true;
			}

			try
			{
				int varTypeEnumBaseValue = (int)varTypeEnumValue;
				int vectorStrippedVarType = varTypeEnumBaseValue & ~(int)VarEnum.VT_VECTOR;
				// Types carrying the vector flag are converted element by element to the array
				// types used by the readers and writers.
				if (vectorStrippedVarType != varTypeEnumBaseValue)
				{
					if (!(sourceValue is Array sourceArray))
					{
						return false;
					}
					object[] sourceItems = new object[sourceArray.Length];
					Array.Copy(sourceArray, sourceItems, sourceArray.Length);
					switch ((VarEnum)vectorStrippedVarType)
					{
						case VarEnum.VT_I2:
						case VarEnum.VT_I4:
						case VarEnum.VT_BOOL:
							if (TryPrimitiveArrayConvert<int>(sourceItems, out int[] intArray))
							{
								destinationValue = intArray;
								return true;
							}
							return false;

						case VarEnum.VT_R4:
						case VarEnum.VT_R8:
						case VarEnum.VT_DATE:
							if (TryPrimitiveArrayConvert<double>(sourceItems, out double[] dblArray))
							{
								destinationValue = dblArray;
								return true;
							}
							return false;

						case VarEnum.VT_BSTR:
							if (TryPrimitiveArrayConvert<string>(sourceItems, out string[] strArray))
							{
								destinationValue = strArray;
								return true;
							}
							return false;

						default:
							return false;
					}
				}

				// Note basic JS Conversions for supported types come for free using the Convert class
				IConvertible sourceIConvertibleValue = sourceValue as IConvertible;
				switch (varTypeEnumValue)
				{
					case VarEnum.VT_I2:
						// Convert.ChangeType checks range, so 40000 throws OverflowException,
						// which becomes false rather than a wrapped Int16.
						if (TryPrimitiveConvert<Int16>(sourceIConvertibleValue, out Int16 i2Value))
						{
							destinationValue = i2Value;
						}
						break;

					case VarEnum.VT_I4:
						if (TryPrimitiveConvert<int>(sourceIConvertibleValue, out int i4Value))
						{
							destinationValue = i4Value;
						}
						break;

					// Note: We can't have a single method handle single and double precision,
					// because casting of a float to a double results in rounded values based on a loss of precision
					// that might not be expected or preferred. Thus both R4 and R8 are used and
					// both cast to the explicit type from the input, but returned as the larger
					// type for both, since .NET, C#, and Javascript prefer the larger type.
					case VarEnum.VT_R4:
						// The float stays boxed as float here. Callers widen it to double
						// themselves.
						if (TryPrimitiveConvert<float>(sourceIConvertibleValue, out float r4Value))
						{
							destinationValue = r4Value;
						}
						break;

					case VarEnum.VT_R8:
						if (TryPrimitiveConvert<double>(sourceIConvertibleValue, out double r8Value))
						{
							destinationValue = r8Value;
						}
						break;

					case VarEnum.VT_DATE:
						// With the override flag, Serialize produces epoch milliseconds as a long,
						// and Property turns a long back into a DateTime. Numeric input that is
						// not a DateTime is taken as milliseconds already.
						if ((overrideTypesEnumValue & VariantOverrideTypes.DateTimeAsEpochOffsetMilliseconds)
							== VariantOverrideTypes.DateTimeAsEpochOffsetMilliseconds)
						{
							// Javascript is a bit unusual so override to epoch offset when appropriate
							// Milliseconds elapsed since 01/01/1970 00:00:00.000
							if (usageTypeEnumValue == VariantUsageType.Serialize)
							{
								if (sourceValue is DateTime dtValue)
								{
									destinationValue = JavaScriptConvertDateTimeToEpochOffsetMilliseconds(dtValue);
								}
								else
								{
									if (TryPrimitiveConvert<long>(sourceIConvertibleValue, out long jsEpochOffset))
									{
										destinationValue = jsEpochOffset;
									}
								}
							}
							else if (usageTypeEnumValue == VariantUsageType.Property)
							{
								if (sourceValue is DateTime dtValue)
								{
									destinationValue = dtValue;
								}
								else
								{
									if (TryPrimitiveConvert<long>(sourceIConvertibleValue, out long jsEpochOffsetValue))
									{
										destinationValue = JavaScriptConvertEpochOffsetMillisecondsToDateTime(jsEpochOffsetValue);
									}
								}
							}
						}
						else if ((formatTypeEnumValue == VariantFormatType.Xml)
							|| (usageTypeEnumValue == VariantUsageType.Property))
						{
							// Leave out conversion of String here, since this isn't a sane amount of digits for a serialized date.

							// Leave out conversion of Single here, since single precision floating point is too small
							// for expected range of DATE.
							//
							// DateTime is what .NET uses primarily
							if (sourceValue is DateTime dateValue)
							{
								destinationValue = dateValue;
							}
							else
							{
								// Fall back to casting to a double if not a DateTime or Convertible DATE (which is type of Double in C#)
								if (TryPrimitiveConvert<double>(sourceIConvertibleValue, out double doubleValue))
								{
									// FromOADate throws for values outside the OLE Automation
									// range. The catch below turns that into false.
									destinationValue = DateTime.FromOADate(doubleValue);
								}
							}
						}
						else if ((formatTypeEnumValue == VariantFormatType.Json)
							&& (usageTypeEnumValue == VariantUsageType.Serialize))
						{
							// Javascript number is a double, but treats it and uses it in ways
							// unlike and not prominent in other languages such as C# and Python.
							if (sourceValue is DateTime dateValue)
							{
								// Without the override, JSON output holds the OLE Automation day
								// number, for example 25569.5 rather than a date string.
								destinationValue = dateValue.ToOADate();
							}
							else
							{
								if (TryPrimitiveConvert<double>(sourceIConvertibleValue, out double doubleValue))
								{
									destinationValue = doubleValue;
								}
							}
						}
						break;

					case VarEnum.VT_BSTR:
						{
							string strValue = sourceValue.ToString();
							if (!IsParameterValueNull(strValue))
							{
								// Note: Empty strings other than null are accepted

								// Don't need special handling for string types because we just use the ToString()

								destinationValue = strValue;
							}
						}
						break;

					case VarEnum.VT_BOOL:
						if (TryPrimitiveConvert<bool>(sourceIConvertibleValue, out bool boolValue))
						{
							destinationValue = boolValue;
						}
						break;

					// These are probably not legitimate
					case VarEnum.VT_EMPTY:
					case VarEnum.VT_UNKNOWN:
					default:
						destinationValue = null;
						break;
				}

				// Note: The inability to convert must be false if null. However, all
				// input types other than if string is actually null should be null.
				// All strings other than those that are actually null should set destinationValue != null.
				if ((destinationValue == null) && (varTypeEnumValue != VarEnum.VT_BSTR))
				{
					return false;
				}
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns false instead of throwing when the source is null, not IConvertible, out of
		/// range or unparsable. String parsing follows the current culture.
		/// </summary>
		private static bool TryPrimitiveConvert<T>(IConvertible sourceValue, out T destinationValue) where T : IConvertible
		{
			destinationValue = default(T);

			if (sourceValue == null)
			{
				return false;
			}

			try
			{
				destinationValue = (T)Convert.ChangeType(sourceValue, typeof(T));
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private static bool TryPrimitiveArrayConvert<T>(object[] sourceArray, out T[] destinationArray) where T : IConvertible
		{
			destinationArray = Array.Empty<T>();

			if (sourceArray == null)
			{
				return false;
			}

			try
			{
				destinationArray = Array.ConvertAll(sourceArray, sourceItem => (T)Convert.ChangeType(sourceItem, typeof(T)));
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Example: 1970-01-01 12:00 gives OADate 25569.5. Whole day 25569 minus the 25569-day offset
		/// is 0 days, plus 0.5 × 86400 = 43200 s, which is 43,200,000 ms.
		/// </summary>
		internal static long JavaScriptConvertDateTimeToEpochOffsetMilliseconds(DateTime dateTimeValue)
		{
			// ECMAScript doesn't allow sub-millisecond time conversion accuracy since offset is of Epoch is referenced as 
			// integer number of milliseconds. Thus, we round to the nearest "half-millisecond" (ties use the arithmetic round up) to yield optimal lower error offsetting.
			// Ties can't be exact anyway since an epoch day = 25569 is odd (.5 difference of integer check) and base conversion to seconds is multiply by an even num (.5 difference of integer check),
			//  which makes a .5 + .5 = 1.0 (even no fractional remainder).
			// See VALUE(datetime) https://support.microsoft.com/en-us/office/value-function-df4f850a-91d8-406c-8ced-0f29ee57f124

			double doubleValue = dateTimeValue.ToOADate();
			double epochDaysFromPotentialFraction = Math.Truncate(doubleValue);
			// The OADate whole part is the day and its unsigned fraction is the time of day, even
			// for negative OADates before 1899-12-30, so truncation keeps the two apart.
			double timeDaysFromPotentialFraction = Math.Abs(doubleValue - epochDaysFromPotentialFraction);
			var secondsFromPotentialFraction = (timeDaysFromPotentialFraction * (double)SecondsPerDay);
			var sourceEpochMillisecondsWithFractionalPart = (((double)(epochDaysFromPotentialFraction - EpochDaysFromOleAutToJSON) * (double)SecondsPerDay) + (double)secondsFromPotentialFraction) * (double)1e3;

			// Handle rounding by sign
			double roundingHalf = 0.5;
			// Adding ±0.5 before the long cast, which truncates toward zero, rounds halves away
			// from zero. For example, -21,600,000.4 becomes -21,600,000.
			if (sourceEpochMillisecondsWithFractionalPart < 0.0)
			{
				roundingHalf = -0.5;
			}
			var convertedValue = (long)((double)sourceEpochMillisecondsWithFractionalPart + roundingHalf); // half-round up smart rounding down small offsets

			return convertedValue;
		}

		/// <summary>
		/// The inverse of the conversion above. 43,200,000 ms is 0.5 days, plus 25569, giving
		/// OADate 25569.5, which is 1970-01-01 12:00. Out-of-range results throw from FromOADate.
		/// </summary>
		internal static DateTime JavaScriptConvertEpochOffsetMillisecondsToDateTime(long jsEpochOffsetMilliseconds)
		{
			// ECMAScript doesn't allow sub-millisecond time conversion accuracy since offset is of Epoch is referenced as 
			// integer number of milliseconds.

			// Note: Very large doubles will overflow to Infinity and cause exception here. So passing years that are
			// outside the century or so of Now probably won't precisely represent the expected datetime.

			double oleDays = jsEpochOffsetMilliseconds / (double)MillisecondsPerDay + (double)EpochDaysFromOleAutToJSON;
			if (oleDays < 0.0)
			{
				double wholeDays = Math.Floor(oleDays);
				oleDays = wholeDays - (oleDays - wholeDays);
			}
			return DateTime.FromOADate(oleDays);
		}
	}
}
