/*
 * Describes one non-geometry field: its name, alias, default value, optional domain, type,
 * nullability and size settings. It is filled either by copying an existing Field, which turns the
 * field's domain into a coded value or range description, or from a name and a type, and static
 * helpers cover common fields. TableToken later writes these values into the field XML.
 */
using ArcGIS.Core.Data;
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Data.DDL
{
	public sealed class FieldDescription : Description
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private FieldType _fieldType;

		public string AliasName { get; set; }

		public object DefaultValue { get; set; }

		public DomainDescription DomainDescription { get; set; }

		public FieldType FieldType
		{
			get
			{
				return _fieldType;
			}
			private set
			{
				// Geometry columns are described by ShapeDescription instead, so copying a
				// geometry Field through Initialize throws here.
				if (value == FieldType.Geometry)
				{
					throw new ArgumentException("The field type of a FieldDescription cannot be Geometry.");
				}
				_fieldType = value;
			}
		}

		public bool IsNullable { get; set; }

		public int Length { get; set; }

		public int Precision { get; set; }

		public int Scale { get; set; }

		public FieldDescription(Field field)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(field, "field");
			Name = field.Name;
			Initialize(field);
		}

		public FieldDescription(string name, Field field)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(field, "field");
			// The name is validated before any field data is read, so a bad name throws before
			// ValidateCall runs.
			Name = name;
			Initialize(field);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void Initialize(Field field)
		{
			field.ValidateCall();
			// The domain object is disposed when the block ends; the description built from it
			// keeps the name, type and policies it read.
			using (Domain domain = field.GetDomain())
			{
				if (domain != null)
				{
					if (domain is CodedValueDomain)
					{
						DomainDescription = new CodedValueDomainDescription(domain as CodedValueDomain);
					}
					else if (domain is RangeDomain)
					{
						DomainDescription = new RangeDomainDescription(domain as RangeDomain);
					}
					else
					{
						// Only coded value and range domains are handled, and any other Domain
						// subtype stops the copy.
						throw new InvalidOperationException("Unknown Domain type.");
					}
				}
			}
			AliasName = field.AliasName;
			DefaultValue = field.GetDefaultValue();
			FieldType = field.FieldType;
			IsNullable = field.IsNullable;
			Length = field.Length;
			Precision = field.Precision;
			Scale = field.Scale;
		}

		public FieldDescription(string name, FieldType fieldType)
		{
			Name = name;
			FieldType = fieldType;
			// New fields default to nullable, with Length, Precision and Scale left at 0 and no
			// alias, default value or domain.
			IsNullable = true;
		}

		public static FieldDescription CreateGlobalIDField()
		{
			return new FieldDescription("GlobalID", FieldType.GlobalID);
		}

		public static FieldDescription CreateObjectIDField()
		{
			return new FieldDescription("OBJECTID", FieldType.OID);
		}

		/// <summary>
		/// Length is applied after construction; for example, CreateStringField("Label", 50) gives
		/// a nullable string field of length 50.
		/// </summary>
		public static FieldDescription CreateStringField(string name, int length)
		{
			return new FieldDescription(name, FieldType.String)
			{
				Length = length
			};
		}

		public static FieldDescription CreateIntegerField(string name)
		{
			return new FieldDescription(name, FieldType.Integer);
		}

		public static FieldDescription CreateDomainField(string name, DomainDescription domainDescription)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(domainDescription, "domainDescription");
			// The field's type is taken from the domain description, so the two always agree when
			// the field is made this way.
			return new FieldDescription(name, domainDescription.FieldType)
			{
				DomainDescription = domainDescription
			};
		}
	}
}
