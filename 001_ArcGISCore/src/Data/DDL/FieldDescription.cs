using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.DDL
{
	/// <summary>
	/// Class used to create or alter a <see cref="Field"/> object. Use this class with <see cref="TableDescription"/>, <see cref="OIDField"/>, 
	/// <see cref="GlobalIDField"/>, ShapeField, <see cref="FieldDescription"/>, or <see cref="AddDomain"/> to create or alter the fields of 
	/// a <see cref="Table"/> or <see cref="FeatureClass"/>.
	/// </summary>
	/// <remarks>Introduced at 3.1</remarks>
	public class FieldDescription : Description
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private FieldType _fieldType;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private object _defaultValue;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private DomainDescription _domainDescription;

		/// <summary>
		/// Keyed by subtype code; a code that is missing means no subtype-specific default, and
		/// GetDefaultValue returns null for it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Dictionary<int, object> _subtypeCodeToDefaultValueMapping = new Dictionary<int, object>();

		/// <summary>
		/// Keyed by subtype code; a code that is missing means no subtype-specific domain, and
		/// GetDomainDescription returns null for it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Dictionary<int, DomainDescription> _subtypeCodeToDomainMapping = new Dictionary<int, DomainDescription>();

		///<summary>Initializes a new instance of the <see cref="FieldDescription"/> class.</summary>
		///<param name="field">Specifies the field to initialize this object's properties.</param>
		/// <exception cref="ArgumentNullException">field</exception>
		/// <remarks>Introduced at 3.1</remarks>
		public FieldDescription(Field field)
		{
			// The field is checked before SetName reads field.Name, so a null field throws
			// ArgumentNullException rather than a null reference error.
			GeodatabaseUtil.ThrowIfArgumentIsNull(field, "field");

			SetName(field.Name);
			Initialize(field);
		}

		///<summary>Initializes a new instance of the <see cref="FieldDescription"/> class.</summary>
		///<param name="name">Name of the field to be created.</param>
		/// <param name="field">Specifies the field to initialize this object's properties.</param>
		/// <exception cref="ArgumentNullException">field</exception>
		/// <remarks>Introduced at 3.1</remarks>
		public FieldDescription(string name, Field field)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(field, "field");

			SetName(name);
			Initialize(field);
		}

		/// <summary>Copies the properties and the domain of the given field.</summary>
		/// <param name="field">Field whose properties are copied.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void Initialize(Field field)
		{
			// Copies only the field-level default and domain; subtype-specific values are copied
			// by the constructor that takes subtypes.
			field.ValidateCall();
			AliasName = field.AliasName;
			IsNullable = field.IsNullable;
			Length = field.Length;
			Precision = field.Precision;
			Scale = field.Scale;
			SetFieldType(field.FieldType);
			SetDefaultValue(field.GetDefaultValue(null));

			// The domain is disposed in the finally block on every path, including the early
			// returns and the throw for an unknown domain type.
			Domain domain = field.GetDomain(null);
			try
			{
				if (domain != null)
				{
					var codedValueDomain = domain as CodedValueDomain;
					if (codedValueDomain != null)
					{
						SetDomainDescription(new CodedValueDomainDescription(codedValueDomain));
						return;
					}

					var rangeDomain = domain as RangeDomain;
					if (rangeDomain != null)
					{
						SetDomainDescription(new RangeDomainDescription(rangeDomain));
						return;
					}

					// Only coded value and range domains can be described; any other domain type
					// fails the whole initialization.
					throw new InvalidOperationException("Unknown Domain type.");
				}
			}
			finally
			{
				if (domain != null)
					domain.Dispose();
			}
		}

		///<summary>Initializes a new instance of the <see cref="FieldDescription"/> class.</summary>
		///<param name="name">Name of the field to be created.</param>
		///<param name="fieldType">Type of the field to be created.</param>
		/// <remarks>Introduced at 3.1</remarks>
		public FieldDescription(string name, FieldType fieldType)
		{
			SetName(name);
			SetFieldType(fieldType);
			// Runs after SetFieldType, so a Geometry type throws before any properties are set.
			SetDefaultFieldProperties(fieldType);
		}

		/// <summary>Sets the type of the field.</summary>
		/// <param name="fieldType">Type of the field.</param>
		/// <exception cref="ArgumentException">The field type is Geometry.</exception>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void SetFieldType(FieldType fieldType)
		{
			if (fieldType == FieldType.Geometry)
				throw new ArgumentException("The field type of a FieldDescription cannot be Geometry.");

			_fieldType = fieldType;
		}

		/// <summary>Sets the nullability and length that suit the given field type.</summary>
		/// <param name="fieldType">Type of the field.</param>
		protected internal void SetDefaultFieldProperties(FieldType fieldType)
		{
			// OID and GlobalID fields are never nullable; every other type starts out nullable.
			IsNullable = !(fieldType == FieldType.OID || fieldType == FieldType.GlobalID);

			// Types not listed, such as String, Date or GlobalID, keep Length at 0 unless the
			// caller sets it.
			switch (fieldType)
			{
				case FieldType.SmallInteger:
					Length = 2;
					break;
				case FieldType.Integer:
				case FieldType.Single:
				case FieldType.OID:
					Length = 4;
					break;
				case FieldType.Double:
				case FieldType.BigInteger:
					Length = 8;
					break;
			}
		}

		/// <summary>Initializes a new instance of the <see cref="FieldDescription"/> class as a copy of another one.</summary>
		/// <param name="fieldDescription">Field description to copy.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal FieldDescription(FieldDescription fieldDescription)
		{
			// A null source leaves a blank description with no name and the FieldType default.
			if (fieldDescription == null)
				return;

			SetName(fieldDescription.Name);
			SetFieldType(fieldDescription.FieldType);
			AliasName = fieldDescription.AliasName;
			IsNullable = fieldDescription.IsNullable;
			Length = fieldDescription.Length;
			Precision = fieldDescription.Precision;
			Scale = fieldDescription.Scale;
			SetDefaultValue(fieldDescription.GetDefaultValue());
			// The mappings are copied into new dictionaries, so changing subtype values on the
			// copy does not affect the source. The default values and domain descriptions
			// themselves are shared, not cloned.
			_subtypeCodeToDefaultValueMapping = new Dictionary<int, object>(fieldDescription._subtypeCodeToDefaultValueMapping);
			SetDomainDescription(fieldDescription.GetDomainDescription());
			_subtypeCodeToDomainMapping = new Dictionary<int, DomainDescription>(fieldDescription._subtypeCodeToDomainMapping);
		}

		/// <summary>Initializes a new instance of the <see cref="FieldDescription"/> class with subtype specific domains and default values.</summary>
		/// <param name="field">Specifies the field to initialize this object's properties.</param>
		/// <param name="subtypes">Subtypes whose domains and default values are copied.</param>
		/// <exception cref="ArgumentNullException">field</exception>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal FieldDescription(Field field, IReadOnlyList<Subtype> subtypes)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(field, "field");

			SetName(field.Name);
			// Sets the field-level default and domain before the per-subtype values are added.
			Initialize(field);

			if (subtypes == null)
				return;

			foreach (Subtype subtype in subtypes)
			{
				int subtypeCode = subtype.GetCode();
				using (Domain domain = field.GetDomain(subtype))
				{
					if (domain != null)
					{
						// A subtype domain that is neither coded value nor range is stored as a
						// null entry instead of throwing as Initialize does.
						DomainDescription domainDescription = null;
						var codedValueDomain = domain as CodedValueDomain;
						if (codedValueDomain != null)
						{
							domainDescription = new CodedValueDomainDescription(codedValueDomain);
						}
						else
						{
							var rangeDomain = domain as RangeDomain;
							if (rangeDomain != null)
								domainDescription = new RangeDomainDescription(rangeDomain);
						}
						_subtypeCodeToDomainMapping[subtypeCode] = domainDescription;
					}

					// Null subtype defaults are skipped, so they read back the same as an unset
					// subtype through GetDefaultValue.
					object defaultValue = field.GetDefaultValue(subtype);
					if (defaultValue != null)
						_subtypeCodeToDefaultValueMapping[subtypeCode] = defaultValue;
				}
			}
		}

		///<summary>Represents the local alias for the field.</summary>
		///<returns>The alias name of the field.</returns>
		/// <remarks>Introduced at 3.1</remarks>
		public string AliasName { get; set; }

		/// <summary>The default value of the field.</summary>
		[Obsolete("DefaultValue is deprecated at 3.1. Please use GetDefaultValue and SetDefaultValue methods.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object DefaultValue
		{
			get { return _defaultValue; }
			set { _defaultValue = value; }
		}

		/// <summary>The domain description of the field.</summary>
		[Obsolete("DefaultValue is deprecated at 3.1. Please use GetDomainDescription and SetDomainDescription methods.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DomainDescription DomainDescription
		{
			get { return _domainDescription; }
			set { _domainDescription = value; }
		}

		/// <summary>The type of the field.</summary>
		/// <remarks>Introduced at 3.1</remarks>
		public FieldType FieldType
		{
			get { return _fieldType; }
		}

        /// <summary>
        /// Indicates if the field can accept null values.
        /// </summary>
        /// <remarks>Introduced at 3.1</remarks>
		public bool IsNullable { get; set; }

		/// <summary>
		/// Length of the field in bytes. For string fields, this is the maximum number of characters. For other fields, it is the number of bytes.
		/// </summary>
		/// <value>The length of the field.</value>
		/// <remarks>Introduced at 3.1</remarks>
		public int Length { get; set; }

		/// <summary>
		/// The numeric precision number of the field for fields of type <see cref="FieldType.Double"/> and 
		/// <see cref="FieldType.Single"/>. The precision specifies the number of significant digits that the field stores. 
		/// A floating-point storage method allows up to 7 significant digits for a field defined as type Single and up to 15 significant digits for a field defined as type Double. 
		/// However, it is valid to specify lower values. For example, you can specify a precision of 12 for double fields if only 12 significant digits are needed.
		/// </summary>
		/// <value>The precision of the field.</value>
		/// <remarks>Introduced at 3.1</remarks>
		public int Precision { get; set; }

		/// <summary>
		/// 	For fields of type <see cref="FieldType.Double"/> and <see cref="FieldType.Single"/>, 
		/// represents the number of digits permitted after the decimal point. The number of digits to the left of the decimal point is the precision minus scale.
		/// </summary>
		/// <value>The scale of the field.</value>
		/// <remarks>Introduced at 3.1</remarks>
		public int Scale { get; set; }

		///<summary>Retrieves the default value for the field.</summary>
		///<param name="subtypeCode">Value that identifies the subtype.</param>
		///<returns>Object representing the default value of the field.</returns>
		/// <remarks>Introduced at 3.1</remarks>
		public object GetDefaultValue(int? subtypeCode = null)
		{
			// A subtype code never falls back to the field-level value; an unmapped code returns
			// null.
			if (subtypeCode != null)
			{
				object obj;
				if (_subtypeCodeToDefaultValueMapping.TryGetValue(subtypeCode.Value, out obj))
					return obj;
				return null;
			}
			return _defaultValue;
		}

		///<summary>Method for setting the default value of the field.</summary>
		///<param name="defaultValue">Default value of the field.</param>
		///<param name="subtypeCode">Value that identifies the subtype.</param>
		/// <remarks>Introduced at 3.1</remarks>
		public void SetDefaultValue(object defaultValue, int? subtypeCode = null)
		{
			// Passing null as the value with a subtype code stores a null entry and does not
			// remove the key.
			if (subtypeCode != null)
				_subtypeCodeToDefaultValueMapping[subtypeCode.Value] = defaultValue;
			else
				_defaultValue = defaultValue;
		}

		/// <summary>The default values by subtype code.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Dictionary<int, object> SubtypeCodeToDefaultValueMapping
		{
			get { return _subtypeCodeToDefaultValueMapping; }
		}

		///<summary>Retrieves the domain description of the field.</summary>
		///<param name="subtypeCode">Value that identifies the subtype.</param>
		///<returns>Object representing the subtype specific domain.</returns>
		/// <remarks>Introduced at 3.1</remarks>
		public DomainDescription GetDomainDescription(int? subtypeCode = null)
		{
			// As with default values, an unmapped subtype code returns null and not the
			// field-level domain.
			if (subtypeCode != null)
			{
				DomainDescription dd;
				if (_subtypeCodeToDomainMapping.TryGetValue(subtypeCode.Value, out dd))
					return dd;
				return null;
			}
			return _domainDescription;
		}

		///<summary>Method for setting the domain description.</summary>
		///<param name="domainDescription">Property specified in the <see cref="ArcGIS.Core.Data.DDL.DomainDescription"/> object of a <see cref="ArcGIS.Core.Data.DDL.FieldDescription"/> object.</param>
		///<param name="subtypeCode">Value that identifies the subtype.</param>
		/// <remarks>Introduced at 3.1</remarks>
		public void SetDomainDescription(DomainDescription domainDescription, int? subtypeCode = null)
		{
			if (subtypeCode != null)
				_subtypeCodeToDomainMapping[subtypeCode.Value] = domainDescription;
			else
				_domainDescription = domainDescription;
		}

		/// <summary>The domain descriptions by subtype code.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal Dictionary<int, DomainDescription> SubtypeCodeToDomainMapping
		{
			get { return _subtypeCodeToDomainMapping; }
		}

		///<summary>Method that creates a GlobalIdField.</summary>
		///<returns>A field description object representing GlobalIdField.</returns>
		/// <exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">One or more parameters are not set correctly for the field.</exception>
		/// <remarks>Introduced at 3.1</remarks>
		public static FieldDescription CreateGlobalIDField()
		{
			// GlobalID values are stored as 38-character strings, so the length is 38 and not the
			// 0 that SetDefaultFieldProperties leaves for this type.
			var fieldDescription = new FieldDescription("GlobalID", FieldType.GlobalID) { IsNullable = false, Length = 38 };
			return fieldDescription;
		}

		/// <summary>Method that creates an ObjectIDField.</summary>
		///<returns>Field description object representing ObjectIDField.</returns>
		/// <remarks>Introduced at 3.1</remarks>
		public static FieldDescription CreateObjectIDField()
		{
			var fieldDescription = new FieldDescription("OBJECTID", FieldType.OID) { IsNullable = false, Length = 4 };
			return fieldDescription;
		}

		///<summary>Method that creates a StringField.</summary>
		///<param name="name">String for the string field.</param>
		///<param name="length">Number indicating the length of the string.</param>
		///<returns>Field description object representing the string field.</returns>
		/// <remarks>Introduced at 3.1</remarks>
		public static FieldDescription CreateStringField(string name, int length)
		{
			var fieldDescription = new FieldDescription(name, FieldType.String) { Length = length };
			return fieldDescription;
		}

		/// <summary>Method that creates an IntegerField.</summary>
		///<param name="name">String for the integer field.</param>
		///<returns>Field description object representing the integer field.</returns>
		/// <remarks>Introduced at 3.1</remarks>
		public static FieldDescription CreateIntegerField(string name)
		{
			var fieldDescription = new FieldDescription(name, FieldType.Integer) { Length = 4 };
			return fieldDescription;
		}

		///<summary>Method that creates a DomainField.</summary>
		///<returns>Field description object representing the domain field.</returns>
		///<param name="name">Name of the field to be created.</param>
		///<param name="domainDescription"><see cref="ArcGIS.Core.Data.DDL.DomainDescription"/> explaining the field domain.</param>
		///<exception cref="ArcGIS.Core.Data.Exceptions.GeodatabaseFieldException">One or more parameters are not set correctly for the domain field.</exception>
		/// <exception cref="ArgumentNullException">domainDescription</exception>
		/// <remarks>Introduced at 3.1</remarks>
		public static FieldDescription CreateDomainField(string name, DomainDescription domainDescription)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(domainDescription, "domainDescription");

			// The field type comes from the domain, so a domain whose type is Geometry makes
			// SetFieldType throw.
			var fieldDescription = new FieldDescription(name, domainDescription.FieldType);
			fieldDescription.SetDomainDescription(domainDescription);
			return fieldDescription;
		}
	}
}
