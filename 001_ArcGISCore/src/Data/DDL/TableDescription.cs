using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.Data.DDL
{
	/// <summary>
	/// Metadata that describes a subtype field in a geodatabase.
	/// </summary>
	public sealed class SubtypeFieldDescription : Description
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SubtypeFieldDescription"/> class using the specified subtype field name and subtypes.
		/// </summary>
		/// <param name="subtypeFieldName">The name of the field to use as the basis of subtyping.</param>
		/// <param name="subtypes">Dictionary of subtype codes and their corresponding names.</param>
		public SubtypeFieldDescription(string subtypeFieldName, Dictionary<int, string> subtypes)
		{
			// Only the dictionary is checked for null. An empty dictionary is accepted, and the
			// codes are not range-checked here.
			GeodatabaseUtil.ThrowIfArgumentIsNull(subtypes, nameof(subtypes));

			SetName(subtypeFieldName);
			// The caller's dictionary is kept by reference, so later changes to it show through
			// Subtypes.
			Subtypes = subtypes;
			// Code 0 is the default even when the dictionary contains no key 0.
			DefaultSubtypeCode = 0;
		}

		/// <summary>
		/// Gets or sets the default subtype code associated with the Subtype Field Description.
		/// </summary>
		public int DefaultSubtypeCode { get; set; }

		/// <summary>
		/// A collection of subtype names and codes.
		/// </summary>
		/// <remarks>
		/// Valid subtype codes are 0 to 32767.
		/// Valid subtype names are max 128 length when accessed through SQL.
		/// </remarks>
		public Dictionary<int, string> Subtypes { get; }
	}

	/// <summary>
	/// Metadata that describes the properties that a table must have.
	/// </summary>
	public class TableDescription : Description
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private protected List<FieldDescription> _fieldDescriptions = new List<FieldDescription>();

		[EditorBrowsable(EditorBrowsableState.Never)]
		private protected SubtypeFieldDescription _subtypeFieldDescription;

		/// <summary>
		/// Initializes a new instance of the <see cref="TableDescription"/> class using the specified <see cref="ArcGIS.Core.Data.TableDefinition"/>.
		/// </summary>
		/// <param name="tableDefinition">The table schema to initialize the table description.</param>
		public TableDescription(TableDefinition tableDefinition)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(tableDefinition, nameof(tableDefinition));
			tableDefinition.ValidateCall();

			// The name is unqualified first, so the description carries only the bare table name
			// taken from the definition.
			InitializeFromDefinition(DDLUtil.GetUnqualifiedName(tableDefinition), tableDefinition);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TableDescription"/> class using the specified
		/// name and <see cref="ArcGIS.Core.Data.TableDefinition"/>.
		/// </summary>
		/// <param name="name">The name of this <see cref="TableDescription"/> instance.</param>
		/// <param name="tableDefinition">The table schema to initialize the table description.</param>
		public TableDescription(string name, TableDefinition tableDefinition)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(tableDefinition, nameof(tableDefinition));
			tableDefinition.ValidateCall();

			InitializeFromDefinition(name, tableDefinition);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitializeFromDefinition(string name, TableDefinition tableDefinition)
		{
			SetName(name);
			AliasName = tableDefinition.GetAliasName();

			string subtypeField = tableDefinition.GetSubtypeField();
			// Subtypes are read only when the definition names a subtype field. Otherwise fields
			// are built with null subtypes.
			if (!string.IsNullOrEmpty(subtypeField))
			{
				IReadOnlyList<Subtype> subtypes = null;
				Dictionary<int, string> subtypeCollection = new Dictionary<int, string>();

				try
				{
					// The subtype list is passed to every FieldDescription before the finally
					// block disposes it, so the field descriptions must be built inside the try
					// block.
					subtypes = tableDefinition.GetSubtypes();
					foreach (Subtype subtype in subtypes)
					{
						// Add throws on a repeated code, so a definition with duplicate subtype
						// codes fails here.
						subtypeCollection.Add(subtype.GetCode(), subtype.GetName());
					}

					_fieldDescriptions = GetFieldDescriptionsFromDefinition(tableDefinition, subtypes);
				}
				finally
				{
					ArcGIS.Core.Internal.Interop.Dispose(subtypes);
				}

				// The default code is read from the definition and overrides the 0 that the
				// SubtypeFieldDescription constructor sets.
				int defaultSubtypeCode = tableDefinition.GetDefaultSubtypeCode();
				SubtypeFieldDescription = new SubtypeFieldDescription(subtypeField, subtypeCollection)
				{
					DefaultSubtypeCode = defaultSubtypeCode
				};
			}
			else
			{
				_fieldDescriptions = GetFieldDescriptionsFromDefinition(tableDefinition, null);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private List<FieldDescription> GetFieldDescriptionsFromDefinition(TableDefinition tableDefinition, IReadOnlyList<Subtype> subtypes)
		{
			List<FieldDescription> fieldDescriptions = new List<FieldDescription>();
			IReadOnlyList<Field> fields = tableDefinition.GetFieldsInternal();
			// For a feature class, the geometry, area and length fields are left out. The shape is
			// described separately by ShapeDescription.
			if (tableDefinition is FeatureClassDefinition featureClassDefinition)
			{
				string areaField = featureClassDefinition.GetAreaField();
				string lengthField = featureClassDefinition.GetLengthField();

				foreach (Field field in fields)
				{
					// Don't build descriptions for geometry and area fields.
					// Also don't build descriptions for existing fields with invalid description characters - these are assumed to be the shape fields that interop returns.
					// The new SpatialReference and name of the shape field may be passed into the ShapeDescription override.
					if (field.FieldType != FieldType.Geometry &&
						field.Name.IndexOfAny(GeodatabaseUtil.DDL_INVALID_DESCRIPTION_CHARACTERS) == -1 &&
						!field.Name.Equals(areaField, System.StringComparison.OrdinalIgnoreCase) &&
						!field.Name.Equals(lengthField, System.StringComparison.OrdinalIgnoreCase))
					{
						fieldDescriptions.Add(new FieldDescription(field, subtypes));
					}
				}

				return fieldDescriptions;
			}

			// After the feature-class branch, only the plain table path is left. A null definition
			// throws instead of returning an empty list.
			if (tableDefinition != null)
			{
				foreach (Field field in fields)
				{
					// Don't build descriptions for geometry and area fields
					// Also don't build descriptions for existing fields with invalid description characters - these are assumed to be the shape fields that interop returns.
					if (field.FieldType != FieldType.Geometry && field.Name.IndexOfAny(GeodatabaseUtil.DDL_INVALID_DESCRIPTION_CHARACTERS) == -1)
					{
						fieldDescriptions.Add(new FieldDescription(field, subtypes));
					}
				}
			}
			else
			{
				throw new System.InvalidOperationException("Invalid Table Definition.");
			}

			return fieldDescriptions;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TableDescription"/> class using the specified
		/// table name and collection of field descriptions.
		/// </summary>
		/// <remarks>
		/// If no field with OBJECTID as the <see cref="FieldDescription.Name"/> is found, method will automatically
		/// add one. If an ObjectID field is explicitly included the <see cref="FieldDescription.Alias"/> will be respected.
		/// </remarks>
		/// <param name="name">The name of this table description.</param>
		/// <param name="fieldDescriptions">The collection of field descriptions that constitute this table description.</param>
		public TableDescription(string name, IEnumerable<FieldDescription> fieldDescriptions)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(fieldDescriptions, nameof(fieldDescriptions));

			SetName(name);
			_fieldDescriptions = GetFieldDescriptionsFromList(fieldDescriptions);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private List<FieldDescription> GetFieldDescriptionsFromList(IEnumerable<FieldDescription> fieldDescriptions)
		{
			int objectIdCount = 0;
			int globalIdCount = 0;
			// Count() enumerates the sequence once, and the loop below enumerates it again, so the
			// input must give the same items both times.
			int totalFieldCount = fieldDescriptions.Count();

			// The capacity has one spare slot for the ObjectID field that may be appended at the
			// end.
			List<FieldDescription> descriptionsToUse = new List<FieldDescription>(totalFieldCount + 1);
			HashSet<string> fieldNames = new HashSet<string>();

			foreach (FieldDescription fieldDescription in fieldDescriptions)
			{
				if (fieldDescription.FieldType == FieldType.OID)
				{
					// ObjectID and GlobalID fields must be non-nullable, and each may appear at
					// most once.
					if (fieldDescription.IsNullable)
					{
						throw new System.ArgumentException("The ObjectID field must be non-nullable.");
					}

					// The post-increment compares the old count, so the first OID passes (0 > 0 is
					// false) and the second throws (1 > 0).
					if (objectIdCount++ > 0)
					{
						throw new System.ArgumentException("The Fields collection contained multiple ObjectID fields.");
					}
				}
				else if (fieldDescription.FieldType == FieldType.GlobalID)
				{
					if (fieldDescription.IsNullable)
					{
						throw new System.ArgumentException("The GlobalID field must be non-nullable.");
					}

					if (globalIdCount++ > 0)
					{
						throw new System.ArgumentException("The Fields collection contained multiple GlobalID fields.");
					}
				}

				// Every field, including OID and GlobalID, goes through the default, domain and
				// length checks in this order. The first failure throws.
				ValidateDefaultValue(fieldDescription);
				ValidateDomainDescription(fieldDescription);
				ValidateLengthPrecisionAndScale(fieldDescription);

				// HashSet.Add ignores a repeat, so duplicates show up only as a smaller set than
				// the input count. The default comparer is case-sensitive, so "Name" and "NAME"
				// count as different.
				fieldNames.Add(fieldDescription.Name);
				descriptionsToUse.Add(fieldDescription);
			}

			// For example, 5 descriptions with one repeated name give 4 distinct names, so this
			// throws.
			if (totalFieldCount != fieldNames.Count)
			{
				throw new System.ArgumentException("The table contains multiple fields with the same name.");
			}

			// When no OID field is given, one is appended last, so the returned list can be one
			// longer than the input.
			if (objectIdCount == 0)
			{
				descriptionsToUse.Add(FieldDescription.CreateObjectIDField());
			}

			return descriptionsToUse;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ValidateDefaultValue(FieldDescription fieldDescription)
		{
			// Validate the field-level default values
			object fieldDefaultValue = fieldDescription.GetDefaultValue();
			// A null field-level default is always accepted. Only a non-null value is checked
			// against the field type.
			if (fieldDefaultValue != null && !IsValidDefaultValue(fieldDescription.FieldType, fieldDefaultValue))
			{
				throw new System.ArgumentException("The default value's type does not match the field type for the field \"" + fieldDescription.Name + "\".");
			}

			// Validate the subtype-level default values
			if (fieldDescription.SubtypeCodeToDefaultValueMapping != null)
			{
				foreach (KeyValuePair<int, object> mapping in fieldDescription.SubtypeCodeToDefaultValueMapping)
				{
					// Subtype-level defaults are checked with the same type rules, where null is
					// accepted for every type listed.
					if (!IsValidDefaultValue(fieldDescription.FieldType, mapping.Value))
					{
						throw new System.ArgumentException("The subtype-level default value's type does not match the field type for the field \"" + fieldDescription.Name + "\"");
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsValidDefaultValue(ArcGIS.Core.Data.FieldType fieldType, object defaultValue)
		{
			if (fieldType == FieldType.Integer)
			{
				// Integer takes only an int. A short or long value is rejected, with no
				// conversion.
				return defaultValue == null || defaultValue is int;
			}
			else if (fieldType == FieldType.SmallInteger || fieldType == FieldType.BigInteger || fieldType == FieldType.Single || fieldType == FieldType.Double)
			{
				// If the default value isn't null, we'll still allow default values that map to numbers and can be converted to the right type.
				if (defaultValue == null)
				{
					return true;
				}

				// An exact CLR type match is accepted first, then an int is tried as the fallback.
				if (fieldType == FieldType.SmallInteger && defaultValue is short)
				{
					return true;
				}
				if (fieldType == FieldType.BigInteger && defaultValue is long)
				{
					return true;
				}
				if (fieldType == FieldType.Single && defaultValue is float)
				{
					return true;
				}
				if (fieldType == FieldType.Double && defaultValue is double)
				{
					return true;
				}

				// An int default is accepted when its text parses into the target type. For
				// example, 12 passes for SmallInteger, while 40000 fails because it exceeds
				// short.MaxValue (32767).
				if (defaultValue is int)
				{
					if (fieldType == FieldType.SmallInteger)
					{
						return short.TryParse(defaultValue.ToString(), out var _);
					}

					if (fieldType == FieldType.BigInteger)
					{
						return long.TryParse(defaultValue.ToString(), out var _);
					}

					if (fieldType == FieldType.Single)
					{
						return float.TryParse(defaultValue.ToString(), out var _);
					}

					if (fieldType == FieldType.Double)
					{
						return double.TryParse(defaultValue.ToString(), out var _);
					}
				}

				// Any other type, such as a double given to a SmallInteger field or a string given
				// to a numeric field, is rejected.
				return false;
			}
			else if (fieldType == FieldType.String)
			{
				return defaultValue == null || defaultValue is string;
			}
			else if (fieldType == FieldType.Date)
			{
				return defaultValue == null || defaultValue is System.DateTime;
			}
			else if (fieldType == FieldType.DateOnly)
			{
				// DateOnly and TimeOnly fields also accept a DateTime, while TimestampOffset
				// accepts only DateTimeOffset.
				return defaultValue == null || defaultValue is System.DateTime || defaultValue is System.DateOnly;
			}
			else if (fieldType == FieldType.TimeOnly)
			{
				return defaultValue == null || defaultValue is System.DateTime || defaultValue is System.TimeOnly;
			}
			else if (fieldType == FieldType.TimestampOffset)
			{
				return defaultValue == null || defaultValue is System.DateTimeOffset;
			}
			else if (fieldType == FieldType.GUID)
			{
				return defaultValue == null || defaultValue is System.Guid;
			}

			// Field types not listed here, such as OID, GlobalID or Blob, reject any default, even
			// null.
			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ValidateDomainDescription(FieldDescription fieldDescription)
		{
			// Validate the field-level domain
			DomainDescription fieldDomainDescription = fieldDescription.GetDomainDescription();
			// The domain's field type must equal the field's type exactly. A Double domain on a
			// Single field throws.
			if (fieldDomainDescription != null && fieldDescription.FieldType != fieldDomainDescription.FieldType)
			{
				throw new System.ArgumentException("The domain field type does not match the type of the field \"" + fieldDescription.Name + "\".");
			}

			// Validate the subtype-level domain
			if (fieldDescription.SubtypeCodeToDomainMapping != null)
			{
				foreach (KeyValuePair<int, DomainDescription> mapping in fieldDescription.SubtypeCodeToDomainMapping)
				{
					// Every subtype-level domain must match the field type as well. A mismatch in
					// any one of them rejects the field.
					if (fieldDescription.FieldType != mapping.Value.FieldType)
					{
						throw new System.ArgumentException("The subtype-level domain field type does not match the type of the field \"" + fieldDescription.Name + "\".");
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ValidateLengthPrecisionAndScale(FieldDescription fieldDescription)
		{
			// Zero is allowed for Length, Precision and Scale, so only negative values throw.
			if (fieldDescription.Length < 0 ||
				fieldDescription.Precision < 0 ||
				fieldDescription.Scale < 0)
			{
				throw new System.ArgumentException("The FieldDescription's Length, Precision, and Scale values must be greater than or equal to zero.");
			}

			// Scale may not exceed Precision. For example, precision 5 with scale 2 passes, while
			// precision 2 with scale 5 throws.
			if (fieldDescription.Precision < fieldDescription.Scale)
			{
				throw new System.ArgumentException("The FieldDescription's Precision must be greater than or equal to the FieldDescription's Scale.");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TableDescription"/> class using the specified <see cref="ArcGIS.Core.Data.DDL.TableToken"/>."/>.
		/// </summary>
		/// <param name="tableToken">The table token.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="tableToken" /> is <c>null</c>.</exception>
		public TableDescription(TableToken tableToken)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(tableToken, nameof(tableToken));

			// The token's field descriptions are read through FieldDescriptions, whose getter
			// already builds new instances.
			SetName(tableToken._tableDescription.Name);
			AliasName = tableToken._tableDescription.AliasName;

			foreach (FieldDescription fieldDescription in tableToken._tableDescription.FieldDescriptions)
			{
				this._fieldDescriptions.Add(fieldDescription);
			}

			// The subtype field description is shared by reference with the token's description,
			// not copied.
			SubtypeFieldDescription = tableToken._tableDescription.SubtypeFieldDescription;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TableDescription"/> class using the specified <see cref="TableDescription"/>."/>.
		/// </summary>
		/// <param name="tableDescription">The table description.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TableDescription(TableDescription tableDescription)
		{
			// A null source leaves a description with no name and an empty field list.
			if (tableDescription == null)
			{
				return;
			}

			SetName(tableDescription.Name);
			AliasName = tableDescription.AliasName;

			foreach (FieldDescription fieldDescription in tableDescription.FieldDescriptions)
			{
				this._fieldDescriptions.Add(new FieldDescription(fieldDescription));
			}

			SubtypeFieldDescription = tableDescription.SubtypeFieldDescription;
		}

		/// <summary>
		/// An alias name for the table.
		/// </summary>
		public string AliasName { get; set; }

		/// <summary>
		/// The List of <see cref="FieldDescription"/> for this <see cref="ArcGIS.Core.Data.DDL.TableDescription"/>.
		/// </summary>
		public IReadOnlyList<FieldDescription> FieldDescriptions
		{
			get
			{
				// Each call builds new FieldDescription instances, so editing a returned item does
				// not change the stored list.
				List<FieldDescription> fieldDescriptions = new List<FieldDescription>();
				foreach (FieldDescription fieldDescription in _fieldDescriptions)
				{
					fieldDescriptions.Add(new FieldDescription(fieldDescription));
				}
				return fieldDescriptions.AsReadOnly();
			}
		}

		/// <summary>
		/// The subtype field for this <see cref="ArcGIS.Core.Data.DDL.TableDescription"/>.
		/// </summary>
		public SubtypeFieldDescription SubtypeFieldDescription
		{
			get
			{
				return _subtypeFieldDescription;
			}

			set
			{
				_subtypeFieldDescription = value;
			}
		}
	}
}
