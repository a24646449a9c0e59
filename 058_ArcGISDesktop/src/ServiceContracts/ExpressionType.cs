namespace ServiceContracts
{
	/// <summary>
	/// Defines a list of ExpressionType associated with an expression.
	/// </summary>
	public enum ExpressionType
	{
		/// <summary>
		/// When used in FieldInfo Class specifies that an expression is used for alias property.
		/// </summary>
		Alias = 0,

		/// <summary>
		/// When used in ILayerDefinition Class specifies that an expresion is used for labeling properties.
		/// </summary>
		Labeling,

		/// <summary>
		/// When used in CalculateFieldParameters Class specifies that an Arcade expression is used.
		/// </summary>
		CalcField,

		/// <summary>
		/// When used in CIMVisualVariable Class specifies that an expresion is used for Visual Variable
		/// </summary>
		VisualVariable,

		/// <summary>
		/// Used for displaying attributes of a feature in a popup.
		/// </summary>
		Popup,

		/// <summary>
		/// Used for calculating the value of an output field from input fields.
		/// </summary>
		FieldMapping,
		/// <summary>
		/// Used for calculating attribute values when features are created or updated.
		/// </summary>
		AttributeRule,

		/// <summary>
		/// When used in Report Class specifies that an expression is used for Layout.
		/// </summary>
		Layout,

		/// <summary>
		/// The Arcade expression is used in the workflow optimization portion
		/// of task designer.
		/// </summary>
		Tasks,

		/// <summary>
		/// The Arcade expression is used in GeoAnalytics.
		/// </summary>
		GeoAnalytics,

		/// <summary>
		/// The Arcade expression is used in ModelBuilder.
		/// </summary>
		ModelBuilder,

		/// <summary>
		/// The Arcade expression is used in Charts.
		/// </summary>
		Charts,

		/// <summary>
		/// The Arcade expression is used in any Popup element that requires a x and y parameter. This includes RelationshipElement, FieldElement, and CodedValuelement.
		/// </summary>
		PopupElement,

		/// <summary>
		/// Used for voxel layer's popup display, in which the variate has value objects.
		/// </summary>
		VoxelPopup,

		/// <summary>
		/// Used for defining popup element that requires a x and y parameter in voxel layer's popup display.
		/// </summary>
		VoxelPopupElement,

		/// <summary>
		/// The Arcade expression is used for measure visualization.
		/// </summary>
		MeasureVisualization,

		/// <summary>
		/// The chart pages' expressions: a scatter plot's category and axes, a scatter plot's
		/// size by area or length, a feature layer's feature reduction selection.
		/// </summary>
		ScatterCategory,
		GeometryAreaAndLength,
		FeatureLayer_FeatureReduction_Selection,

		/// <summary>The calculate field tools' names of the kinds above (same values).</summary>
		TEXT_EXPRESSION = CalcField,
		ATTRIBUTE_RULE_EXPRESSION = AttributeRule,
		GEOANALYTICS_RULE_EXPRESSION = GeoAnalytics,
		MODELBUILDER = ModelBuilder,
		/// <summary>The report's expressions (the Layout kind, which the comment above gives to the Report class).</summary>
		Report = Layout
		, Label = Labeling
		, LabelExpression = Labeling
		/// <summary>The layout side's kinds of another version (numbers no file gives): a report text element's and a
		/// dynamic text's expression, an Arcade table text, a grid label source's expression, a dynamic picture's
		/// extension script, a report template's element relationship.</summary>
		, Text = 100
		, Arcade = 101
		, Expression = 102
		, ExtensionScript = 103
		, ReportTemplateElementRelationship = 104
		/// <summary>The knowledge graph type lookup's expressions, built on the fields of a data connection (no file numbers it).</summary>
		, Annotation = 2209
		/// <summary>The statistical data collection's script of a calculated variable, a plain expression of its variables (no file numbers it).</summary>
		, Standard = 2940
		/// <summary>A knowledge graph type's display expression, written in the basic expression builder (no file numbers it).</summary>
		, Basic = 4202
	}
}
