/*
 * Builds geoprocessing operation requests for creating annotation, dimension and layer catalog
 * feature classes, plus a holder for the messages one such request collects. Each operation class
 * takes every setting through its constructor, turns each into a string and hands the full list of
 * name/value pairs to SetParameters once, under the operation name passed to the GPOperation base.
 * Doubles are written with en-US formatting, booleans as "True" or "False" and the unit enum as
 * its integer value, so these strings do not depend on the user's culture. The classes share no
 * state.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass.AnnoAndDimsUtil
{
	/// <summary>
	/// Carries the validation, commit error and commit warning text for one operation. Each Has
	/// flag is derived from its message, so setting a message to null or empty clears the flag,
	/// while a whitespace-only message still sets it.
	/// </summary>
	internal class CreateAnnotationClassOperationItem : IGPOperationItem
	{
		#region Public Properties

		public bool HasValidationError => !string.IsNullOrEmpty(ValidationError);
		public string ValidationError
		{ get; set; }
		public bool HasCommitError => !string.IsNullOrEmpty(CommitError);
		public string CommitError
		{ get; set; }
		public bool HasCommitWarning => !string.IsNullOrEmpty(CommitWarning);
		public string CommitWarning
		{ get; set; }

		#endregion
	}

	/// <summary>
	/// Requests the CreateAnnotationFeatureClass operation, with all 23 settings fixed by the
	/// constructor.
	/// </summary>
	internal class CreateAnnotationClassOperation : GPOperation
	{
		/// <summary>
		/// Parameter keys, one per constructor argument. The key text, not the constant name, goes
		/// into each parameter, so renaming a constant changes nothing sent, but editing its string
		/// changes the request.
		/// </summary>
		private const string NameTag = "name";
		private const string AliasTag = "alias";
		private const string RefScaleTag = "ref_scale";
		private const string RefScaleUnitTag = "ref_scale_unit";
		private const string SpatialReferenceWKTTag = "spatial_reference_wkt";
		private const string RequireSymbolTag = "require_symbol";
		private const string AutoCreateTag = "auto_create";
		private const string UpdateOnShapeChangeTag = "update_on_shape_change";
		private const string SymbolCollectionTag = "symbol_collection";
		private const string LabelClassCollectionTag = "label_class_collection";
		private const string GeneralPlacementPropertiesTag = "general_placement_properties";
		private const string LinkedFeatureClassPathTag = "linked_feature_class_path";
		private const string ConfigKeywordTag = "config_keyword";
		private const string HasGlobalIDTag = "has_global_id";
		private const string HasGlobalIDRelationShipTag = "has_global_id_relationship";
		private const string FieldsListTag = "fields_list";
		private const string HasZValuesTag = "has_z_values";
		private const string XYToleranceTag = "xy_tolerance";
		private const string ZToleranceTag = "z_tolerance";
		private const string IsAcceptingDefaultResolutionTag = "accepts_default_resolution";
		private const string XYResolutionTag = "xy_resolution";
		private const string ZResolutionTag = "z_resolution";
		private const string ZDomainTag = "z_domain";
		/// <summary>
		/// Every argument maps to exactly one parameter, in the same order as the argument list.
		/// For example, refScale 1250.5 becomes "1250.5" even under a culture that uses a comma
		/// decimal separator, and refScaleUnits is sent as the enum's numeric value rather than its
		/// name.
		/// </summary>
		public CreateAnnotationClassOperation(string name, string alias, double refScale, esriUnits refScaleUnits, string spatialRefWKT, bool requireSymbol, bool autoCreate, bool updateOnShapeChange, string symbolsXml, string annoClassesXml, string generalPlacementPropertiesXml, string linkedFeatureClassPath, string configKeyword, bool hasGlobalID, bool hasGlobalIDRelationShip, string fieldsList, bool hasZValues, double xyTolerance, double zTolerance, bool isAcceptingDefaultResolution, double xyResolution, double zResolution, string zDomain) : base("CreateAnnotationFeatureClass")
		{
			// The list is built in one expression and passed whole. Adding a setting therefore
			// means adding a constant, a constructor argument and an entry here together; string
			// arguments such as the symbol, label and placement collections and the WKT go in
			// unchanged.
			SetParameters(new List<IGPOperationParameter>()
			{
				new GPOperationParameter(NameTag, name),
				new GPOperationParameter(AliasTag, alias),
				new GPOperationParameter(RefScaleTag, refScale.ToString(System.Globalization.CultureInfo.GetCultureInfo("en-US"))),
				new GPOperationParameter(RefScaleUnitTag, ((int)refScaleUnits).ToString()),
				new GPOperationParameter(SpatialReferenceWKTTag, spatialRefWKT),
				new GPOperationParameter(RequireSymbolTag, requireSymbol.ToString()),
				new GPOperationParameter(AutoCreateTag, autoCreate.ToString()),
				new GPOperationParameter(UpdateOnShapeChangeTag, updateOnShapeChange.ToString()),
				new GPOperationParameter(SymbolCollectionTag, symbolsXml),
				new GPOperationParameter(LabelClassCollectionTag, annoClassesXml),
				new GPOperationParameter(GeneralPlacementPropertiesTag, generalPlacementPropertiesXml),
				new GPOperationParameter(LinkedFeatureClassPathTag, linkedFeatureClassPath),
				new GPOperationParameter(ConfigKeywordTag, configKeyword),
				new GPOperationParameter(HasGlobalIDTag, hasGlobalID.ToString()),
				new GPOperationParameter(HasGlobalIDRelationShipTag, hasGlobalIDRelationShip.ToString()),
				new GPOperationParameter(FieldsListTag, fieldsList),
				new GPOperationParameter(HasZValuesTag, hasZValues.ToString()),
				new GPOperationParameter(XYToleranceTag, xyTolerance.ToString((System.IFormatProvider)System.Globalization.CultureInfo.GetCultureInfo("en-US"))),
				new GPOperationParameter(ZToleranceTag, zTolerance.ToString((System.IFormatProvider)System.Globalization.CultureInfo.GetCultureInfo("en-US"))),
				new GPOperationParameter(IsAcceptingDefaultResolutionTag, isAcceptingDefaultResolution.ToString()),
				new GPOperationParameter(XYResolutionTag, xyResolution.ToString((System.IFormatProvider)System.Globalization.CultureInfo.GetCultureInfo("en-US"))),
				new GPOperationParameter(ZResolutionTag, zResolution.ToString((System.IFormatProvider)System.Globalization.CultureInfo.GetCultureInfo("en-US"))),
				new GPOperationParameter(ZDomainTag, zDomain),
			});
		}
	}

	/// <summary>
	/// Requests the CreateDimensionFeatureClass operation from 11 settings. It has no symbol, label
	/// or Z settings, and dimension styles and fields arrive already serialized as strings.
	/// </summary>
	internal class CreateDimensionClassOperation : GPOperation
	{
		/// <summary>
		/// The shared settings use the same key spelling as the annotation operation. Name, alias,
		/// reference scale, configuration keyword, spatial reference and XY tolerance are therefore
		/// keyed identically in both requests.
		/// </summary>
		private const string NameTag = "name";
		private const string AliasTag = "alias";
		private const string RefScaleTag = "ref_scale";
		private const string RefScaleUnitTag = "ref_scale_unit";
		private const string DimensionStylesTag = "dimension_styles";
		private const string FieldsListTag = "fields_list";
		private const string ConfigKeywordTag = "config_keyword";
		private const string ShapeFieldNameTag = "shape_field_name";
		private const string SpatialReferenceWKTTag = "spatial_reference_wkt";
		private const string XYToleranceTag = "xy_tolerance";
		private const string IsAcceptingDefaultResolutionTag = "accepts_default_resolution";
		/// <summary>
		/// The acceptsDefaultResolution flag is formatted with an en-US provider like the doubles.
		/// Boolean text ignores the provider, so it still becomes "True" or "False".
		/// </summary>
		public CreateDimensionClassOperation(string name, string alias, double refScale, esriUnits refScaleUnits, string dimensionStylesXml, string fieldsListXml, string configKeyword, string shapeFieldName, string spatialRefWKT, double xyTolerance, bool acceptsDefaultResolution) : base("CreateDimensionFeatureClass")
		{
			SetParameters(new List<IGPOperationParameter>()
			{
				new GPOperationParameter(NameTag, name),
				new GPOperationParameter(AliasTag, alias),
				new GPOperationParameter(RefScaleTag, refScale.ToString(System.Globalization.CultureInfo.GetCultureInfo("en-US"))),
				new GPOperationParameter(RefScaleUnitTag, ((int)refScaleUnits).ToString()),
				new GPOperationParameter(DimensionStylesTag, dimensionStylesXml),
				new GPOperationParameter(FieldsListTag, fieldsListXml),
				new GPOperationParameter(ConfigKeywordTag, configKeyword),
				new GPOperationParameter(ShapeFieldNameTag, shapeFieldName),
				new GPOperationParameter(SpatialReferenceWKTTag, spatialRefWKT),
				new GPOperationParameter(XYToleranceTag, xyTolerance.ToString((System.IFormatProvider)System.Globalization.CultureInfo.GetCultureInfo("en-US"))),
				new GPOperationParameter(IsAcceptingDefaultResolutionTag, acceptsDefaultResolution.ToString((System.IFormatProvider)System.Globalization.CultureInfo.GetCultureInfo("en-US"))),
			});
		}
	}

	/// <summary>
	/// Requests the CreateLayerCatalogFeatureClass operation. Unlike the other two, it takes no
	/// reference scale or unit, and it adds a layer-type restriction and a Z-values flag.
	/// </summary>
	internal class CreateLayerCatalogClassOperation : GPOperation
	{
		private const string NameTag = "name";
		private const string AliasTag = "alias";
		private const string FieldsListTag = "fields_list";
		private const string ConfigKeywordTag = "config_keyword";
		private const string ShapeFieldNameTag = "shape_field_name";
		private const string SpatialReferenceWKTTag = "spatial_reference_wkt";
		private const string XYToleranceTag = "xy_tolerance";
		private const string IsAcceptingDefaultResolutionTag = "accepts_default_resolution";
		/// <summary>
		/// The layer type restriction carries the caller's string as given; nothing here checks its
		/// content.
		/// </summary>
		private const string LimitToLayerTypeTag = "limit_to_layer_type";
		private const string HasZValuesTag = "has_z_values";

		/// <summary>
		/// The ten arguments map one-to-one, in order, onto the ten parameters below; for example,
		/// an xyTolerance of 0.001 is sent as "0.001" regardless of the current culture.
		/// </summary>
		public CreateLayerCatalogClassOperation(string name, string alias, string fieldsListXml, string configKeyword, string shapeFieldName, string spatialRefWKT, double xyTolerance, bool acceptsDefaultResolution, string limitToLayerType, bool hasZValues) : base("CreateLayerCatalogFeatureClass")
		{
			// hasZValues uses plain ToString while acceptsDefaultResolution passes a provider;
			// both produce "True" or "False".
			SetParameters(new List<IGPOperationParameter>()
			{
				new GPOperationParameter(NameTag, name),
				new GPOperationParameter(AliasTag, alias),
				new GPOperationParameter(FieldsListTag, fieldsListXml),
				new GPOperationParameter(ConfigKeywordTag, configKeyword),
				new GPOperationParameter(ShapeFieldNameTag, shapeFieldName),
				new GPOperationParameter(SpatialReferenceWKTTag, spatialRefWKT),
				new GPOperationParameter(XYToleranceTag, xyTolerance.ToString((System.IFormatProvider)System.Globalization.CultureInfo.GetCultureInfo("en-US"))),
				new GPOperationParameter(IsAcceptingDefaultResolutionTag, acceptsDefaultResolution.ToString((System.IFormatProvider)System.Globalization.CultureInfo.GetCultureInfo("en-US"))),
				new GPOperationParameter(LimitToLayerTypeTag, limitToLayerType),
				new GPOperationParameter(HasZValuesTag, hasZValues.ToString())
			});
		}
	}
}
