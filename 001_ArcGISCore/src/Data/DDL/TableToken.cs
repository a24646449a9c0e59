using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace ArcGIS.Core.Data.DDL
{
	/// <summary>Defines a token used to construct <see cref="DDLTask"/>s that create, modify, delete and rename tables.</summary>
	/// <remarks>
	/// <para>Instances of this class encapsulate the information needed to construct DDL tasks for creating, modifying, and deleting tables, readers, load-only tables and
	/// standalone feature classes outside feature datasets.</para>
	/// <para>The information that will be encapsulated by a Table Token is dependent on the DDL execution command to be used. For example, when creating a new table this token will encapsulate
	/// the name of the table as well as the Field Descriptions for the non-system fields contained within the table.</para>
	/// <para>After the tokens are constructed, a collection of Table Tokens can be passed to Geodatabase.ExecuteDDL along with the desired DDL execute command.</para>
	/// <para>See the topic <see cref="Geodatabase.ExecuteDDL"/> for an example of how to create a new table.</para>
	/// </remarks>
	/// <seealso cref="Geodatabase.ExecuteDDL"/>
	/// <seealso cref="DatabaseManager.ExecuteDDL(Datastore, IReadOnlyList{Token}, ITransactionToken)"/>
	public class TableToken : Token
	{
		/// <summary>Definition of the table associated with this token</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TableDescription _tableDescription;

		/// <summary>Construct a new <see cref="TableToken"/> for operations other than rename</summary>
		/// <param name="operation">The operation to be performed</param>
		/// <param name="tableDescription">The table description</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TableToken(string operation, TableDescription tableDescription)
			: base(operation, tableDescription.Name)
		{
			// Delete operations need only the operation name and object name that the base
			// constructor wrote, so no alias, field or subtype elements are added and
			// _tableDescription is left unset.
			if (operation.Equals("DeleteTable", StringComparison.OrdinalIgnoreCase) || operation.Equals("DeleteFeatureClass", StringComparison.OrdinalIgnoreCase))
				return;

			var xmlDocument = new XmlDocument();
			// OperationsXml already holds the operation element built by the base constructor, and
			// everything below is appended to that element so the engine reads a single document.
			xmlDocument.LoadXml(OperationsXml);
#pragma warning disable CS8602
			// FirstChild is the operation root element, because the base constructor builds a
			// document with no XML declaration.
			var firstChild = xmlDocument.FirstChild;
#pragma warning restore CS8602

			if (!string.IsNullOrEmpty(tableDescription.AliasName))
			{
				var nameElement = xmlDocument.CreateElement("table_alias");
#pragma warning disable CS8602
				// The alias is trimmed, so leading or trailing spaces never reach the engine; an
				// empty or null alias writes no element at all.
				nameElement.InnerText = tableDescription.AliasName.Trim();
#pragma warning restore CS8602
				firstChild.AppendChild(nameElement);
			}

			// Each field element comes from a separate XmlDocument in CreateFieldXmlElement and
			// has to be imported before it can be appended here, or AppendChild would throw.
			var fieldDescriptions = tableDescription.FieldDescriptions;
			// The field_descriptions element is always written, even when there are no fields, so
			// the engine always finds the element.
			var fieldDescriptionsElement = xmlDocument.CreateElement("field_descriptions");
			foreach (FieldDescription fd in fieldDescriptions)
			{
				var nextFieldElement = xmlDocument.ImportNode(CreateFieldXmlElement(fd), true) as XmlElement;
				fieldDescriptionsElement.AppendChild(nextFieldElement);
			}

			firstChild.AppendChild(fieldDescriptionsElement);

			// Subtype information is written only when a subtype field is described, and its
			// default code is written even when there are no subtypes.
			var subtypeFieldDescription = tableDescription.SubtypeFieldDescription;
			if (subtypeFieldDescription != null)
			{
				var subtypeElement = xmlDocument.CreateElement("subtype_information");

				var subtypeFieldDescriptionElement = xmlDocument.CreateElement("subtype_field_description");

				var subtypeFieldNameElement = xmlDocument.CreateElement("subtype_field_name");
				subtypeFieldNameElement.InnerText = subtypeFieldDescription.Name;
				subtypeFieldDescriptionElement.AppendChild(subtypeFieldNameElement);

				var defaultSubtypeCodeElement = xmlDocument.CreateElement("default_subtype_code");
				defaultSubtypeCodeElement.InnerText = subtypeFieldDescription.DefaultSubtypeCode.ToString();
				subtypeFieldDescriptionElement.AppendChild(defaultSubtypeCodeElement);

#pragma warning disable CS8602
				var subtypeDictionary = subtypeFieldDescription.Subtypes;
#pragma warning restore CS8602
				// An empty or null subtype dictionary leaves out the subtypes list, and the
				// subtype-level domains and defaults are skipped below for the same reason.
				if (subtypeDictionary != null && subtypeDictionary.Count > 0)
				{
					var mainSubtypeElement = xmlDocument.CreateElement("subtypes");
#pragma warning disable CS8602
					foreach (var (code, name) in subtypeFieldDescription.Subtypes)
					{
						var subtypeCode = code;
						var subtypeName = name;

						var singleSubtypeElement = xmlDocument.CreateElement("subtype");

						var nextCodeElement = xmlDocument.CreateElement("code");
						nextCodeElement.InnerText = subtypeCode.ToString();

						var nextNameElement = xmlDocument.CreateElement("name");
						nextNameElement.InnerText = subtypeName;

						singleSubtypeElement.AppendChild(nextCodeElement);
						singleSubtypeElement.AppendChild(nextNameElement);

						mainSubtypeElement.AppendChild(singleSubtypeElement);
					}
#pragma warning restore CS8602
					subtypeFieldDescriptionElement.AppendChild(mainSubtypeElement);
				}
				subtypeElement.AppendChild(subtypeFieldDescriptionElement);

				if (subtypeDictionary != null && subtypeDictionary.Count > 0)
				{
					// Note: The Subtype DefaultValue and Domain should be neutralized when they are the same as the defaults in the
					// field descriptions. Otherwise, those defaults would become overrides which can result in the issues
					// posted in AN - 00065772 - Subtype domain override does not help when subtype domain not initialized.
					// For example, if the domain was None (null), and there was a subtype field. In prior versions this would
					// override default domains set per subtype to the same as the field's domain description.

					var (neutralizedSubtypeDomainDescriptions, neutralizedSubtypeDefaultValues) = DDLUtil.GetSubtypeLevelComponents(fieldDescriptions, subtypeDictionary);
					// Lay out the domain information for these if we have any.
					if (neutralizedSubtypeDomainDescriptions.Count > 0)
					{
						// Only domains and defaults that differ from the field-level values reach
						// this point, because GetSubtypeLevelComponents has already dropped the
						// ones that match the field description.
						var subtypeDomainsElement = xmlDocument.CreateElement("subtype_level_domain_descriptions");

						foreach (var subLevelPair in neutralizedSubtypeDomainDescriptions)
						{
							var singleSubLevelElement = xmlDocument.CreateElement("subtype_level_domain_description");

							var subtypeCodeElement = xmlDocument.CreateElement("subtype_code");
							subtypeCodeElement.InnerText = subLevelPair.Key.ToString();
							singleSubLevelElement.AppendChild(subtypeCodeElement);

							var fieldNameDomainDescriptionPairsElement = xmlDocument.CreateElement("field_name_domain_description_pairs");
							foreach (var singleSubtypeEntry in subLevelPair.Value)
							{
								var domainDescription = singleSubtypeEntry.DomainDescription;
								// An entry with no domain writes no pair, so a subtype code can
								// end up with an empty field_name_domain_description_pairs
								// element.
								if (domainDescription != null)
								{
									var singleFieldNameDomainDescriptionElement = xmlDocument.CreateElement("field_name_domain_description_pair");

									// Field Name.
									var fieldNameElement = xmlDocument.CreateElement("field_name");
									fieldNameElement.InnerText = singleSubtypeEntry.FieldName;
									singleFieldNameDomainDescriptionElement.AppendChild(fieldNameElement);

									// Domain description.
									var domainNameElement = xmlDocument.CreateElement("domain_name");
									domainNameElement.InnerText = domainDescription.Name;
									singleFieldNameDomainDescriptionElement.AppendChild(domainNameElement);

									// Type of the domain.
									var domainTypeElement = xmlDocument.CreateElement("domain_type");
									// The exact type is compared rather than using is, so
									// subclasses of the two domain description types are rejected
									// by the throw below.
									if (domainDescription.GetType() == typeof(CodedValueDomainDescription))
									{
										domainTypeElement.InnerText = "CodedValueDomain";
									}
									else if (domainDescription.GetType() == typeof(RangeDomainDescription))
									{
										domainTypeElement.InnerText = "RangeDomain";
									}
									else
									{
										throw new ArgumentException("Invalid domain description.");
									}
									singleFieldNameDomainDescriptionElement.AppendChild(domainTypeElement);

									// Now add the entire pair to the parent.
									fieldNameDomainDescriptionPairsElement.AppendChild(singleFieldNameDomainDescriptionElement);
								}
							}
							singleSubLevelElement.AppendChild(fieldNameDomainDescriptionPairsElement);
							subtypeDomainsElement.AppendChild(singleSubLevelElement);
						}
						subtypeElement.AppendChild(subtypeDomainsElement);
					}
					if (neutralizedSubtypeDefaultValues.Count > 0)
					{
						var subtypeDefaultsElement = xmlDocument.CreateElement("subtype_level_default_values");

						foreach (var defaultValuesPair in neutralizedSubtypeDefaultValues)
						{
							var singleSubtypeElement = xmlDocument.CreateElement("subtype_level_default_value");

							// Subtype code.
							var subtypeCodeElement = xmlDocument.CreateElement("subtype_code");
							subtypeCodeElement.InnerText = defaultValuesPair.Key.ToString();
							singleSubtypeElement.AppendChild(subtypeCodeElement);

							var singleFieldNameDefaultValue = xmlDocument.CreateElement("field_name_default_value_pairs");

							foreach (var defaultValue in defaultValuesPair.Value)
							{
#pragma warning disable CS8602
								var defaultObject = defaultValue.DefaultValue;
#pragma warning restore CS8602
								// A null default writes no pair, which means "no override" rather
								// than an explicit null.
								if (defaultObject != null)
								{
									var fieldName = defaultValue.FieldName;
									var type = defaultValue.FieldType;
									var precision = defaultValue.FieldPrecision;

									var singlePairElement = xmlDocument.CreateElement("field_name_default_value_pair");

									// Field name.
									var fieldNameElement = xmlDocument.CreateElement("field_name");
									fieldNameElement.InnerText = fieldName;
									singlePairElement.AppendChild(fieldNameElement);

									// Field type.
									var fieldTypeElement = xmlDocument.CreateElement("field_type");
									fieldTypeElement.InnerText = type.ToString();
									singlePairElement.AppendChild(fieldTypeElement);

									// Default value.
									var defaultValueElement = xmlDocument.CreateElement("default_value");
									// Timestamp offsets and high-precision dates (precision 1) use
									// GeodatabaseUtil formatting, and other values use ToString
									// with the current culture. This branch has no TimeOnly case,
									// unlike CreateFieldXmlElement.
									if (type == FieldType.TimestampOffset && defaultObject is DateTimeOffset non_null_tso)
									{
										defaultValueElement.InnerText = GeodatabaseUtil.GetTimestampOffsetString(non_null_tso);
									}
									else if (type == FieldType.Date && precision == 1 && defaultObject is DateTime non_null_dt)
									{
										defaultValueElement.InnerText = GeodatabaseUtil.GetHighPrecisionDateString(non_null_dt);
									}
									else
									{
                                        defaultValueElement.InnerText = defaultObject.ToString();
                                    }
									singlePairElement.AppendChild(defaultValueElement);

									// Now add the entire pair to the default values.
									singleFieldNameDefaultValue.AppendChild(singlePairElement);
								}
							}
							singleSubtypeElement.AppendChild(singleFieldNameDefaultValue);
							subtypeDefaultsElement.AppendChild(singleSubtypeElement);
						}
						subtypeElement.AppendChild(subtypeDefaultsElement);
					}
				}
				firstChild.AppendChild(subtypeElement);
			}
			// The enlarged root element is written back over OperationsXml, replacing the bare
			// version from the base constructor.
			OperationsXml = firstChild.OuterXml;
			this._tableDescription = tableDescription;
		}

		/// <summary>Construct a new <see cref="TableToken"/> for table rename operation</summary>
		/// <param name="operation">The operation to be performed</param>
		/// <param name="tableDescription">The table description</param>
		/// <param name="newName">The new name for the table</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TableToken(string operation, TableDescription tableDescription, string newName)
			: base(operation, tableDescription.Name, newName)
		{
			// These comparisons are ordinal and case-sensitive, unlike the delete check in the
			// first constructor, which ignores case. Any other name throws before the description
			// is stored.
			if (!operation.Equals("RenameTable") && !operation.Equals("RenameFeatureClass") && !operation.Equals("RenameAnnotationFeatureClass") && !operation.Equals("RenameDimensionFeatureClass"))
				throw new InvalidOperationException();

			// The stored description takes the new name but keeps the old fields and alias, and no
			// subtype or field XML is added for a rename.
			this._tableDescription = new TableDescription(newName, tableDescription.FieldDescriptions) { AliasName = tableDescription.AliasName };
		}

		/// <summary>Construct a new <see cref="TableToken"/> for the modify field operation</summary>
		/// <param name="operation">The operation to be performed</param>
		/// <param name="tableDescription">The table description</param>
		/// <param name="oldFieldName">The name of the field being modified</param>
		/// <param name="fieldDescription">The modified definition of the field</param>
		internal TableToken(string operation, TableDescription tableDescription, string oldFieldName, FieldDescription fieldDescription)
			: base(operation, tableDescription.Name)
		{
			// The comparison is case-sensitive, so only "ModifyField" exactly is accepted.
			if (!operation.Equals("ModifyField"))
				throw new InvalidOperationException();

			var xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(OperationsXml);
#pragma warning disable CS8602
			var firstChild = xmlDocument.FirstChild;
#pragma warning restore CS8602
			var fieldNameElement = xmlDocument.CreateElement("field_name");
			fieldNameElement.InnerText = oldFieldName;
			// The old field name is written before the new field definition so the engine can find
			// the field to change.
			firstChild.AppendChild(fieldNameElement);
			var fieldElement = xmlDocument.ImportNode(CreateFieldXmlElement(fieldDescription), true) as XmlElement;
			firstChild.AppendChild(fieldElement);

			// Get the subtype information; if any, grab the folded dictionaries and use it to build the
			// subtype level information -- only if it's got a single codevalued or range domain for
			// simplicity. Otherwise throw.


			var neutralizedSubtypeDomainDescriptions = new Dictionary<int, (DomainDescription? domainDescription, object? defaultValue)>();
			// These two mappings are not null-checked here; the loop at 308 and the ContainsKey at
			// 310 dereference them without a guard.
			var otherSubtypeDomainDescriptions = fieldDescription.SubtypeCodeToDomainMapping;
			var otherSubtypeDefaultValues = fieldDescription.SubtypeCodeToDefaultValueMapping;

			int subtypeCode;
			// Set up a subtype domain that is a tuple of the two.
			if (otherSubtypeDomainDescriptions != null && otherSubtypeDomainDescriptions.Count > 0)
			{
				// Codes that have a domain come first, each paired with its default if one exists.
				// The later loop adds codes that have a default only, so each code appears once.
				// For example, domains {1:A} and defaults {1:5, 2:7} give {1:(A,5), 2:(null,7)}.
				foreach (var entry in otherSubtypeDomainDescriptions)
				{
					subtypeCode = entry.Key;
					if (otherSubtypeDefaultValues.ContainsKey(subtypeCode))
					{
						neutralizedSubtypeDomainDescriptions.Add(subtypeCode, (entry.Value, otherSubtypeDefaultValues[subtypeCode]));
					}
					else
					{
						neutralizedSubtypeDomainDescriptions.Add(subtypeCode, (entry.Value, null));
					}
				}
			}
			// Default value with no domain.
			foreach (var entry in otherSubtypeDefaultValues)
			{
				subtypeCode = entry.Key;
				// Codes already added in the domain loop are skipped, because Add would throw on a
				// duplicate key.
				if (!otherSubtypeDomainDescriptions.ContainsKey(subtypeCode))
				{
					neutralizedSubtypeDomainDescriptions.Add(subtypeCode, (null, otherSubtypeDefaultValues[subtypeCode]));
				}
			}
			// At this point, we're done with the other dictionaries and we have a neutralized version ready to go.
			if (neutralizedSubtypeDomainDescriptions.Count > 0)
			{
				var subLevelPropertiesElement = xmlDocument.CreateElement("subtype_level_properties");
				foreach (var entry in neutralizedSubtypeDomainDescriptions)
				{
					var subLevelPropertyElement = xmlDocument.CreateElement("subtype_level_property");

					// Subtype code.
					var subtypeCodeElement = xmlDocument.CreateElement("subtype_code");
					subtypeCodeElement.InnerText = entry.Key.ToString();
					subLevelPropertyElement.AppendChild(subtypeCodeElement);

					var (domainDescription, defaultValue) = entry.Value;

					if (domainDescription != null)
					{
						// Bundle up the domain description.
						var subLevelDomainDescriptionElement = xmlDocument.CreateElement("subtype_level_domain_description");
						var domainNameElement = xmlDocument.CreateElement("domain_name");
						domainNameElement.InnerText = domainDescription.Name.ToString();
						subLevelDomainDescriptionElement.AppendChild(domainNameElement);

						var domainTypeElement = xmlDocument.CreateElement("domain_type");
						if (domainDescription.GetType() == typeof(CodedValueDomainDescription))
						{
							domainTypeElement.InnerText = "CodedValueDomain";
						}
						else if (domainDescription.GetType() == typeof(RangeDomainDescription))
						{
							domainTypeElement.InnerText = "RangeDomain";
						}
						else
						{
							throw new ArgumentException("Invalid domain description.");
						}
						subLevelDomainDescriptionElement.AppendChild(domainTypeElement);
						subLevelPropertyElement.AppendChild(subLevelDomainDescriptionElement);
					}
					if (defaultValue != null)
					{
						// Bundle up the default value.
						var subLevelDefaultValueElement = xmlDocument.CreateElement("subtype_level_default_value");
						var defaultValueElement = xmlDocument.CreateElement("default_value");
						// Here the default is written with plain ToString, with no timestamp or
						// date formatting, unlike the table-level path.
						defaultValueElement.InnerText = defaultValue.ToString();
						subLevelDefaultValueElement.AppendChild(defaultValueElement);
						subLevelPropertyElement.AppendChild(subLevelDefaultValueElement);
					}
					subLevelPropertiesElement.AppendChild(subLevelPropertyElement);
				}
				firstChild.AppendChild(subLevelPropertiesElement);
			}
			OperationsXml = firstChild.OuterXml;
			this._tableDescription = tableDescription;
		}

		#region Toolbox

		/// <summary>
		/// Convert a FieldDescription into the proper XML element for token creation.
		/// </summary>
		/// <param name="fieldDescription">The field description.</param>
		/// <returns>A well-structured XML element.</returns>
		/// <exception cref="ArgumentException">Invalid domain description.</exception>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal static XmlElement CreateFieldXmlElement(FieldDescription fieldDescription)
		{
			var xmlDocument = new XmlDocument();

			var fdElement = xmlDocument.CreateElement("field_description");

			var nameElement = xmlDocument.CreateElement("name");
			nameElement.InnerText = fieldDescription.Name;
			fdElement.AppendChild(nameElement);

			if (!string.IsNullOrEmpty(fieldDescription.AliasName))
			{
				var aliasElement = xmlDocument.CreateElement("alias");
				aliasElement.InnerText = fieldDescription.AliasName;
				fdElement.AppendChild(aliasElement);
			}

#pragma warning disable CS8625
			// Only a non-null default writes an element. The date branches below check both the
			// field type and the runtime type, and fall back to ToString when either does not
			// match.
			var defaultValueObject = fieldDescription.GetDefaultValue();
#pragma warning restore CS8625
			if (defaultValueObject != null)
			{
				var defaultValueElement = xmlDocument.CreateElement("default_value");
#pragma warning disable CS8604
				if (fieldDescription.FieldType == FieldType.TimestampOffset && defaultValueObject is DateTimeOffset tso)
				{
					defaultValueElement.InnerText = GeodatabaseUtil.GetTimestampOffsetString(tso);
				}
				else if (fieldDescription.FieldType == FieldType.TimeOnly && defaultValueObject is TimeOnly time)
				{
					// ToLongTimeString depends on the current culture.
					defaultValueElement.InnerText = time.ToLongTimeString();
				}
				else if (fieldDescription.FieldType == FieldType.Date && fieldDescription.Precision == 1 && defaultValueObject is DateTime dt)
				{
					defaultValueElement.InnerText = GeodatabaseUtil.GetHighPrecisionDateString(dt);
				}
				else
				{
					defaultValueElement.InnerText = defaultValueObject.ToString();
				}
#pragma warning restore CS8604
				fdElement.AppendChild(defaultValueElement);
			}

			var domainDescription = fieldDescription.GetDomainDescription();
			if (domainDescription != null)
			{
				var domainDescriptionElement = xmlDocument.CreateElement("domain_description");

				var domainNameElement = xmlDocument.CreateElement("domain_name");
				domainNameElement.InnerText = domainDescription.Name;
				domainDescriptionElement.AppendChild(domainNameElement);

				var domainFieldTypeElement = xmlDocument.CreateElement("domain_field_type");
				domainFieldTypeElement.InnerText = domainDescription.FieldType.ToString();
				domainDescriptionElement.AppendChild(domainFieldTypeElement);

				var domainTypeElement = xmlDocument.CreateElement("domain_type");
				// As in the constructor, only these two exact domain types are accepted, and any
				// other type throws.
				if (domainDescription.GetType() == typeof(CodedValueDomainDescription))
				{
					domainTypeElement.InnerText = "CodedValueDomain";
				}
				else if (domainDescription.GetType() == typeof(RangeDomainDescription))
				{
					domainTypeElement.InnerText = "RangeDomain";
				}
				else
				{
					throw new ArgumentException("Invalid domain description.");
				}
				domainDescriptionElement.AppendChild(domainTypeElement);

				fdElement.AppendChild(domainDescriptionElement);
			}

			// Type, nullability, length, precision and scale are always written, even when they
			// are zero or unused for the field type.
			var fieldTypeElement = xmlDocument.CreateElement("field_type");
			fieldTypeElement.InnerText = fieldDescription.FieldType.ToString();
			fdElement.AppendChild(fieldTypeElement);

			var isNullableElement = xmlDocument.CreateElement("is_nullable");
			isNullableElement.InnerText = fieldDescription.IsNullable ? "true" : "false";
			fdElement.AppendChild(isNullableElement);

			var lengthElement = xmlDocument.CreateElement("length");
			lengthElement.InnerText = fieldDescription.Length.ToString();
			fdElement.AppendChild(lengthElement);

			var precisionElement = xmlDocument.CreateElement("precision");
			precisionElement.InnerText = fieldDescription.Precision.ToString();
			fdElement.AppendChild(precisionElement);

			var scaleElement = xmlDocument.CreateElement("scale");
			scaleElement.InnerText = fieldDescription.Scale.ToString();
			fdElement.AppendChild(scaleElement);

			return fdElement;
		}

		#endregion Toolbox
	}
}
