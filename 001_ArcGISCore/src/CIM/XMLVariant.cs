using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Defines names for types of boxed values associated with a variant.
	/// </summary>
	internal enum XMLVariantType
	{
		/// <summary>Indicates that a variant value has no value.</summary>
		Empty = 0,
		/// <summary>Indicates that a variant value is null.</summary>
		Null = 1,
		/// <summary>Indicates that boxed value is stored as a short.</summary>
		Short = 2,
		/// <summary>Indicates that boxed value is stored as a int.</summary>
		Long = 3,
		/// <summary>Indicates that boxed value is stored as a float.</summary>
		Float = 4,
		/// <summary>Indicates that boxed value is stored as a double.</summary>
		Double = 5,
		/// <summary>Indicates that boxed value is stored as a DateTime.</summary>
		Date = 7,
		/// <summary>Indicates that boxed value is stored as a string.</summary>
		String = 8,
		/// <summary>Indicates that boxed value is stored as an XmlElement.</summary>
		Object = 9,
		/// <summary>Indicates that boxed value is stored as a bool.</summary>
		Bool = 11,
		/// <summary>Indicates that boxed value is stored as an XmlElement.</summary>
		Unknown = 13,
		/// <summary>Bitflag indicating that variant represents an array.</summary>
		Array = 8192,
	}

	/// <summary>
	/// Provides static methods for reading, writing and converting variant values.
	/// </summary>
	internal static class XMLVariant
	{
		/// <summary>
		/// Reads a element into a desired value.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="varType">Type of the variant.</param>
		/// <param name="value">The CIM object.</param>
		/// <returns>true if successful, false otherwise.</returns>
		public static bool ReadElement(XmlReader reader, XMLVariantType varType, out object value)
		{
			value = null;
			// An empty element is consumed so the reader advances past it, and value stays null,
			// which counts as success.
			if (reader.IsEmptyElement)
			{
				reader.ReadBasicElement<int>();
				return true;
			}
			// The Array flag (8192) is cleared to get the element type; if clearing it changes the
			// value, the variant is an array. Example: String|Array = 8200, masked gives 8
			// (String).
			int varTypeInt = (int) varType;
			int arrayVarTypeInt = varTypeInt & ~(int)XMLVariantType.Array;
			if (arrayVarTypeInt != varTypeInt)//Array
			{
				switch ((XMLVariantType)arrayVarTypeInt)
				{
					case XMLVariantType.Short:
						// Short arrays are read as int and narrowed to short later by
						// ConvertToPropertyValue.
						value = reader.ReadCIMSimpleArrayElement<int>();
						break;
					case XMLVariantType.Long:
						value = reader.ReadCIMSimpleArrayElement<int>();
						break;
					case XMLVariantType.Float:
						value = reader.ReadCIMSimpleArrayElement<double>();
						break;
					case XMLVariantType.Double:
						value = reader.ReadCIMSimpleArrayElement<double>();
						break;
					case XMLVariantType.Date:
						// Date arrays are stored as OLE Automation doubles and become DateTime
						// only in ConvertToPropertyValue.
						value = reader.ReadCIMSimpleArrayElement<double>();
						break;
					case XMLVariantType.String:
						value = reader.ReadCIMSimpleArrayElement<string>();
						break;
					case XMLVariantType.Bool:
						// Bool arrays are stored as ints, with -1 for true and 0 for false.
						value = reader.ReadCIMSimpleArrayElement<int>();
						break;
					//Deliberate No Objects in array support.
					default:
						return false;
				}
			}
			else
			{
				switch (varType)
				{
					case XMLVariantType.Short:
						value = reader.ReadBasicElement<int>();
						break;
					case XMLVariantType.Long:
						value = reader.ReadBasicElement<int>();
						break;
					case XMLVariantType.Float:
						value = reader.ReadBasicElement<double>();
						break;
					case XMLVariantType.Double:
						value = reader.ReadBasicElement<double>();
						break;
					case XMLVariantType.Date:
						value = reader.ReadBasicElement<DateTime>();
						break;
					case XMLVariantType.String:
						value = reader.ReadBasicElement<string>();
						break;
					case XMLVariantType.Bool:
						value = reader.ReadBasicElement<bool>();
						break;
					case XMLVariantType.Object:
					case XMLVariantType.Unknown:
						{
							// Object and Unknown values are kept as a standalone XmlElement parsed
							// from the element's full outer XML, so the element name and its
							// xsi:type attribute are preserved.
							string outerXml = reader.ReadOuterXml();
							var document = new XmlDocument();
							document.LoadXml(outerXml);
							value = document.DocumentElement;
						}
						break;
					default:
						return false;
				}
			}
			object listValue;
			// Raw serialized forms are turned into the in-memory forms here; a conversion failure
			// makes the whole read fail even though the XML was consumed.
			if (ConvertToPropertyValue(value, varType, out listValue))
				value = listValue;
			else
				return false;
			return (true);
		}

		/// <summary>
		/// Writes the element.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="name">The name.</param>
		/// <param name="varType">Type of the variant.</param>
		/// <param name="value">The value.</param>
		public static void WriteElement(XmlWriter writer, string name, XMLVariantType varType, object value)
		{
			object valueOut;
			// A value that cannot be converted to the declared type is silently not written at
			// all, not even as a null element.
			if (ConvertToSerializeValue(value, varType, out valueOut))
				value = valueOut;
			else
				return;
			// A null after conversion also covers an empty array, which ConvertToSerializeValue
			// maps to null.
			if (value == null)
			{
				writer.WriteAnyNull(name);
				return;
			}
			int varTypeInt = (int) varType;
			int arrayVarTypeInt = varTypeInt & ~(int)XMLVariantType.Array;
			if (arrayVarTypeInt != varTypeInt) //Array
			{
				var valueType = (XMLVariantType) arrayVarTypeInt;
				switch (valueType)
				{
					case XMLVariantType.Short:
						writer.WriteArrayElement(name, (int[])value);
						break;
					case XMLVariantType.Long:
						writer.WriteArrayElement(name, (int[])value);
						break;
					case XMLVariantType.Float:
						writer.WriteArrayElement(name, (double[])value);
						break;
					case XMLVariantType.Double:
						writer.WriteArrayElement(name, (double[])value);
						break;
					case XMLVariantType.Date:
						writer.WriteArrayElement(name, (double[])value);
						break;
					case XMLVariantType.String:
						writer.WriteArrayElement(name, (string[])value);
						break;
					case XMLVariantType.Bool:
						writer.WriteArrayElement(name, (int[])value);
						break;
					case XMLVariantType.Object:
					case XMLVariantType.Unknown:
						break;
					//Deliberate No Objects in array support.
					default:
						break;
				}
			}
			else
			{
				if(varType == XMLVariantType.Object || varType == XMLVariantType.Unknown)
				{
					if (value is XmlElement outerXml)
					{
						// An embedded element is written only when its local name matches the
						// target name and it carries xsi:type; otherwise nothing is written.
						if (outerXml.LocalName == name)
						{
							XmlAttribute xsiType = outerXml.GetAttributeNode("xsi:type");
							if (xsiType != null)
							{
								writer.WriteStartElement(name);
								writer.WriteAttributeString(xsiType.Prefix, xsiType.LocalName, xsiType.NamespaceURI, xsiType.Value);
								// Only the content is copied; attributes other than xsi:type are
								// not carried over to the written element.
								outerXml.WriteContentTo(writer);
								writer.WriteEndElement();
							}
						}
					}
					return;
				}
				else
				{
					writer.WriteAnyTypeElement(name, value);
				}
			}
		}

        /// <summary>
        /// translates the 'property property' data to a 'serialize property' data
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="varType">Type of the variant.</param>
        /// <param name="serializeValue">The serialize value.</param>
        /// <returns></returns>
        internal static bool ConvertToSerializeValue(object value, XMLVariantType varType, out object serializeValue)
		{
			serializeValue = null;
			if (value == null)
				return true;
			try
			{
				int varTypeInt = (int) varType;
				int arrayVarTypeInt = varTypeInt & ~(int)XMLVariantType.Array;
				if (arrayVarTypeInt != varTypeInt)//Array value
				{
					XMLVariantType arrayVarType = (XMLVariantType)arrayVarTypeInt;
					switch (arrayVarType)
					{
						case XMLVariantType.Short:
							{
								//ambiguous situation between what we store internally in the prop arrays and what a user may set. 
								//massage the enumerable input into an array.
								//inputs (implicit) that need massaging
								if(value is IEnumerable<int> intList)
									value = Array.ConvertAll(intList.ToArray(), a => (short)a);
								//internal arrays that need convertion.
								if (value is IEnumerable<short> shortList)
								{
									var temp = shortList.ToArray();
									// Shorts are widened back to int because the serialized array
									// form for Short is int[].
									serializeValue = Array.ConvertAll(temp, a => (int)a);
								}
							}
							break;
						case XMLVariantType.Long:
							{
								//ambiguous situation between what we store internally in the prop arrays and what a user may set. 
								//massage the enumerable input into an array.
								//inputs that need massaging
								if (value is IEnumerable<short>)
									value = Array.ConvertAll(((IEnumerable<short>)value).ToArray<short>(), a => (int)a);
								if (value is IEnumerable<int>)
								{
									var temp = ((IEnumerable<int>)value).ToArray<int>();
									serializeValue = temp;
								}
							}
							break;
						case XMLVariantType.Float:
							{
								//ambiguous situation between what we store internally in the prop arrays and what a user may set. 
								//massage the enumerable input into an array.

								//inputs (implicit) that need MASSAGING
								if (value is IEnumerable<double>)
									value = Array.ConvertAll(((IEnumerable<double>)value).ToArray(), a => (float)a);

								//internal arrays that need CONVERTION
								if (value is IEnumerable<float>)
								{
									var temp = ((IEnumerable<float>)value).ToArray<float>();
									// Floats are widened to double for writing, matching the
									// double[] that ReadElement produces for Float arrays.
									serializeValue = Array.ConvertAll<float, double>(temp, a => a);
								}
							}
							break;
						case XMLVariantType.Double:
							{
								//ambiguous situation between what we store internally in the prop arrays and what a user may set. 
								//massage the enumerable input into an array.

								//inputs (implicit) that need MASSAGING
								if (value is IEnumerable<float>)
									value = Array.ConvertAll(((IEnumerable<float>)value).ToArray(), a => (double)a);

								//internal arrays that need CONVERTION
								if (value is IEnumerable<double>)
								{
									var temp = ((IEnumerable<double>)value).ToArray<double>();
									serializeValue = temp;
								}
							}
							break;
						case XMLVariantType.Date:
							{
								//ambiguous situation between what we store internally in the prop arrays and what a user may set. 
								//massage the enumerable input into an array.

								//inputs (implicit) that need MASSAGING
								if (value is IEnumerable<double>)
									value = Array.ConvertAll(((IEnumerable<double>)value).ToArray(), a => DateTime.FromOADate(a));

								//internal arrays that need CONVERTION
								if (value is IEnumerable<DateTime>)
								{
									var temp = ((IEnumerable<DateTime>)value).ToArray<DateTime>();
									serializeValue = Array.ConvertAll<DateTime, double>(temp, a => a.ToOADate());
								}
							}
							break;
						case XMLVariantType.Bool:
							{
								//inputs (implicit) that need MASSAGING
								if (value is IEnumerable<bool>)
									value = Array.ConvertAll(((IEnumerable<bool>)value).ToArray(), a => a ? -1 : 0);

								//internal arrays that need CONVERTION
								if (value is IEnumerable<int>)
								{
									var temp = ((IEnumerable<int>)value).ToArray<int>();
									// Any nonzero int is normalized to -1, so 1 and -1 both
									// serialize as true.
									serializeValue = Array.ConvertAll(temp, a => a != 0 ? -1 : 0);
								}
							}
							break;
						case XMLVariantType.String:
							{
								//inputs (implicit) that need MASSAGING
								if (value is IEnumerable<string>)
								{
									string[] temp = ((IEnumerable<string>)value).ToArray();
									serializeValue = temp;
									break;
								}
								// A non-string sequence is converted item by item with ToString,
								// and null items become empty strings.
								if (!(value is System.Collections.IEnumerable list))
									break;
								var newList = new List<string>();
								foreach (object obj in list)
								{
									string newValue = String.Empty;
									if (obj != null)
									{
										newValue = obj.ToString();
									}
									newList.Add(newValue);
								}
								serializeValue = newList.ToArray();
							}
							break;
						case XMLVariantType.Object:
						case XMLVariantType.Unknown:
							{
								if (value is XmlElement properCast && properCast.GetAttributeNode("xsi:type") != null)
								{
									serializeValue = properCast;
								}
							}
							break;
						//Missing Object array types
						default:
							serializeValue = null;
							break;
					}

					// Any element type not matched above leaves serializeValue null, which is
					// reported as failure.
					if (!(serializeValue is Array serializeArray))
						return (false);
					// An empty array is treated as no value, so it is written as a null element.
					if (serializeArray.GetLength(0) == 0)
						serializeValue = null;
				}
				else//Solo Value
				{
					object solo = null;
					switch (varType)
					{
						case XMLVariantType.Short:
							if (value is int)
								value = (short)((int)value);
							if (value is short shortSolo)
								solo = shortSolo;
							break;
						case XMLVariantType.Long:
							if (value is short valueShort)
								value = (int)valueShort;
							if (value is int intSolo)
								solo = intSolo;
							break;
						case XMLVariantType.Float:
							if (value is double doubleForFloat)
								value = (float)doubleForFloat;
							if (value is float floatSolo)
								solo = floatSolo;
							break;
						case XMLVariantType.Double:
							if (value is float valueFloat)
								value = (double)valueFloat;
							if (value is double doubleSolo)
								solo = doubleSolo;
							break;
						case XMLVariantType.Date:
							if (value is double valueDouble)
								value = DateTime.FromOADate(valueDouble);
							if (value is DateTime)
								solo = value;
							break;
						case XMLVariantType.String:
							// An empty string stays null but still succeeds because String is
							// exempt from the failure check below.
							string sValue = value.ToString();
							if (!String.IsNullOrEmpty(sValue))
								solo = sValue;
							break;
						case XMLVariantType.Bool:
							if (value is short shortForBool)
								value = (int)shortForBool;
							if (value is int valueInt)
								value = valueInt != 0;
							if (value is bool)
								solo = value;
							break;
						case XMLVariantType.Object:
						case XMLVariantType.Unknown:
							if (value is XmlElement properCast && properCast.GetAttributeNode("xsi:type") != null)
							{
								solo = properCast;
							}
							break;
						//Deliberate No object as a BPArray in property/attribute.
						default:
							solo = null;
							break;
					}
					serializeValue = solo;
					// For every type except String, a value that did not match the expected type
					// makes the conversion fail.
					if(serializeValue == null)
						if (varType != XMLVariantType.String)
							return (false);
				}
			}
			catch (Exception)
			{
				//Ignore, returns false by default
				return (false);
			}
			return (true);
		}

        /// <summary>
        /// translates the 'serialize property' data to a 'property property' data
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="varType">Type of the variant.</param>
        /// <param name="propertyValue">The serialize value.</param>
        /// <returns></returns>
        internal static bool ConvertToPropertyValue(object value, XMLVariantType varType, out object propertyValue)
		{
			propertyValue = null;
			if (value == null)
				return (true);
			try
			{
				int varTypeInt = (int) varType;
				int arrayVarTypeInt = varTypeInt & ~(int)XMLVariantType.Array;
				if (arrayVarTypeInt != varTypeInt)//Array value
				{
					switch ((XMLVariantType) arrayVarTypeInt)
					{
						case XMLVariantType.Short:
							//ambiguous situation between what we store internally in the prop arrays and what a user may set. 
							//massage the enumerable input into an array.
							propertyValue = Array.ConvertAll<int, short>((int[])value, element => (short)element);
							break;
						case XMLVariantType.Long:
							//ambiguous situation between what we store internally in the prop arrays and what a user may set. 
							//massage the enumerable input into an array.
							propertyValue = (int[])value;
							break;
						case XMLVariantType.Float:
							//ambiguous situation between what we store internally in the prop arrays and what a user may set. 
							//massage the enumerable input into an array.
							propertyValue = Array.ConvertAll<double, float>((double[])value, element => (float)element);
							break;
						case XMLVariantType.Double:
							//ambiguous situation between what we store internally in the prop arrays and what a user may set. 
							//massage the enumerable input into an array.
							propertyValue = (double[])value;
							break;
						case XMLVariantType.Date:
							//ambiguous situation between what we store internally in the prop arrays and what a user may set. 
							//massage the enumerable input into an array.
							propertyValue = Array.ConvertAll<double, DateTime>((double[])value, DateTime.FromOADate);
							break;
						case XMLVariantType.Bool:
							//ambiguous situation between what we store internally in the prop arrays and what a user may set. 
							//massage the enumerable input into an array.
							propertyValue = Array.ConvertAll<int, int>((int[])value, element => element != 0 ? -1 : 0);
							break;
						case XMLVariantType.String:
							propertyValue = (string[])value;
							break;
						//Deliberate unprocessible arrays
						default:
							propertyValue = null;
							break;
					}
					if (!(propertyValue is Array propertyArray))
						return (false);
					// An empty array read from XML becomes null, the same as on the write path.
					if (propertyArray.GetLength(0) == 0)
						propertyValue = null;
				}
				else if (!ConvertToSerializeValue(value, varType, out propertyValue))
				{
					propertyValue = null;
					return (false);
				}
			}
			catch (Exception)
			{
				//Ignore, returns false by default
				return (false);
			}
			return (true);
		}
	}
}
