/*
 * Builds and validates the schema used to create an annotation feature class. It either copies the
 * stored settings of an existing definition or token, or builds them from caller-supplied fields,
 * shape, placement properties and label classes. The caller-supplied path runs Initialize, which
 * checks the polygon shape and the placement tolerance, validates the label classes and derives
 * one symbol per class, and appends the required and optional annotation fields to the base field
 * list. It then builds the AnnotationClassID subtype from the label classes and finally resets the
 * flags, scale and units to fixed defaults. The getters for placement properties, label classes
 * and the linked description hand out rebuilt objects, while Symbols hands out the live list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
using Unit = ArcGIS.Core.Geometry.Unit;

namespace ArcGIS.Core.Data.DDL
{
	/// <summary>
	///    Defines a schema for creating an annotation feature class.
	/// </summary>
	/// <seealso cref="DDLTransaction.Create(AnnotationFeatureClassDescription, SpatialReference)" />
	public sealed class AnnotationFeatureClassDescription : FeatureClassDescription
	{
		#region Member Variables

		/// <summary>
		/// Label classes in caller order; the caller-supplied path requires at least one, and
		/// InitializeSubtypes reads index 0 for the default subtype code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<CIMLabelClass> _labelClasses;

		/// <summary>
		/// Null when the class has no link, in which case LinkedFeatureClassDescription also
		/// returns null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private FeatureClassDescription _linkedFeatureClassDescription;

		/// <summary>
		/// Its inverted label tolerance is range-checked only on the caller-supplied path; a
		/// definition or token supplies it unchecked.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private CIMGeneralPlacementProperties _generalPlacementProperties;

		/// <summary>
		/// Starts empty for every instance and is then filled from a definition's symbol
		/// collection, from a token description's symbols, or with one entry per label class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private List<CIMSymbolIdentifier> _symbols = new List<CIMSymbolIdentifier>();

		#endregion Member Variables

		#region Constructors

		/// <summary>
		/// Constructs an <see cref="AnnotationFeatureClassDescription"/> from an <see cref="AnnotationFeatureClassDefinition"/>.
		/// </summary>
		/// <param name="annotationFeatureClassDefinition">the annotation feature class definition</param>
		public AnnotationFeatureClassDescription(AnnotationFeatureClassDefinition annotationFeatureClassDefinition)
			: base(annotationFeatureClassDefinition)
		{
			InitializeFromDefinition(annotationFeatureClassDefinition);
		}

		/// <summary>
		/// Constructs an <see cref="AnnotationFeatureClassDescription"/> from an <see cref="AnnotationFeatureClassDefinition"/> and a name.
		/// </summary>
		/// <param name="name">the name</param>
		/// <param name="annotationFeatureClassDefinition">the annotation feature class definition</param>
		public AnnotationFeatureClassDescription(string name, AnnotationFeatureClassDefinition annotationFeatureClassDefinition)
			: base(name, annotationFeatureClassDefinition)
		{
			InitializeFromDefinition(annotationFeatureClassDefinition);
		}

		/// <summary>
		/// Copies the definition's stored settings as they are; unlike Initialize it checks
		/// nothing, adds no fields and builds no subtypes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitializeFromDefinition(AnnotationFeatureClassDefinition annotationFeatureClassDefinition)
		{
			IsAutoCreate = annotationFeatureClassDefinition.IsAutoCreate();
			IsSymbolIDRequired = annotationFeatureClassDefinition.IsSymbolIDRequired();
			IsUpdatedOnShapeChange = annotationFeatureClassDefinition.IsUpdatedOnShapeChange();
			ReferenceScale = annotationFeatureClassDefinition.GetReferenceScale();
			try
			{
				// If the definition cannot report its reference scale units, any exception is
				// swallowed and meters are used instead.
				MapUnits = annotationFeatureClassDefinition.GetReferenceScaleUnits();
			}
			catch
			{
				MapUnits = LinearUnit.Meters;
			}
			_generalPlacementProperties = annotationFeatureClassDefinition.GetGeneralPlacementProperties();
			_labelClasses = annotationFeatureClassDefinition.GetLabelClassCollection();
			foreach (CIMSymbolIdentifier currentCIMSymbolIdentifier in annotationFeatureClassDefinition.GetSymbolCollection())
			{
				_symbols.Add(currentCIMSymbolIdentifier);
			}
			// This method owns the linked definition from here: the finally block disposes it
			// whether or not building its description throws, and only the description built from
			// it is kept.
			FeatureClassDefinition linkedFeatureClassDefinition = annotationFeatureClassDefinition.GetLinkedFeatureClassDefinition();
			try
			{
				if (linkedFeatureClassDefinition != null)
				{
					_linkedFeatureClassDescription = new FeatureClassDescription(linkedFeatureClassDefinition);
				}
			}
			finally
			{
				linkedFeatureClassDefinition?.Dispose();
			}
		}

		/// <summary>
		/// Constructs an <see cref="AnnotationFeatureClassDescription"/> from the name, field descriptions, shape description, placement properties and label classes.
		/// </summary>
		/// <param name="name">the name</param>
		/// <param name="fieldDescriptions">the field descriptions</param>
		/// <param name="shapeDescription">the shape description</param>
		/// <param name="generalPlacementProperties">the general placement properties</param>
		/// <param name="labelClasses">the label classes</param>
		/// <exception cref="System.ArgumentException">if label classes do not have text symbols</exception>
		/// <exception cref="System.ArgumentException">if label classes' names or IDs are not unique</exception>
		/// <exception cref="System.ArgumentException">if general placement properties' inverted label tolerance is out of range</exception>
		public AnnotationFeatureClassDescription(string name,
			IEnumerable<FieldDescription> fieldDescriptions,
			ShapeDescription shapeDescription,
			CIMGeneralPlacementProperties generalPlacementProperties,
			IEnumerable<CIMLabelClass> labelClasses)
			: base(name, fieldDescriptions, shapeDescription)
		{
			// Both annotation arguments are null-checked before Initialize, which dereferences
			// them.
			GeodatabaseUtil.ThrowIfArgumentIsNull(generalPlacementProperties,
				"generalPlacementProperties");
			GeodatabaseUtil.ThrowIfArgumentIsNull(labelClasses,
				"labelClasses");

			// A null linked description makes the annotation link through a FeatureID integer
			// field rather than a GlobalID-based one.
			Initialize(generalPlacementProperties,
				labelClasses,
				null);
		}

		/// <summary>
		/// Constructs an <see cref="AnnotationFeatureClassDescription"/> from the name, field descriptions, shape description, placement properties, label classes and linked feature class description.
		/// </summary>
		/// <param name="name">the name</param>
		/// <param name="fieldDescriptions">the field descriptions</param>
		/// <param name="shapeDescription">the shape description</param>
		/// <param name="generalPlacementProperties">the general placement properties</param>
		/// <param name="labelClasses">the label classes</param>
		/// <param name="linkedFeatureClassDescription">the linked feature class</param>
		/// <exception cref="System.ArgumentException">if label classes do not have text symbols</exception>
		/// <exception cref="System.ArgumentException">if label classes' names or IDs are not unique</exception>
		/// <exception cref="System.ArgumentException">if general placement properties' inverted label tolerance is out of range</exception>
		/// <exception cref="System.ArgumentException">if the linked description has a <see cref="ArcGIS.Core.Data.FieldType.GlobalID" /> field and the field descriptions do not</exception>
		public AnnotationFeatureClassDescription(string name,
			IEnumerable<FieldDescription> fieldDescriptions,
			ShapeDescription shapeDescription,
			CIMGeneralPlacementProperties generalPlacementProperties,
			IEnumerable<CIMLabelClass> labelClasses,
			FeatureClassDescription linkedFeatureClassDescription)
			: base(name, fieldDescriptions, shapeDescription)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(generalPlacementProperties,
				"generalPlacementProperties");
			GeodatabaseUtil.ThrowIfArgumentIsNull(labelClasses,
				"labelClasses");
			// Unlike the unlinked overload, this overload rejects a null linked description
			// instead of treating it as no link.
			GeodatabaseUtil.ThrowIfArgumentIsNull(linkedFeatureClassDescription,
				"linkedFeatureClassDescription");

			Initialize(generalPlacementProperties,
				labelClasses,
				linkedFeatureClassDescription);
		}

		/// <summary>
		/// Runs the validation and derivation steps in a fixed order, then applies defaults. Each
		/// step throws ArgumentException on bad input, leaving the object partly initialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void Initialize(CIMGeneralPlacementProperties generalPlacementProperties,
			IEnumerable<CIMLabelClass> labelClasses,
			FeatureClassDescription linkedFeatureClassDescription)
		{
			// Checked first, so a non-polygon shape fails before any field or symbol is added.
			if (ShapeDescription.GeometryType != GeometryType.Polygon)
			{
				throw new System.ArgumentException("The shape must be a polygon.");
			}

			InitializeGeneralPlacementProperties(generalPlacementProperties);
			// Must run before InitializeSubtypes, which reads _labelClasses and relies on the
			// non-empty and unique-ID checks made here.
			InitializeLabelClassesAndSymbols(labelClasses);
			InitializeAnnotationDefaultFieldDescriptionsAndLinkedFeatureClassDescription(linkedFeatureClassDescription);
			InitializeSubtypes();

			// These defaults are set last and apply to every description built from explicit
			// arguments; code that needs other values sets the properties afterwards, as the
			// rename token does.
			IsAutoCreate = true;
			IsUpdatedOnShapeChange = true;
			IsSymbolIDRequired = false;
			ReferenceScale = 100000;
			MapUnits = LinearUnit.Meters;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitializeGeneralPlacementProperties(CIMGeneralPlacementProperties generalPlacementProperties)
		{
			// The bounds are inclusive: -180 and 180 pass, while 180.5 throws.
			if (generalPlacementProperties.InvertedLabelTolerance < -180 ||
				generalPlacementProperties.InvertedLabelTolerance > 180)
			{
				throw new System.ArgumentException("The placement properties' inverted label tolerance must be between -180 and 180.");
			}

			// The caller's own object is stored; the getter hands out objects rebuilt from its XML
			// form.
			_generalPlacementProperties = generalPlacementProperties;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitializeLabelClassesAndSymbols(IEnumerable<CIMLabelClass> labelClasses)
		{
			ThrowIfLabelClassesAreInvalidOrAreNotUnique(labelClasses);

			// The sequence is captured into a read-only list, but the loop below enumerates the
			// caller's sequence again to build the symbols.
			_labelClasses = labelClasses.ToList().AsReadOnly();

			foreach (CIMLabelClass currentLabelClass in labelClasses)
			{
				// One symbol per label class, taking its Name, ID and the text symbol's Symbol;
				// validation has already guaranteed a non-null TextSymbol holding a CIMTextSymbol.
				_symbols.Add(new CIMSymbolIdentifier()
				{
					Name = currentLabelClass.Name,
					ID = currentLabelClass.ID,
					Symbol = currentLabelClass.TextSymbol.Symbol
				});
			}
		}

		/// <summary>
		/// Throws on the first offending class in enumeration order; for each class it checks the
		/// text symbol, then the name, then the ID.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void ThrowIfLabelClassesAreInvalidOrAreNotUnique(IEnumerable<CIMLabelClass> labelClasses)
		{
			// Count() enumerates the whole sequence, and an empty sequence is rejected here.
			if (labelClasses.Count() < 1)
			{
				throw new System.ArgumentException("There must be at least one label class.");
			}

			// The default string comparer makes name checks case-sensitive, so "Roads" and "roads"
			// both pass; HashSet.Add returns false on a repeat, which triggers the throw.
			HashSet<string> names = new HashSet<string>();
			HashSet<int> ids = new HashSet<int>();

			foreach (CIMLabelClass currentLabelClass in labelClasses)
			{
				if (currentLabelClass.TextSymbol == null ||
					(!(currentLabelClass.TextSymbol.Symbol is CIMTextSymbol)))
				{
					throw new System.ArgumentException("The label classes must have a CIMTextSymbol.");
				}
				if (!names.Add(currentLabelClass.Name))
				{
					throw new System.ArgumentException("The label classes must have unique names.");
				}
				if (!ids.Add(currentLabelClass.ID))
				{
					throw new System.ArgumentException("The label classes must have unique IDs.");
				}
			}
		}

		/// <summary>
		/// Decides between a GUID link and an integer link, checks the GlobalID precondition,
		/// stores the link, and then adds the annotation fields.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitializeAnnotationDefaultFieldDescriptionsAndLinkedFeatureClassDescription(FeatureClassDescription linkedFeatureClassDescription)
		{
			bool hasGlobalIDRelationship = false;

			if (linkedFeatureClassDescription != null)
			{
				// A GlobalID link is chosen only when the linked description has a field of type
				// GlobalID.
				hasGlobalIDRelationship = linkedFeatureClassDescription.FieldDescriptions.Any(f => f.FieldType == Core.Data.FieldType.GlobalID);

				if (hasGlobalIDRelationship)
				{
					// For example, if the linked class has a GlobalID field and this description
					// does not, this throws before any field is added.
					if (!_fieldDescriptions.Any(f => f.FieldType == Core.Data.FieldType.GlobalID))
					{
						throw new ArgumentException("The description must have a GlobalID FieldDescription if the linked feature class has one.");
					}
				}

				// The caller's description object is stored directly; the public getter wraps it
				// in a new FeatureClassDescription on each call.
				_linkedFeatureClassDescription = linkedFeatureClassDescription;
			}

			// Required fields are handled before optional ones, and missing ones are appended
			// after the caller's own fields in this fixed order.
			AddRequiredAnnotationDefaultFieldDescriptions(hasGlobalIDRelationship);
			AddOptionalAnnotationDefaultFieldDescriptions();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddRequiredAnnotationDefaultFieldDescriptions(bool hasGlobalIDRelationship)
		{
			// If the feature class is linked to another feature class
			// and the linked feature class has a GlobalID field, then we create a
			// nullable FeatureGlobalID Guid field to link the annotation to the feature class;
			// otherwise we create a FeatureID int field to link the annotation to another feature class.
			if (hasGlobalIDRelationship)
			{
				CheckAndAddRequiredAnnotationField("FeatureGlobalID",
					"Feature Global ID",
					Core.Data.FieldType.GUID);
			}
			else
			{
				CheckAndAddRequiredAnnotationField("FeatureID",
					"Feature ID",
					Core.Data.FieldType.Integer);
			}

			CheckAndAddRequiredAnnotationField("ZOrder",
				"Z Order",
				Core.Data.FieldType.Integer);
			CheckAndAddRequiredAnnotationField("AnnotationClassID",
				"Annotation Class ID",
				Core.Data.FieldType.Integer);
			CheckAndAddRequiredAnnotationField("Element",
				"Element",
				Core.Data.FieldType.Blob);
			CheckAndAddRequiredAnnotationField("SymbolID",
				"Symbol ID",
				Core.Data.FieldType.Integer);
			CheckAndAddRequiredAnnotationField("Status",
				"Status",
				Core.Data.FieldType.SmallInteger);
		}

		/// <summary>
		/// The name lookup is case-insensitive. A missing field is appended as nullable with the
		/// given alias, and an existing field is kept only if it already has exactly this type and
		/// is nullable; for example, a non-nullable caller field "zorder" of type Integer throws
		/// "ZOrder should be a nullable Integer field."
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CheckAndAddRequiredAnnotationField(string fieldName,
			string aliasName,
			FieldType fieldType)
		{
			FieldDescription found = _fieldDescriptions.Find(f => f.Name.Equals(fieldName, System.StringComparison.OrdinalIgnoreCase));

			if (found == null)
			{
				_fieldDescriptions.Add(new FieldDescription(fieldName, fieldType)
				{
					AliasName = aliasName,
					IsNullable = true
				});
			}
			else
			{
				if (found.FieldType != fieldType || found.IsNullable != true)
				{
					throw new ArgumentException(fieldName + " should be a nullable " + fieldType + " field.");
				}
			}
		}

		/// <summary>
		/// Unlike the required fields, an existing optional field with a matching name is kept
		/// whatever its type or nullability; only names are compared, case-insensitively.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddOptionalAnnotationDefaultFieldDescriptions()
		{
			bool textStringFieldDescriptionFound = false;
			bool fontNameFieldDescriptionFound = false;
			bool fontStyleFieldDescriptionFound = false;
			bool fontSizeFieldDescriptionFound = false;
			bool underlineFieldDescriptionFound = false;
			bool verticalAlignmentFieldDescriptionFound = false;
			bool horizontalAlignmentFieldDescriptionFound = false;
			bool xOffsetFieldDescriptionFound = false;
			bool yOffsetFieldDescriptionFound = false;
			bool angleFieldDescriptionFound = false;
			bool fontLeadingFieldDescriptionFound = false;
			bool wordSpacingFieldDescriptionFound = false;
			bool characterWidthFieldDescriptionFound = false;
			bool characterSpacingFieldDescriptionFound = false;
			bool flipAngleFieldDescriptionFound = false;
			bool overrideFieldDescriptionFound = false;

			// A single pass sets one flag per known name, and fields are added only after the
			// pass, so the loop never sees fields appended below.
			for (int i = 0; i < _fieldDescriptions.Count; i++)
			{
				var currentFieldDescriptionName = _fieldDescriptions[i].Name;
				if (currentFieldDescriptionName.Equals("TextString", StringComparison.OrdinalIgnoreCase))
				{
					textStringFieldDescriptionFound = true;
				}
				else if (currentFieldDescriptionName.Equals("FontName", StringComparison.OrdinalIgnoreCase))
				{
					fontNameFieldDescriptionFound = true;
				}
				else if (currentFieldDescriptionName.Equals("FontStyle", StringComparison.OrdinalIgnoreCase))
				{
					fontStyleFieldDescriptionFound = true;
				}
				else if (currentFieldDescriptionName.Equals("FontSize", StringComparison.OrdinalIgnoreCase))
				{
					fontSizeFieldDescriptionFound = true;
				}
				else if (currentFieldDescriptionName.Equals("Underline", StringComparison.OrdinalIgnoreCase))
				{
					underlineFieldDescriptionFound = true;
				}
				else if (currentFieldDescriptionName.Equals("VerticalAlignment", StringComparison.OrdinalIgnoreCase))
				{
					verticalAlignmentFieldDescriptionFound = true;
				}
				else if (currentFieldDescriptionName.Equals("HorizontalAlignment", StringComparison.OrdinalIgnoreCase))
				{
					horizontalAlignmentFieldDescriptionFound = true;
				}
				else if (currentFieldDescriptionName.Equals("XOffset", StringComparison.OrdinalIgnoreCase))
				{
					xOffsetFieldDescriptionFound = true;
				}
				else if (currentFieldDescriptionName.Equals("YOffset", StringComparison.OrdinalIgnoreCase))
				{
					yOffsetFieldDescriptionFound = true;
				}
				else if (currentFieldDescriptionName.Equals("Angle", StringComparison.OrdinalIgnoreCase))
				{
					angleFieldDescriptionFound = true;
				}
				else if (currentFieldDescriptionName.Equals("FontLeading", StringComparison.OrdinalIgnoreCase))
				{
					fontLeadingFieldDescriptionFound = true;
				}
				else if (currentFieldDescriptionName.Equals("WordSpacing", StringComparison.OrdinalIgnoreCase))
				{
					wordSpacingFieldDescriptionFound = true;
				}
				else if (currentFieldDescriptionName.Equals("CharacterWidth", StringComparison.OrdinalIgnoreCase))
				{
					characterWidthFieldDescriptionFound = true;
				}
				else if (currentFieldDescriptionName.Equals("CharacterSpacing", StringComparison.OrdinalIgnoreCase))
				{
					characterSpacingFieldDescriptionFound = true;
				}
				else if (currentFieldDescriptionName.Equals("FlipAngle", StringComparison.OrdinalIgnoreCase))
				{
					flipAngleFieldDescriptionFound = true;
				}
				else if (currentFieldDescriptionName.Equals("Override", StringComparison.OrdinalIgnoreCase))
				{
					overrideFieldDescriptionFound = true;
				}
			}

			// Missing fields are appended in this fixed order without setting IsNullable, so they
			// keep FieldDescription's default.
			if (!textStringFieldDescriptionFound)
			{
				_fieldDescriptions.Add(new FieldDescription("TextString", Core.Data.FieldType.String)
				{
					AliasName = "Text String"
				});
			}
			if (!fontNameFieldDescriptionFound)
			{
				_fieldDescriptions.Add(new FieldDescription("FontName", Core.Data.FieldType.String)
				{
					AliasName = "Font Name"
				});
			}
			if (!fontStyleFieldDescriptionFound)
			{
				_fieldDescriptions.Add(new FieldDescription("FontStyle", Core.Data.FieldType.String)
				{
					AliasName = "Font Style"
				});
			}
			if (!fontSizeFieldDescriptionFound)
			{
				_fieldDescriptions.Add(new FieldDescription("FontSize", Core.Data.FieldType.Double)
				{
					AliasName = "Font Size"
				});
			}
			if (!underlineFieldDescriptionFound)
			{
				_fieldDescriptions.Add(new FieldDescription("Underline", Core.Data.FieldType.SmallInteger)
				{
					AliasName = "Underline"
				});
			}
			if (!verticalAlignmentFieldDescriptionFound)
			{
				_fieldDescriptions.Add(new FieldDescription("VerticalAlignment", Core.Data.FieldType.SmallInteger)
				{
					AliasName = "Vertical Alignment"
				});
			}
			if (!horizontalAlignmentFieldDescriptionFound)
			{
				_fieldDescriptions.Add(new FieldDescription("HorizontalAlignment", Core.Data.FieldType.SmallInteger)
				{
					AliasName = "Horizontal Alignment"
				});
			}
			if (!xOffsetFieldDescriptionFound)
			{
				_fieldDescriptions.Add(new FieldDescription("XOffset", Core.Data.FieldType.Double)
				{
					AliasName = "X Offset"
				});
			}
			if (!yOffsetFieldDescriptionFound)
			{
				_fieldDescriptions.Add(new FieldDescription("YOffset", Core.Data.FieldType.Double)
				{
					AliasName = "Y Offset"
				});
			}
			if (!angleFieldDescriptionFound)
			{
				_fieldDescriptions.Add(new FieldDescription("Angle", Core.Data.FieldType.Double)
				{
					AliasName = "Angle"
				});
			}
			if (!fontLeadingFieldDescriptionFound)
			{
				_fieldDescriptions.Add(new FieldDescription("FontLeading", Core.Data.FieldType.Double)
				{
					AliasName = "Font Leading"
				});
			}
			if (!wordSpacingFieldDescriptionFound)
			{
				_fieldDescriptions.Add(new FieldDescription("WordSpacing", Core.Data.FieldType.Double)
				{
					AliasName = "Word Spacing"
				});
			}
			if (!characterWidthFieldDescriptionFound)
			{
				_fieldDescriptions.Add(new FieldDescription("CharacterWidth", Core.Data.FieldType.Double)
				{
					AliasName = "Character Width"
				});
			}
			if (!characterSpacingFieldDescriptionFound)
			{
				_fieldDescriptions.Add(new FieldDescription("CharacterSpacing", Core.Data.FieldType.Double)
				{
					AliasName = "Character Spacing"
				});
			}
			if (!flipAngleFieldDescriptionFound)
			{
				_fieldDescriptions.Add(new FieldDescription("FlipAngle", Core.Data.FieldType.Double)
				{
					AliasName = "Flip Angle"
				});
			}
			if (!overrideFieldDescriptionFound)
			{
				// Override is the only optional field of type Integer; the others are String,
				// SmallInteger or Double.
				_fieldDescriptions.Add(new FieldDescription("Override", Core.Data.FieldType.Integer)
				{
					AliasName = "Override"
				});
			}
		}

		/// <summary>
		/// Maps each label class ID to its name as subtype codes on AnnotationClassID, with the
		/// first class as the default; for example, classes (0, "Default") and (1, "Roads") give
		/// {0: "Default", 1: "Roads"} with default 0.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitializeSubtypes()
		{
			Dictionary<int, string> codedValueDomains = new Dictionary<int, string>();

			foreach (var labelClass in _labelClasses)
			{
				// Dictionary.Add would throw on a repeated ID, which the label validation has
				// already ruled out.
				codedValueDomains.Add(labelClass.ID, labelClass.Name);
			}

			SubtypeFieldDescription = new SubtypeFieldDescription("AnnotationClassID",
				codedValueDomains)
			{
				DefaultSubtypeCode = _labelClasses[0].ID
			};
		}
		#endregion Constructors

		#region Create

		/// <summary>
		/// Copies settings from the token's description through that description's public
		/// properties, so placement properties, label classes and the linked description come from
		/// those getters rather than from its private fields.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public AnnotationFeatureClassDescription(AnnotationFeatureClassToken annotationFeatureClassToken)
			: base(annotationFeatureClassToken)
		{
			IsAutoCreate = annotationFeatureClassToken._annotationFeatureClassDescription.IsAutoCreate;
			IsSymbolIDRequired = annotationFeatureClassToken._annotationFeatureClassDescription.IsSymbolIDRequired;
			IsUpdatedOnShapeChange = annotationFeatureClassToken._annotationFeatureClassDescription.IsUpdatedOnShapeChange;
			MapUnits = annotationFeatureClassToken._annotationFeatureClassDescription.MapUnits;
			ReferenceScale = annotationFeatureClassToken._annotationFeatureClassDescription.ReferenceScale;
            _generalPlacementProperties = annotationFeatureClassToken._annotationFeatureClassDescription.GeneralPlacementProperties;
			_labelClasses = annotationFeatureClassToken._annotationFeatureClassDescription.LabelClasses;
			_linkedFeatureClassDescription = annotationFeatureClassToken._annotationFeatureClassDescription.LinkedFeatureClassDescription;

			// Entries are copied one by one into this instance's own list, so later additions to
			// either list do not affect the other, although the entries themselves are shared.
			foreach (CIMSymbolIdentifier currentCIMSymbolIdentifier in annotationFeatureClassToken._annotationFeatureClassDescription.Symbols)
			{
				_symbols.Add(currentCIMSymbolIdentifier);
			}
		}

		#endregion Create

		#region Members

		/// <summary>
		/// General label and symbol placement properties.
		/// </summary>
		public CIMGeneralPlacementProperties GeneralPlacementProperties
		{
			get
			{
				// Runs the stored object through serialize and deserialize on every call; the as
				// cast gives null if the result is not a CIMGeneralPlacementProperties, with no
				// fallback to the stored object.
				return XmlUtil.DeserializeCIMObject(XmlUtil.ToXml(_generalPlacementProperties)) as CIMGeneralPlacementProperties;
			}
		}
		/// <summary>
		/// Determines if the annotation is auto-created when features are selected.
		/// </summary>
		/// <value>
		/// <c>true</c> if the annotation is auto-created when features are selected; otherwise, <c>false</c>.
		/// </value>
		public bool IsAutoCreate { get; set; }

		/// <summary>
		/// Determines if symbols are required for annotation features.
		/// </summary>
		/// <value>
		///     <c>true</c> if symbols are required; otherwise, <c>false</c>.
		/// </value>
		public bool IsSymbolIDRequired { get; set; }

		/// <summary>
		/// Determiness if the annotation feature should be updated when its related feature is modified.
		/// </summary>
		/// <value>
		///  <c>true</c> if update; otherwise, <c>false</c>.
		/// </value>
		public bool IsUpdatedOnShapeChange { get; set; }

		/// <summary>
		/// Gets the linked feature class description.
		/// </summary>
		/// <value>
		/// The linked feature class description.
		/// </value>
		public FeatureClassDescription LinkedFeatureClassDescription
		{
			get
			{
				// Null means no link; otherwise each call returns a new FeatureClassDescription
				// built from the stored one.
				if (_linkedFeatureClassDescription == null)
				{
					return null;
				}

				return new FeatureClassDescription(_linkedFeatureClassDescription);
			}
        }
		/// <summary>
		/// Gets or sets the units of the reference scale.
		/// </summary>
		/// <value>
		/// The map units.
		/// </value>
		public Unit MapUnits { get; set; }
		/// <summary>
		/// Gets or sets the reference scale.
		/// </summary>
		/// <value>
		/// The reference scale.
		/// </value>
		public double ReferenceScale { get; set; }

		/// <summary>
		/// Get the label classes.
		/// </summary>
		/// <value>
		/// The label classes.
		/// </value>
		public IReadOnlyList<CIMLabelClass> LabelClasses
		{
			get
			{
				// Each class goes through an XML round trip, and the stored instance is used
				// whenever that does not yield a CIMLabelClass, so the result always has one entry
				// per stored class, in the same order.
				List<CIMLabelClass> labelClasses = new List<CIMLabelClass>();

				foreach (var labelClass in _labelClasses)
				{
					var deserializedLabelClass = XmlUtil.DeserializeCIMObject(XmlUtil.ToXml(labelClass)) as CIMLabelClass;
					if (deserializedLabelClass != null)
					{
						labelClasses.Add(deserializedLabelClass);
					}
					else
					{
						labelClasses.Add(labelClass);
					}
				}

				return labelClasses.AsReadOnly();
			}
		}

		/// <summary>
		/// Gets the label engine.
		/// </summary>
		/// <value>
		/// The label engine.
		/// </value>
		public LabelEngine LabelEngine
		{
			get
			{
				// Tests the type of the rebuilt placement properties: Standard for
				// CIMStandardGeneralPlacementProperties, and Maplex for anything else, including a
				// null result.
				if (GeneralPlacementProperties is CIMStandardGeneralPlacementProperties)
				{
					return LabelEngine.Standard;
				}

				return LabelEngine.Maplex;
			}
		}

		/// <summary>
		/// Gets the symbols.
		/// </summary>
		/// <value>
		/// The symbols.
		/// </value>
		public List<CIMSymbolIdentifier> Symbols { get { return _symbols; } }
	}

	#endregion Members
}
