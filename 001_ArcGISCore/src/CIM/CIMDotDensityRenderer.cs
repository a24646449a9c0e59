using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;

using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Objects of this class allow differences in attribute distribution to be visually depicted using dots.
	/// Dots are scattered randomly within a polygon to communicate distribution. This renderer is
	/// appropriate to only polygon features.
	/// </summary>
	public class CIMDotDensityRenderer : CIMRenderer
	{
		#region CLSID - Class Identifier

		/// <summary>
		/// Identifier written at the head of the binary form so a reader can pick this type.
		/// Changing it breaks reading of any stream already written with it.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(3124620154u, 28210, 17916, 128, 20, 119, 111, 216, 166, 137, 254);

		#endregion

		#region Class members

		/// <summary>
		/// These three initializers are the values a new instance and any deserializer that skips
		/// the member end up with. Sample size is 10000, exclusion symbol is on, and dot size is
		/// 2.0. The JSON defaults in Serialize must stay equal to them.
		/// </summary>
		private int _sampleSize = 10000;
		private bool _useExclusionSymbol = true;
		private double _dotSize = 2.0;

		#endregion Class members

		#region Constructors

		/// <summary>
		/// Creates a new instance of the <see cref="CIMDotDensityRenderer"/> class.
		/// </summary>
		public CIMDotDensityRenderer()
		{
		}

		#endregion Constructors

		#region Public Properties

		/// <summary>
		/// For each feature in the dictionary, the sample size determines the number of dots to draw.
		/// </summary>
		public int SampleSize
		{
			get => this._sampleSize;
			set
			{
				// No range check is applied; any int, including zero or a negative number, is
				// stored and serialized as given.
				this._sampleSize = value;
				// Every setter raises the change notification with the XML element name, so the
				// name used for the notification and the one used for XML stay the same string.
				// Readers assign the fields directly and raise no notification.
				RaisePropertyChanged(_xml_element_SampleSize);
			}
		}


		/// <summary>
		/// Array of <see cref="CIMVisualVariable">visual variables</see> to apply to the symbol.
		/// Currently only data driven and default static variables are supported.
		/// In order to vary dot color based on an attribute use a CIMRandomDotOverride in
		/// the DotDensitySymbol's SymbolLayers collection. This is inconsistent with
		/// how VisualVariables are used in most renderers.At ArcGIS 2.2 the only permitted
		/// visual variable type will be CIMColorVisualVariable.
		/// </summary>
		public CIMVisualVariable[] VisualVariables
		{
			get => this._visualVariables;
			set
			{
				this._visualVariables = value;
				RaisePropertyChanged(_xml_element_VisualVariables);
			}
		}

		/// <summary>
		/// SQL WHERE clause. If it returns true, it means the symbol at index 0 should be rendered, and if
		/// it returns false, the symbol at index 1 should be rendered.
		/// </summary>
		public string ExclusionClause
		{
			get => this._exclusionClause;
			set
			{
				this._exclusionClause = value;
				RaisePropertyChanged(_xml_element_ExclusionClause);
			}
		}

		/// <summary>
		/// Not used in dot density rendering.
		/// </summary>
		public string? ExclusionDescription
		{
			get => this._exclusionDescription;
			set
			{
				this._exclusionDescription = value;
				RaisePropertyChanged(_xml_element_ExclusionDescription);
			}
		}

		/// <summary>
		/// User-visible descriptive string which can be used to define the ExclusionClause.
		/// </summary>
		public string ExclusionLabel
		{
			get => this._exclusionLabel;
			set
			{
				this._exclusionLabel = value;
				RaisePropertyChanged(_xml_element_ExclusionLabel);
			}
		}

		/// <summary>
		/// Exclusion symbol represents features that will be rendered with some background symbol (i.e.
		/// a gray crosshatching to denote areas with no data).
		/// </summary>
		public CIMSymbolReference? ExclusionSymbol
		{
			get => this._exclusionSymbol;
			set
			{
				this._exclusionSymbol = value;
				RaisePropertyChanged(_xml_element_ExclusionSymbol);
			}
		}

		/// <summary>
		/// Defines whether to draw excluded features with the <see cref="ExclusionSymbol">exclusion symbol</see>.
		/// </summary>
		public bool UseExclusionSymbol
		{
			get => this._useExclusionSymbol;
			set
			{
				this._useExclusionSymbol = value;
				RaisePropertyChanged(_xml_element_UseExclusionSymbol);
			}
		}

		/// <summary>
		/// The patch shape used for the exclusion symbol.
		/// </summary>
		public PatchShape ExclusionSymbolPatch
		{
			get => this._exclusionSymbolPatch;
			set
			{
				this._exclusionSymbolPatch = value;
				RaisePropertyChanged(_xml_element_ExclusionSymbolPatch);
			}
		}

		/// <summary>
		/// The custom legend patch used for the exclusion symbol.
		/// </summary>
		public CIMLegendPatch ExclusionSymbolCustomPatch
		{
			get => this._exclusionSymbolCustomPatch;
			set
			{
				this._exclusionSymbolCustomPatch = value;
				RaisePropertyChanged(_xml_element_ExclusionSymbolCustomPatch);
			}
		}

		/// <summary>
		/// Specifies the color ramp to use
		/// </summary>
		public CIMColorRamp? ColorRamp
		{
			get => this._colorRamp;
			set
			{
				this._colorRamp = value;
				RaisePropertyChanged(_xml_element_ColorRamp);
			}
		}

		/// <summary>
		/// The symbol used for rendering the dots.
		/// </summary>
		public CIMSymbolReference DotDensitySymbol
		{
			get => this._dotDensitySymbol;
			set
			{
				this._dotDensitySymbol = value;
				RaisePropertyChanged(_xml_element_DotDensitySymbol);
			}
		}

		/// <summary>
		/// Dot size defines the size of the dots used to represent the data. Currently
		/// dot sizes apply to all dots being drawn.
		/// </summary>
		public double DotSize
		{
			get => this._dotSize;
			set
			{
				// Stored as given with no check. The JSON default of 2.0 matches the initializer.
				this._dotSize = value;
				RaisePropertyChanged(_xml_element_DotSize);
			}
		}

		/// <summary>
		/// Defines what value each dot represents.
		/// </summary>
		public double DotValue
		{
			get => this._dotValue;
			set
			{
				// Stored as given; zero is the default and is not rejected.
				this._dotValue = value;
				RaisePropertyChanged(_xml_element_DotValue);
			}
		}

		/// <summary>
		/// Indicates if the dots should be excluded from the masking layer's polygon features.
		/// </summary>
		public bool ExcludeDotsFromMaskedArea
		{
			get => this._excludeDotsFromMaskedArea;
			set
			{
				this._excludeDotsFromMaskedArea = value;
				RaisePropertyChanged(_xml_element_ExcludeDotsFromMaskedArea);
			}
		}

		/// <summary>
		/// Gets or sets field names that will be used to determine the amount of dots to
		/// be drawn for each respective field.
		/// </summary>
		public string[] FieldNames
		{
			get => this._fieldNames;
			set
			{
				this._fieldNames = value;
				RaisePropertyChanged(_xml_element_FieldNames);
			}
		}

		/// <summary>
		/// Gets or sets labels that are to be used when showing the field names in the legend.
		/// </summary>
		public string[] FieldLabels
		{
			get => this._fieldLabels;
			set
			{
				this._fieldLabels = value;
				RaisePropertyChanged(_xml_element_FieldLabels);
			}
		}

		/// <summary>
		/// If true, the number of displayed dots will be displayed independently of map
		/// scale changes.
		/// </summary>
		public bool MaintainDensity
		{
			get => this._maintainDensity;
			set
			{
				this._maintainDensity = value;
				RaisePropertyChanged(_xml_element_MaintainDensity);
			}
		}

		/// <summary>
		/// Polygons from this layer are used to determine where dots will be rendered.
		/// </summary>
		public string MaskingLayer
		{
			get => this._maskingLayer;
			set
			{
				this._maskingLayer = value;
				RaisePropertyChanged(_xml_element_MaskingLayer);
			}
		}

		/// <summary>
		/// Random seed used to calculate dot location.This is useful if there are multiple dot density layers that
		/// render features with no masking layer. The seeds for all layers can be set to the same value, and there is a
		/// higher chance that the random locations of dots on those features will be identical, thus having the layers
		/// "line up".
		/// </summary>
		public int RandomSeed
		{
			get => this._randomSeed;
			set
			{
				// The seed is stored unchanged. Equal seeds on several layers are what the summary
				// above relies on to make dot placement match.
				this._randomSeed = value;
				RaisePropertyChanged(_xml_element_RandomSeed);
			}
		}

		/// <summary>
		/// Reference scale to use when <see cref="MaintainDensity"/> is set to true.
		/// This defines the scale at which the displayed dot count equals
		/// the defined dot count.
		/// </summary>
		public double ReferenceScale
		{
			get => this._referenceScale;
			set
			{
				// Stored unchanged; it has no effect unless MaintainDensity is true.
				this._referenceScale = value;
				RaisePropertyChanged(_xml_element_ReferenceScale);
			}
		}

		/// <summary>
		/// Indicate if the dots should be masked within polygon of masking layer.
		/// </summary>
		public bool UseMasking
		{
			get => this._useMasking;
			set
			{
				this._useMasking = value;
				RaisePropertyChanged(_xml_element_UseMasking);
			}
		}

		/// <summary>
		/// An array of expression info for calculated fields used by the renderer.
		/// </summary>
		public CIMExpressionInfo[] ValueExpressionInfos
		{
			get => this._valueExpressionInfos;
			set
			{
				this._valueExpressionInfos = value;
				RaisePropertyChanged(_xml_element_ValueExpressionInfos);
			}
		}

		/// <summary>
		/// The heading for the symbol column.
		/// </summary>
		public string? SymbolLabel
		{
			get => this._symbolLabel;
			set
			{
				this._symbolLabel = value;
				RaisePropertyChanged(_xml_element_SymbolLabel);
			}
		}

		/// <summary>
		/// The heading for the unit label column.
		/// </summary>
		public string? UnitLabel
		{
			get => this._unitLabel;
			set
			{
				this._unitLabel = value;
				RaisePropertyChanged(_xml_element_UnitLabel);
			}
		}

		#endregion Public Properties

		#region Protected/Private Members

		#region XmlReader/XmlWriter

		#region XmlElement names

		private const string _xml_element_SampleSize = "SampleSize";
		private const string _xml_element_VisualVariables = "VisualVariables";
		private const string _xml_element_ExclusionClause = "ExclusionClause";
		private const string _xml_element_ExclusionDescription = "ExclusionDescription";
		private const string _xml_element_ExclusionLabel = "ExclusionLabel";
		private const string _xml_element_ExclusionSymbol = "ExclusionSymbol";
		private const string _xml_element_UseExclusionSymbol = "UseExclusionSymbol";
		private const string _xml_element_ExclusionSymbolPatch = "ExclusionSymbolPatch";
		private const string _xml_element_ExclusionSymbolCustomPatch = "ExclusionSymbolCustomPatch";
		private const string _xml_element_ColorRamp = "ColorRamp";
		private const string _xml_element_DotDensitySymbol = "DotDensitySymbol";
		private const string _xml_element_DotSize = "DotSize";
		private const string _xml_element_DotValue = "DotValue";
		private const string _xml_element_ExcludeDotsFromMaskedArea = "ExcludeDotsFromMaskedArea";
		private const string _xml_element_FieldNames = "FieldNames";
		private const string _xml_element_FieldLabels = "FieldLabels";
		private const string _xml_element_MaintainDensity = "MaintainDensity";
		private const string _xml_element_MaskingLayer = "MaskingLayer";
		private const string _xml_element_RandomSeed = "RandomSeed";
		private const string _xml_element_ReferenceScale = "ReferenceScale";
		private const string _xml_element_UseMasking = "UseMasking";
		private const string _xml_element_ValueExpressionInfos = "ValueExpressionInfos";
		private const string _xml_element_SymbolLabel = "SymbolLabel";
		private const string _xml_element_UnitLabel = "UnitLabel";

		#endregion

		#region XmlReader

		/// <summary>
		/// Each element is matched by name, so XML element order does not matter here. Returning
		/// false leaves an unknown element to the caller. The base class gets the first chance, so
		/// a name it already claims is never read into this class.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base elements are tried first; an element the base accepts never reaches the checks
			// below.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_SampleSize)
			{
				this._sampleSize = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_VisualVariables)
			{
				this._visualVariables = reader.ReadCIMArrayElement<CIMVisualVariable>();
				return true;
			}

			if (reader.Name == _xml_element_ExclusionClause)
			{
				this._exclusionClause = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_ExclusionDescription)
			{
				this._exclusionDescription = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_ExclusionLabel)
			{
				this._exclusionLabel = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_ExclusionSymbol)
			{
				this._exclusionSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}

			if (reader.Name == _xml_element_UseExclusionSymbol)
			{
				this._useExclusionSymbol = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_ExclusionSymbolPatch)
			{
				this._exclusionSymbolPatch = reader.ReadBasicElement<PatchShape>();
				return true;
			}

			if (reader.Name == _xml_element_ExclusionSymbolCustomPatch)
			{
				this._exclusionSymbolCustomPatch = reader.ReadCIMElement<CIMLegendPatch>();
				return true;
			}

			if (reader.Name == _xml_element_ColorRamp)
			{
				this._colorRamp = reader.ReadCIMElement<CIMColorRamp>();
				return true;
			}

			if (reader.Name == _xml_element_DotDensitySymbol)
			{
				this._dotDensitySymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}

			if (reader.Name == _xml_element_DotSize)
			{
				this._dotSize = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_DotValue)
			{
				this._dotValue = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_ExcludeDotsFromMaskedArea)
			{
				this._excludeDotsFromMaskedArea = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_FieldNames)
			{
				this._fieldNames = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_FieldLabels)
			{
				this._fieldLabels = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_MaintainDensity)
			{
				this._maintainDensity = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_MaskingLayer)
			{
				this._maskingLayer = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_RandomSeed)
			{
				this._randomSeed = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_ReferenceScale)
			{
				this._referenceScale = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_UseMasking)
			{
				this._useMasking = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_ValueExpressionInfos)
			{
				this._valueExpressionInfos = reader.ReadCIMArrayElement<CIMExpressionInfo>();
				return true;
			}

			if (reader.Name == _xml_element_SymbolLabel)
			{
				this._symbolLabel = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_UnitLabel)
			{
				this._unitLabel = reader.ReadBasicElement<string>();
				return true;
			}

			return false;
		}

		#endregion

		#region XmlWriter

		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Write base class elements first.
			base.WriteXmlElements(writer);

			// Elements are written after the base elements, in the same order as the JSON
			// properties. Reading does not depend on that order because ReadXmlElement matches by
			// name.
			writer.WriteElement(_xml_element_SampleSize, this._sampleSize, shouldWrite: false);
			writer.WriteArrayElement(_xml_element_VisualVariables, this._visualVariables, false);
			writer.WriteElement(_xml_element_ExclusionClause, this._exclusionClause, shouldWrite: false);
			writer.WriteElement(_xml_element_ExclusionDescription, this._exclusionDescription, shouldWrite: false);
			writer.WriteElement(_xml_element_ExclusionLabel, this._exclusionLabel, shouldWrite: false);
			writer.WriteElement(_xml_element_ExclusionSymbol, this._exclusionSymbol, shouldWrite: false);
			writer.WriteElement(_xml_element_UseExclusionSymbol, this._useExclusionSymbol, shouldWrite: false);
			writer.WriteElement(_xml_element_ExclusionSymbolPatch, this._exclusionSymbolPatch, shouldWrite: false);
			writer.WriteElement(_xml_element_ExclusionSymbolCustomPatch, this._exclusionSymbolCustomPatch, shouldWrite: false);
			writer.WriteElement(_xml_element_ColorRamp, this._colorRamp, shouldWrite: false);
			writer.WriteElement(_xml_element_DotDensitySymbol, this._dotDensitySymbol, shouldWrite: false);
			writer.WriteElement(_xml_element_DotSize, this._dotSize, shouldWrite: false);
			writer.WriteElement(_xml_element_DotValue, this._dotValue, shouldWrite: false);
			writer.WriteElement(_xml_element_ExcludeDotsFromMaskedArea, this._excludeDotsFromMaskedArea, shouldWrite: false);
			writer.WriteArrayElement(_xml_element_FieldNames, this._fieldNames, shouldWrite: false);
			writer.WriteArrayElement(_xml_element_FieldLabels, this._fieldLabels, shouldWrite: false);
			writer.WriteElement(_xml_element_MaintainDensity, this._maintainDensity, shouldWrite: false);
			writer.WriteElement(_xml_element_MaskingLayer, this._maskingLayer, shouldWrite: false);
			writer.WriteElement(_xml_element_RandomSeed, this._randomSeed, shouldWrite: false);
			writer.WriteElement(_xml_element_ReferenceScale, this._referenceScale, shouldWrite: false);
			writer.WriteElement(_xml_element_UseMasking, this._useMasking, shouldWrite: false);
			writer.WriteArrayElement(_xml_element_ValueExpressionInfos, this._valueExpressionInfos, shouldWrite: false);
			writer.WriteElement(_xml_element_SymbolLabel, this._symbolLabel, shouldWrite: false);
			writer.WriteElement(_xml_element_UnitLabel, this._unitLabel, shouldWrite: false);
		}

		#endregion

		#endregion XmlReader/XmlWriter

		#region Json Serialization

		#region Property names

		private const string _json_property_sampleSize = "sampleSize";
		private const string _json_property_visualVariables = "visualVariables";
		private const string _json_property_exclusionClause = "exclusionClause";
		private const string _json_property_exclusionDescription = "exclusionDescription";
		private const string _json_property_exclusionLabel = "exclusionLabel";
		private const string _json_property_exclusionSymbol = "exclusionSymbol";
		private const string _json_property_useExclusionSymbol = "useExclusionSymbol";
		private const string _json_property_exclusionSymbolPatch = "exclusionSymbolPatch";
		private const string _json_property_exclusionSymbolCustomPatch = "exclusionSymbolCustomPatch";
		private const string _json_property_colorRamp = "colorRamp";
		private const string _json_property_dotDensitySymbol = "dotDensitySymbol";
		private const string _json_property_dotSize = "dotSize";
		private const string _json_property_dotValue = "dotValue";
		private const string _json_property_excludeDotsFromMaskedArea = "excludeDotsFromMaskedArea";
		private const string _json_property_fieldNames = "fieldNames";
		private const string _json_property_fieldLabels = "fieldLabels";
		private const string _json_property_maintainDensity = "maintainDensity";
		private const string _json_property_maskingLayer = "maskingLayer";
		private const string _json_property_randomSeed = "randomSeed";
		private const string _json_property_referenceScale = "referenceScale";
		private const string _json_property_useMasking = "useMasking";
		private const string _json_property_valueExpressionInfos = "valueExpressionInfos";
		private const string _json_property_symbolLabel = "symbolLabel";
		private const string _json_property_unitLabel = "unitLabel";

		#endregion

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// Write base class properties first.
			base.Serialize(jObject, settings);

			// Defaults passed here mirror the field initializers: 10000 for sample size, true for
			// UseExclusionSymbol, 2.0 for dot size, and 0 or false for the rest. A value equal to
			// its default may be left out depending on settings. Deserialize only sets members
			// whose property is present, so a missing property leaves the initializer value in
			// place. Changing an initializer without changing the matching default here makes a
			// round trip alter the value.
			jObject.AddValueProperty(_json_property_sampleSize, this._sampleSize, 10000, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_visualVariables, this._visualVariables, settings);
			jObject.AddValueProperty(_json_property_exclusionClause, this._exclusionClause, true);
			jObject.AddValueProperty(_json_property_exclusionDescription, this._exclusionDescription, true);
			jObject.AddValueProperty(_json_property_exclusionLabel, this._exclusionLabel, true);
			jObject.AddCIMObjectProperty(_json_property_exclusionSymbol, this._exclusionSymbol, settings);
			jObject.AddValueProperty(_json_property_useExclusionSymbol, this._useExclusionSymbol, true, settings);
			// Unlike the other properties, the patch shape is always written, as its enum name.
			// Deserialize reads it back with TrySetEnumMember, so renaming a PatchShape member
			// breaks reading JSON written earlier.
			jObject[_json_property_exclusionSymbolPatch] = this._exclusionSymbolPatch.ToString();
			jObject.AddCIMObjectProperty(_json_property_exclusionSymbolCustomPatch, this._exclusionSymbolCustomPatch, settings);
			jObject.AddCIMObjectProperty(_json_property_colorRamp, this._colorRamp, settings);
			jObject.AddCIMObjectProperty(_json_property_dotDensitySymbol, this._dotDensitySymbol, settings);
			jObject.AddValueProperty(_json_property_dotSize, this._dotSize, 2.0, settings);
			jObject.AddValueProperty(_json_property_dotValue, this._dotValue, 0.0, settings);
			jObject.AddValueProperty(_json_property_excludeDotsFromMaskedArea, this._excludeDotsFromMaskedArea, false, settings);
			jObject.AddSimpleArrayProperty(_json_property_fieldNames, this._fieldNames);
			jObject.AddSimpleArrayProperty(_json_property_fieldLabels, this._fieldLabels);
			jObject.AddValueProperty(_json_property_maintainDensity, this._maintainDensity, false, settings);
			jObject.AddValueProperty(_json_property_maskingLayer, this._maskingLayer, true);
			jObject.AddValueProperty(_json_property_randomSeed, this._randomSeed, 0, settings);
			jObject.AddValueProperty(_json_property_referenceScale, this._referenceScale, 0.0, settings);
			jObject.AddValueProperty(_json_property_useMasking, this._useMasking, false, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_valueExpressionInfos, this._valueExpressionInfos, settings);
			jObject.AddValueProperty(_json_property_symbolLabel, this._symbolLabel, true);
			jObject.AddValueProperty(_json_property_unitLabel, this._unitLabel, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Set base class properties first.
			base.Deserialize(jObject, settings);

			// Properties are read by name, so their order in the JSON text does not matter.
			jObject.TrySetSimpleMember(_json_property_sampleSize, ref this._sampleSize);
			jObject.TrySetCIMObjectArrayMember(_json_property_visualVariables, ref this._visualVariables, settings);
			jObject.TrySetSimpleMember(_json_property_exclusionClause, ref this._exclusionClause);
			jObject.TrySetSimpleMember(_json_property_exclusionDescription, ref this._exclusionDescription);
			jObject.TrySetSimpleMember(_json_property_exclusionLabel, ref this._exclusionLabel);
			jObject.TrySetCIMObjectMember(_json_property_exclusionSymbol, ref this._exclusionSymbol, settings);
			jObject.TrySetSimpleMember(_json_property_useExclusionSymbol, ref this._useExclusionSymbol);
			jObject.TrySetEnumMember(_json_property_exclusionSymbolPatch, ref this._exclusionSymbolPatch);
			jObject.TrySetCIMObjectMember(_json_property_exclusionSymbolCustomPatch, ref this._exclusionSymbolCustomPatch, settings);
			jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref this._colorRamp, settings);
			jObject.TrySetCIMObjectMember(_json_property_dotDensitySymbol, ref this._dotDensitySymbol, settings);
			jObject.TrySetSimpleMember(_json_property_dotSize, ref this._dotSize);
			jObject.TrySetSimpleMember(_json_property_dotValue, ref this._dotValue);
			jObject.TrySetSimpleMember(_json_property_excludeDotsFromMaskedArea, ref this._excludeDotsFromMaskedArea);
			jObject.TrySetSimpleArrayMember(_json_property_fieldNames, ref this._fieldNames);
			jObject.TrySetSimpleArrayMember(_json_property_fieldLabels, ref this._fieldLabels);
			jObject.TrySetSimpleMember(_json_property_maintainDensity, ref this._maintainDensity);
			jObject.TrySetSimpleMember(_json_property_maskingLayer, ref this._maskingLayer);
			jObject.TrySetSimpleMember(_json_property_randomSeed, ref this._randomSeed);
			jObject.TrySetSimpleMember(_json_property_referenceScale, ref this._referenceScale);
			jObject.TrySetSimpleMember(_json_property_useMasking, ref this._useMasking);
			jObject.TrySetCIMObjectArrayMember(_json_property_valueExpressionInfos, ref this._valueExpressionInfos, settings);
			jObject.TrySetSimpleMember(_json_property_symbolLabel, ref this._symbolLabel);
			jObject.TrySetSimpleMember(_json_property_unitLabel, ref this._unitLabel);
		}

		#endregion

		#region Serialization Convenience Methods

		/// <summary>
		/// Creates a new instance of this objects type based on a CIM JSON formatted string.
		/// </summary>
		/// <param name="json">The CIM JSON representation of the object.</param>
		/// <param name="settings">The settings to use when deserializing.</param>
		/// <returns>A new instance of the object.</returns>
		/// <example>
		/// This example demonstrates how you might use this function to create a new instance of an object.<br />
		/// <code title="Example">
		/// CIMDotDensityRenderer map = CIMDotDensityRenderer.FromJson(json);
		/// </code>
		/// </example>
		public new static CIMDotDensityRenderer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// The settings argument may be null and is passed through unchanged.
			return JsonUtils.FromJson<CIMDotDensityRenderer>(json, settings);
		}

		/// <summary>
		/// Serializes this object as a JSON string.
		/// </summary>
		/// <param name="settings">The settings to use when serializing.</param>
		/// <returns>A CIM JSON representation of the object.</returns>
		/// <example>
		/// This examples demonstrates how you might use this function to convert this object to JSON text.
		/// <code title="Example">
		/// string jsonText = CIMDotDensityRenderer.ToJson();
		/// </code>
		/// </example>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		/// <summary>
		/// Creates a deep copy of this object.
		/// </summary>
		/// <returns>A deep copy of this object.</returns>
		public new CIMDotDensityRenderer Clone()
		{
			// The copy comes from serializing and reading back, so only members handled by the
			// JSON methods are carried into the clone.
			return ProJsonUtils.Clone<CIMDotDensityRenderer>(this);
		}

		#endregion

		#region Binary Serialization

		/// <summary>
		/// Deserializes this object from a binary reader.
		/// </summary>
		/// <param name="reader"></param>
		/// <example>
		/// This example demonstrates how you might use this function to read this object from binary.
		/// <code title="Example">
		/// CIMDotDensityRenderer obj = new CIMDotDensityRenderer();
		/// obj.Deserialize(new BinaryReader(FileStream));
		/// </code>
		/// </example>
		internal override void Deserialize(BinaryReader reader)
		{
			// Call the base Deserialize first and then read in properties imposed by this child class. 
			base.Deserialize(reader);

			// Binary layout is positional with no field names, so reads must mirror Serialize
			// exactly. Exclusion fields come first, SampleSize sits after the custom patch, and
			// VisualVariables is read last. Moving, adding or removing any read shifts every later
			// value and corrupts the rest of the stream.
			this._exclusionClause = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			this._exclusionDescription = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			this._exclusionLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			this._exclusionSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			// The true argument is passed for every VariantBool read in this method, matching the
			// WriteVariantBool calls in Serialize.
			this._useExclusionSymbol = BinaryUtil.ReadVariantBool(reader, true);
			// The enum is stored as a 32-bit integer. Reordering or renumbering PatchShape members
			// changes what existing binary data maps to.
			this._exclusionSymbolPatch = (PatchShape)reader.ReadInt32();
			this._exclusionSymbolCustomPatch = BinaryUtil.ReadCIMObject(reader) as CIMLegendPatch;
			this._sampleSize = reader.ReadInt32();
			this._colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
			this._dotDensitySymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			this._dotSize = reader.ReadDouble();
			this._dotValue = reader.ReadDouble();
			this._excludeDotsFromMaskedArea = BinaryUtil.ReadVariantBool(reader, true);
			this._fieldNames = BinaryUtil.ReadStringArray(reader);
			this._fieldLabels = BinaryUtil.ReadStringArray(reader);
			this._maintainDensity = BinaryUtil.ReadVariantBool(reader, true);
			this._maskingLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			this._randomSeed = reader.ReadInt32();
			this._referenceScale = reader.ReadDouble();
			this._useMasking = BinaryUtil.ReadVariantBool(reader, true);
			// The array is filled through a ref argument, not assigned from a return value like
			// the other fields.
			BinaryUtil.ReadCIMObjectArray(ref this._valueExpressionInfos, reader);
			this._symbolLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			this._unitLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// VisualVariables is last in the binary form although it comes second in XML and JSON.
			// New fields must go after it in both methods so data already written still reads.
			BinaryUtil.ReadCIMObjectArray(ref this._visualVariables, reader);
		}

		/// <summary>
		/// Serializes this object to a binary writer.
		/// </summary>
		/// <param name="writer">The binary writer.</param>
		/// <param name="writeClsid">If set to <c>true</c> then include this objects CLSID in the binary. The default value is true. This value should only be set to false if this object is being serialized as an element of an array.</param>
		/// <example>
		/// This example demonstrates how you might use this function to convert this object to binary.
		/// <code title="Example">
		/// CIMDotDensityRenderer obj = new CIMDotDensityRenderer();
		/// obj.Serialize(new BinaryWriter(FileStream));
		/// </code>
		/// </example>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The CLSID is written only when the caller asks for it. Array elements are written
			// without it, so the reader of an array must already know the element type. The base
			// class is always called with false so the identifier appears once, ahead of all
			// fields.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// Now write our properties down the stream. First write the base class.
			base.Serialize(writer, false);

			// Write order must match the read order in Deserialize(BinaryReader) field for field.
			// SampleSize is written after the exclusion settings and VisualVariables last, unlike
			// the XML and JSON order. Keep the two methods in step when adding a property.
			BinaryUtil.WriteString(this._exclusionClause, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(this._exclusionDescription, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(this._exclusionLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(this._exclusionSymbol, writer);
			BinaryUtil.WriteVariantBool(this._useExclusionSymbol, writer);
			writer.Write(Convert.ToInt32(this._exclusionSymbolPatch));
			BinaryUtil.WriteCIMObject(this._exclusionSymbolCustomPatch, writer);
			writer.Write(this._sampleSize);
			BinaryUtil.WriteCIMObject(this._colorRamp, writer);
			BinaryUtil.WriteCIMObject(this._dotDensitySymbol, writer);
			writer.Write(this._dotSize);
			writer.Write(this._dotValue);
			BinaryUtil.WriteVariantBool(this._excludeDotsFromMaskedArea, writer);
			BinaryUtil.WriteSimpleArray(this._fieldNames, writer);
			BinaryUtil.WriteSimpleArray(this._fieldLabels, writer);
			BinaryUtil.WriteVariantBool(this._maintainDensity, writer);
			BinaryUtil.WriteString(this._maskingLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(this._randomSeed);
			writer.Write(this._referenceScale);
			BinaryUtil.WriteVariantBool(this._useMasking, writer);
			BinaryUtil.WriteCIMObjectArray(this._valueExpressionInfos, writer);
			BinaryUtil.WriteString(this._symbolLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(this._unitLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObjectArray(this._visualVariables, writer);
		}

		#endregion Binary Serialization

		#region Member Variables

		/// <summary>
		/// Reference-type members start as null, and the binary and JSON writers receive them as
		/// is. After deserialization they hold whatever the stream or JSON held.
		/// </summary>
		private CIMVisualVariable[] _visualVariables;
		private string _exclusionClause;
		private string _exclusionDescription;
		private string _exclusionLabel;
		private CIMSymbolReference _exclusionSymbol;
		private PatchShape _exclusionSymbolPatch;
		private CIMLegendPatch _exclusionSymbolCustomPatch;
		private CIMColorRamp _colorRamp;
		private CIMSymbolReference _dotDensitySymbol;
		/// <summary>
		/// These initializers must match the defaults given to AddValueProperty in Serialize, for
		/// the same reason as the three fields at the top of the class.
		/// </summary>
		private double _dotValue = 0.0;
		private bool _excludeDotsFromMaskedArea = false;
		private string[] _fieldNames;
		private string[] _fieldLabels;
		private bool _maintainDensity = false;
		private string _maskingLayer;
		private int _randomSeed = 0;
		private double _referenceScale = 0.0;
		private bool _useMasking = false;
		private CIMExpressionInfo[] _valueExpressionInfos;
		private string _symbolLabel;
		private string _unitLabel;

		#endregion

		#endregion
	}
}
