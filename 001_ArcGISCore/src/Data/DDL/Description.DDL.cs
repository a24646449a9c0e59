using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Core.Geometry;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
using Unit = ArcGIS.Core.Geometry.Unit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;

namespace ArcGIS.Core.Data.DDL
{
	#region DimensionFeatureClassDescription

	/// <summary>
	/// Describes a geodatabase dimension feature class for DDL operations. This class represents metadata that describes the <see cref="T:ArcGIS.Core.Data.Mapping.DimensionFeatureClassDefinition" /> class.
	/// </summary>
	public sealed class DimensionFeatureClassDescription : FeatureClassDescription
	{
		//Dimension properties
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<CIMDimensionStyle> _styles;

		/// <summary>Create a DimensionFeatureClassDescription from a DimensionFeatureClassDefinition.</summary>
		public DimensionFeatureClassDescription(DimensionFeatureClassDefinition dimensionFeatureClassDefinition)
			: base((FeatureClassDefinition)dimensionFeatureClassDefinition)
		{
			this.InitializeFromDefinition(dimensionFeatureClassDefinition);
		}

		/// <summary>Create a DimensionFeatureClassDescription from a name and a DimensionFeatureClassDefinition.</summary>
		public DimensionFeatureClassDescription(string name, DimensionFeatureClassDefinition dimensionFeatureClassDefinition)
			: base(name, (FeatureClassDefinition)dimensionFeatureClassDefinition)
		{
			this.InitializeFromDefinition(dimensionFeatureClassDefinition);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitializeFromDefinition(DimensionFeatureClassDefinition dimensionFeatureClassDefinition)
		{
			// Reference scale and units come from the existing definition, unlike the style-based
			// constructor, which fixes them at 100000 and meters.
			this.ReferenceScale = dimensionFeatureClassDefinition.GetReferenceScale();
			//GetReferenceScaleUnits() may fail on older definitions; in that case the map units fall back to meters.
			try
			{
				// Any exception from reading the units is swallowed, and meters are used instead.
				this.MapUnits = dimensionFeatureClassDefinition.GetReferenceScaleUnits();
			}
			catch
			{
				this.MapUnits = LinearUnit.Meters;
			}

			// The styles are kept as returned by the definition; they are not checked for
			// uniqueness or text symbols here.
			this._styles = dimensionFeatureClassDefinition.GetDimensionStyles();
		}

		/// <summary>Create a DimensionFeatureClassDescription from a name, a collection of field descriptions, a shape description and a collection of CIMDimensionStyle's</summary>
		/// <param name="name">The name of the dimension feature class.</param>
		/// <param name="fieldDescriptions">The field descriptions of the dimension feature class.</param>
		/// <param name="shapeDescription">The shape description. The geometry type must be polygon.</param>
		/// <param name="dimensionStyles">The dimension styles. Cannot be <b>null</b> or empty, or contain duplicate IDs or duplicate names, or have a style with no text symbol.</param>
		public DimensionFeatureClassDescription(string name, IEnumerable<FieldDescription> fieldDescriptions, ShapeDescription shapeDescription, IEnumerable<CIMDimensionStyle> dimensionStyles)
			: base(name, fieldDescriptions, shapeDescription)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(dimensionStyles, nameof(dimensionStyles));

			this.Initialize(dimensionStyles);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void Initialize(IEnumerable<CIMDimensionStyle> dimensionStyles)
		{
			// The polygon check runs before styles and fields are touched, so a non-polygon shape
			// throws without any side effects.
			if (this.ShapeDescription.GeometryType != GeometryType.Polygon)
				throw new ArgumentException("The shape must be a polygon.");

			this.InitializeDimensionStyles(dimensionStyles);

			// Required dimension fields are added after the styles are validated, so an invalid
			// style list leaves the field list unchanged.
			this.AddRequiredDimensionDefaultFieldDescriptions();

			// These defaults overwrite nothing supplied by the caller because this constructor
			// takes no scale or units; set the properties afterwards to change them.
			this.ReferenceScale = 100000.0;
			this.MapUnits = LinearUnit.Meters;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitializeDimensionStyles(IEnumerable<CIMDimensionStyle> dimensionStyles)
		{
			//Validate the dimension styles
			this.ThrowIfDimensionStylesAreInvalidOrAreNotUnique(dimensionStyles);

			// The styles are copied into a private list so later changes to the caller's
			// collection do not affect this description.
			this._styles = dimensionStyles.ToList().AsReadOnly();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ThrowIfDimensionStylesAreInvalidOrAreNotUnique(IEnumerable<CIMDimensionStyle> dimensionStyles)
		{
			// Count() enumerates the sequence once here and again in the loop, so a lazily
			// produced sequence is walked more than once.
			if (dimensionStyles.Count() < 1)
				throw new ArgumentException("There must be at least one dimension style.");

			var names = new HashSet<string>();
			var ids = new HashSet<int>();
			foreach (CIMDimensionStyle dimensionStyle in dimensionStyles)
			{
				if (dimensionStyle.TextSymbol == null)
					throw new ArgumentException("The dimension styles must have a CIMTextSymbol.");

				// Names are compared with the default, case-sensitive string comparison, so
				// "Default" and "default" count as different.
				if (!names.Add(dimensionStyle.Name))
					throw new ArgumentException("The dimension styles must have unique names.");

				// Validation stops at the first failing style; a style with no text symbol is
				// reported before a duplicate name or ID on the same style.
				if (!ids.Add(dimensionStyle.ID))
					throw new ArgumentException("The dimension styles must have unique IDs.");
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddRequiredDimensionDefaultFieldDescriptions()
		{
			// Each required field is added only when absent; a field the caller already supplied
			// with the same name must match its type and be nullable.
			this.CheckAndAddRequiredDimensionField("DIMLENGTH", "DIMENSIONLENGTH", FieldType.Double);
			this.CheckAndAddRequiredDimensionField("BEGINX", "BEGIN X", FieldType.Double);
			this.CheckAndAddRequiredDimensionField("BEGINY", "BEGIN Y", FieldType.Double);
			this.CheckAndAddRequiredDimensionField("ENDX", "END X", FieldType.Double);
			this.CheckAndAddRequiredDimensionField("ENDY", "END Y", FieldType.Double);
			this.CheckAndAddRequiredDimensionField("DIMX", "DIMENSION X", FieldType.Double);
			this.CheckAndAddRequiredDimensionField("DIMY", "DIMENSION Y", FieldType.Double);
			this.CheckAndAddRequiredDimensionField("TEXTX", "TEXT X", FieldType.Double);
			this.CheckAndAddRequiredDimensionField("TEXTY", "TEXT Y", FieldType.Double);
			// DIMTYPE is required as a Double, so a caller-supplied DIMTYPE of any other type
			// throws.
			this.CheckAndAddRequiredDimensionField("DIMTYPE", "DIMENSION TYPE", FieldType.Double);
			this.CheckAndAddRequiredDimensionField("EXTANGLE", "EXTENSION ANGLE", FieldType.Double);
			this.CheckAndAddRequiredDimensionField("STYLEID", "STYLE ID", FieldType.Integer);
			this.CheckAndAddRequiredDimensionField("USECUSTOMLENGTH", "USE CUSTOM LENGTH", FieldType.SmallInteger);
			this.CheckAndAddRequiredDimensionField("CUSTOMLENGTH", "CUSTOM LENGTH", FieldType.Double);
			this.CheckAndAddRequiredDimensionField("DIMDISPLAY", "DIMENSION DISPLAY", FieldType.SmallInteger);
			this.CheckAndAddRequiredDimensionField("EXTDISPLAY", "EXTENSION DISPLAY", FieldType.SmallInteger);
			this.CheckAndAddRequiredDimensionField("MARKERDISPLAY", "MARKER DISPLAY", FieldType.SmallInteger);
			this.CheckAndAddRequiredDimensionField("TEXTANGLE", "TEXT ANGLE", FieldType.Double);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CheckAndAddRequiredDimensionField(string fieldName, string aliasName, FieldType fieldType)
		{
			// Look for an existing field
			var existingField = this._fieldDescriptions.Find((f) => f.Name.Equals(fieldName, StringComparison.OrdinalIgnoreCase));
			if (existingField == null)
			{
				// Add our dimension default field
				var fd = new FieldDescription(fieldName, fieldType)
				{
					AliasName = aliasName,
					IsNullable = true
				};
				// Added fields go to the end of the list, after the caller's fields, in the order
				// listed above.
				this._fieldDescriptions.Add(fd);
			}
			else if (existingField.FieldType != fieldType || !existingField.IsNullable)
				throw new ArgumentException($"{fieldName} should be a nullable {fieldType.ToString()} field.");
		}

		/// <summary>Create a <see cref="T:ArcGIS.Core.Data.DDL.DimensionFeatureClassDescription" /> from a <see cref="T:ArcGIS.Core.Data.DDL.DimensionFeatureClassToken" />.</summary>
		public DimensionFeatureClassDescription(DimensionFeatureClassToken dimensionFeatureClassToken)
			: base(dimensionFeatureClassToken)
		{
			// Values are taken from the description held by the token, which the rename token
			// builds and the create tokens store.
			this.MapUnits = dimensionFeatureClassToken._dimensionFeatureClassDescription.MapUnits;
			this.ReferenceScale = dimensionFeatureClassToken._dimensionFeatureClassDescription.ReferenceScale;
			// The DimensionStyles getter returns clones, so this description does not share style
			// objects with the token.
			this._styles = dimensionFeatureClassToken._dimensionFeatureClassDescription.DimensionStyles;
		}

		/// <summary>
		/// Linear units.
		/// </summary>
		/// <value>
		/// Defaults to meters when the description is created from field descriptions and dimension styles.
		/// </value>
		public Unit MapUnits { get; set; }

		/// <summary>
		/// The reference scale.
		/// </summary>
		/// <value>
		/// The reference scale. The reference scale is used to convert from real world
		/// dimensions to paper dimensions.  For example, a reference scale of 250 means
		/// that the dimensions will be correct on the map when the map is printed at
		/// a scale calculated by 1/250.
		/// </value>
		public double ReferenceScale { get; set; }

		/// <summary>
		/// The CIMDimensionStyle's.
		/// </summary>
		/// <value>The dimension styles</value>
		public IReadOnlyList<CIMDimensionStyle> DimensionStyles
		{
			get
			{
				var clonedDimensionStyles = new List<CIMDimensionStyle>();
				foreach (var cimDimensionStyle in this._styles)
				{
					// Each style is cloned by writing it to XML and reading it back, so callers
					// cannot change the stored styles through the returned list.
					var clonedCIMDimensionStyle = XmlUtil.DeserializeCIMObject(
						XmlUtil.ToXml(cimDimensionStyle))as CIMDimensionStyle;
					// If the round trip does not yield a CIMDimensionStyle, the original object is
					// returned, and that one is shared.
					if (clonedCIMDimensionStyle != null)
						clonedDimensionStyles.Add(clonedCIMDimensionStyle);
					else
						clonedDimensionStyles.Add(cimDimensionStyle);
				}
				return clonedDimensionStyles.AsReadOnly();
			}
		}
	}

	#endregion

	#region DimensionFeatureClassToken

	/// <summary>
	/// Contains the information needed to re-create a dimension feature class definition; returned for the create and rename dimension feature class DDL operations.
	/// </summary>
	public sealed class DimensionFeatureClassToken : FeatureClassToken
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DimensionFeatureClassDescription _dimensionFeatureClassDescription;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DimensionFeatureClassToken(string operation, DimensionFeatureClassDescription dimensionFeatureClassDescription)
			: base(operation, dimensionFeatureClassDescription)
		{
			//Delete: A tokenless operation. Since it doesn't require a token, we can leave.
			if (operation.Equals("DeleteDimensionFeatureClass", StringComparison.OrdinalIgnoreCase))
				return;

			Initialize(dimensionFeatureClassDescription);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DimensionFeatureClassToken(string operation, FeatureDatasetDescription featureDatasetDescription, DimensionFeatureClassDescription dimensionFeatureClassDescription)
			: base(operation, featureDatasetDescription, dimensionFeatureClassDescription)
		{
			Initialize(dimensionFeatureClassDescription);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void Initialize(DimensionFeatureClassDescription dimensionFeatureClassDescription)
		{
			var xmlDoc = new System.Xml.XmlDocument() { PreserveWhitespace = true };
			// OperationsXml from the base token must be well-formed XML with the operation element
			// as its first node, because the new elements are appended to it.
			xmlDoc.LoadXml(this.OperationsXml);
			var firstChildElem = xmlDoc.FirstChild;

			//The reference scale
			var refScaleElem = xmlDoc.CreateElement("reference_scale");
			// The scale is written with the invariant culture, so a scale such as 100000.5 always
			// uses a period as its decimal separator.
			refScaleElem.InnerText = dimensionFeatureClassDescription.ReferenceScale.ToString(System.Globalization.CultureInfo.InvariantCulture);
			firstChildElem.AppendChild(refScaleElem);

			//The map unit
			if (dimensionFeatureClassDescription.MapUnits != null)
			{
				var unitElem = xmlDoc.CreateElement("map_units");
				unitElem.InnerText = dimensionFeatureClassDescription.MapUnits.Name;
				firstChildElem.AppendChild(unitElem);
			}

			//The dimension styles
			var dimensionStyles = dimensionFeatureClassDescription.DimensionStyles.ToArray();
			// An empty style list writes no style_collection element.
			if (dimensionStyles.Length != 0)
			{
				var dimStylesElem = xmlDoc.CreateElement("style_collection");
				dimStylesElem.InnerText = XmlUtil.SerializeCartoXObject(dimensionStyles);
				firstChildElem.AppendChild(dimStylesElem);
			}

			// Only the first node is kept, so anything else in the document, such as a declaration
			// before the root, is dropped.
			this.OperationsXml = firstChildElem.OuterXml;

			this._dimensionFeatureClassDescription = dimensionFeatureClassDescription;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DimensionFeatureClassToken(string operation, DimensionFeatureClassDescription dimensionFeatureClassDescription, string newName)
			: base(operation, dimensionFeatureClassDescription, newName)
		{
			// Unlike the base rename check, this match is case-sensitive and accepts only the
			// dimension rename operation.
			if (!operation.Equals("RenameDimensionFeatureClass"))
				throw new InvalidOperationException();

			// The new description is built from the style-based constructor, which resets scale
			// and units, so they are copied back from the source afterwards.
			this._dimensionFeatureClassDescription = new DimensionFeatureClassDescription(newName,
				dimensionFeatureClassDescription.FieldDescriptions,
				dimensionFeatureClassDescription.ShapeDescription,
				dimensionFeatureClassDescription.DimensionStyles);

			this._dimensionFeatureClassDescription.AliasName = dimensionFeatureClassDescription.AliasName;
			this._dimensionFeatureClassDescription.MapUnits = dimensionFeatureClassDescription.MapUnits;
			this._dimensionFeatureClassDescription.ReferenceScale = dimensionFeatureClassDescription.ReferenceScale;
		}
	}

	#endregion

	#region DomainDescription

	/// <summary>
	/// The abstract base class for DDL domain descriptions.<para />Use CodedValueDomainDescription to specify a domain that restricts attribute values
	/// to a discrete list of valid values.
	/// <para />Use RangeDomainDescription to specify a domain that restricts attribute values
	/// to a valid range of values.<para />This class is not intended to be used directly.
	/// </summary>
	/// <remarks>
	/// Metadata that describes an <see cref="T:ArcGIS.Core.Data.CodedValueDomain" /> or <see cref="T:ArcGIS.Core.Data.RangeDomain" />.
	/// </remarks>
	public abstract class DomainDescription : Description
	{
		//The merge/split policies, description, and field type happen
		//to be the same for range and coded value domains, hence the reason they're in this class.

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected FieldType _fieldType;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ArcGIS.Core.Data.DDL.DomainDescription" /> class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected DomainDescription()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected DomainDescription(DomainDescription domainDescription)
		{
			// A null source leaves the description with no name and default values instead of
			// throwing.
			if (domainDescription == null)
				return;

			this.SetName(domainDescription.Name);
			this._fieldType = domainDescription.FieldType;
			this.Description = domainDescription.Description;
			this.MergePolicy = domainDescription.MergePolicy;
			this.SplitPolicy = domainDescription.SplitPolicy;
		}

		/// <summary>
		/// Description of the domain.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// The domain field type.
		/// </summary>
		/// <value>
		/// The domain field type.
		/// </value>
		public FieldType FieldType
		{
			get { return _fieldType; }
		}

		/// <summary>
		/// Merge policy to apply when combining subtypes.
		/// </summary>
		public MergePolicy MergePolicy { get; set; }

		/// <summary>
		/// Split policy to apply when separating subtypes.
		/// </summary>
		public SplitPolicy SplitPolicy { get; set; }

		/// <summary>
		/// Check if the domain name is valid; it should not contain a backtick or an apostrophe.
		/// </summary>
		/// <param name="name">The domain name to be checked for invalid characters.</param>
		/// <returns>Whether the domain name is valid or not.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override bool IsValidIdentifierName(string name)
		{
			// For domains this replaces the base rule: a domain name may start with a digit and
			// may contain any character but a backtick or an apostrophe.
			if (name.Contains("`") || name.Contains("'"))
				return false;

			return true;
		}
	}

	#endregion

	/// <summary>
	/// Describes the attributes of a feature class during DDL operations. This class represents metadata that describes the <see cref="T:ArcGIS.Core.Data.FeatureClassDefinition" /> class.
	/// </summary>
	public class FeatureClassDescription : TableDescription
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ShapeDescription _shapeDescription;

		#region Constructors

		/// <summary>
		/// Instantiate a FeatureDescription object from an existing FeatureClassDefinition.
		/// </summary>
		/// <param name="featureClassDefinition">The Database Definition of feature class.</param>
		public FeatureClassDescription(FeatureClassDefinition featureClassDefinition)
			: base(featureClassDefinition)
		{
			_shapeDescription = new ShapeDescription(featureClassDefinition);
		}

		/// <summary>
		/// Instantiate a FeatureDescription object from the name and an existing FeatureClassDefinition.
		/// </summary>
		/// <param name="name">The name of the definition to describe. Must not start with a number and not contain any invalid characters such as '<![CDATA[&]]>'</param>
		/// <param name="featureClassDefinition">The Database Definition of feature class.</param>
		public FeatureClassDescription(string name, FeatureClassDefinition featureClassDefinition)
			: base(name, featureClassDefinition)
		{
			_shapeDescription = new ShapeDescription(featureClassDefinition);
		}

		/// <summary>
		/// Instantiate a FeatureDescription object from a feature class name, a collection of FieldDescription objects, and a ShapeDescription object.
		/// </summary>
		/// <param name="name">The name of the FeatureClass to create. Must not start with a number and not contain any invalid characters such as '<![CDATA[&]]>'</param>
		/// <param name="fieldDescriptions"> The collection of FieldDescription objects from which to populate the field list.</param>
		/// <param name="shapeDescription">The ShapeDescription object from which to populate this object. Cannot be NULL.</param>
		public FeatureClassDescription(string name, IEnumerable<FieldDescription> fieldDescriptions, ShapeDescription shapeDescription)
			: base(name, fieldDescriptions)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(shapeDescription, nameof(shapeDescription));

			_shapeDescription = shapeDescription;
		}

		/// <summary>
		/// Instantiate a FeatureClassDescription object from a FeatureClassToken object.
		/// </summary>
		/// <param name="featureClassToken">The object from which to populate the FeatureClassDescription object.</param>
		public FeatureClassDescription(FeatureClassToken featureClassToken)
			: base(featureClassToken)
		{
			// The shape is read through the ShapeDescription property, which returns a copy.
			_shapeDescription = featureClassToken._featureClassDescription.ShapeDescription;
		}

		/// <summary>
		/// Create a copy of the FeatureClassDescription object.
		/// </summary>
		/// <param name="featureClassDescription">The object from which to construct a copy.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal FeatureClassDescription(FeatureClassDescription featureClassDescription)
			: base(featureClassDescription)
		{
			// A null source leaves the shape description null, so reading ShapeDescription
			// afterwards passes null to the ShapeDescription copy constructor.
			if (featureClassDescription == null)
				return;

			_shapeDescription = new ShapeDescription(featureClassDescription.ShapeDescription);
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Metadata describing how geometry is stored in the database. Each call returns a copy.
		/// </summary>
		public ShapeDescription ShapeDescription
		{
			// A new copy is returned on every read, so changing the result does not change this
			// description.
			get { return new ShapeDescription(_shapeDescription); }
		}

		#endregion Properties
	}

	#region FeatureClassToken

	/// <summary>
	/// The FeatureClassToken class contains information needed to re-create a <see cref="T:ArcGIS.Core.Data.FeatureClassDefinition" />. It is returned
	/// with the results of the create and rename feature class DDL operations.
	/// </summary>
	public class FeatureClassToken : TableToken
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal FeatureClassDescription _featureClassDescription;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal FeatureClassToken(string operation, FeatureClassDescription featureClassDescription)
			: base(operation, featureClassDescription)
		{
			//Delete: A tokenless operation. Since it doesn't require a token, we leave immediately.
			if (operation.Equals("DeleteFeatureClass", StringComparison.OrdinalIgnoreCase))
				return;

			Initialize(featureClassDescription, null);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal FeatureClassToken(string operation, FeatureDatasetDescription featureDatasetDescription, FeatureClassDescription featureClassDescription)
			: base(operation, featureClassDescription)
		{
			// The dataset's name is written into the token; featureDatasetDescription must not be
			// null.
			Initialize(featureClassDescription, featureDatasetDescription.Name);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void Initialize(FeatureClassDescription featureClassDescription, string featureDatasetDescriptionName)
		{
			var xmlDoc = new System.Xml.XmlDocument() { PreserveWhitespace = true };
			xmlDoc.LoadXml(this.OperationsXml);
			// The shape element is built on this same document, so it can be appended to the first
			// node without importing it.
			var firstChildElem = xmlDoc.FirstChild;

			var shapeDescElem = DDLUtil.AddShapeDescription(xmlDoc, featureClassDescription.ShapeDescription);
			firstChildElem.AppendChild(shapeDescElem);

			if (featureDatasetDescriptionName != null)
			{
				var datasetNameElem = xmlDoc.CreateElement("feature_dataset_name");
				datasetNameElem.InnerText = featureDatasetDescriptionName;
				firstChildElem.AppendChild(datasetNameElem);
			}

			this.OperationsXml = firstChildElem.OuterXml;

			this._featureClassDescription = featureClassDescription;
		}

		/// <summary>
		/// Instantiate a FeatureClassToken object from a DDL operation string, a FeatureClassDescription object, and the new name of the feature class.
		/// </summary>
		/// <param name="operation">The rename operation. Valid operations for the FeatureClassDescription object are 'RenameFeatureClass', 'RenameAnnotationFeatureClass' or 'RenameDimensionFeatureClass'.</param>
		/// <param name="featureClassDescription">The FeatureClassDescription object from which to populate the token.</param>
		/// <param name="newName">The new name of the feature class.  Valid type names must not start with a number and not contain any invalid characters such as '<![CDATA[&]]>'.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal FeatureClassToken(string operation, FeatureClassDescription featureClassDescription, string newName)
			: base(operation, featureClassDescription, newName)
		{
			// The operation names are matched case-sensitively, unlike the delete check.
			if (!operation.Equals("RenameFeatureClass") && !operation.Equals("RenameAnnotationFeatureClass") && !operation.Equals("RenameDimensionFeatureClass"))
				throw new InvalidOperationException();

			// The alias is copied explicitly because the field-list constructor does not take it.
			_featureClassDescription = new FeatureClassDescription(newName, featureClassDescription.FieldDescriptions, featureClassDescription.ShapeDescription) { AliasName = featureClassDescription.AliasName };
		}
	}

	#endregion FeatureClassToken

	/// <summary>
	/// Describes the attributes of a feature dataset during DDL operations. This class represents metadata that describes the <see cref="T:ArcGIS.Core.Data.FeatureDatasetDefinition" /> class.
	/// </summary>
	public class FeatureDatasetDescription : Description
	{
		public FeatureDatasetDescription(FeatureDatasetDefinition featureDatasetDefinition)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(featureDatasetDefinition, nameof(featureDatasetDefinition));
			// The definition is validated before its name and spatial reference are read.
			featureDatasetDefinition.ValidateCall();
			// Any qualifier before the last period is dropped, so the stored name passes the
			// character checks.
			SetName(DDLUtil.GetUnqualifiedName(featureDatasetDefinition));
			SpatialReference = featureDatasetDefinition.GetSpatialReference();
		}

		public FeatureDatasetDescription(string name, FeatureDatasetDefinition featureDatasetDefinition)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(featureDatasetDefinition, nameof(featureDatasetDefinition));
			featureDatasetDefinition.ValidateCall();
			SetName(name);
			SpatialReference = featureDatasetDefinition.GetSpatialReference();
		}

		public FeatureDatasetDescription(string name, SpatialReference spatialReference)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(spatialReference, nameof(spatialReference));

			SetName(name);
			SpatialReference = spatialReference;
		}

		/// <summary>
		/// Construct a FeatureDatasetDescription from a FeatureDatasetToken object.
		/// </summary>
		/// <param name="featureDatasetToken">The FeatureDatasetToken object from which to populate the FeatureDatasetDescription object.</param>
		public FeatureDatasetDescription(FeatureDatasetToken featureDatasetToken)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(featureDatasetToken, nameof(featureDatasetToken));

			SetName(featureDatasetToken._featureDatasetDescription.Name);
			SpatialReference = featureDatasetToken._featureDatasetDescription.SpatialReference;
		}

		public SpatialReference SpatialReference { get; }
	}
}
