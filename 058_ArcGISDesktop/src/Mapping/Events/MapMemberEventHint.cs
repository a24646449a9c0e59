namespace ArcGIS.Desktop.Mapping.Events
{
	/// <summary>
	/// Specifies which property of a map member changed.
	/// </summary>
    public enum MapMemberEventHint
	{
		/// <summary>
		/// Any single property of the layer changed.
		/// </summary>
		Any = 0,
		/// <summary>
		/// Name property changed.
		/// </summary>
		Name = 3,

		/// <summary>
		/// A property of a connection to a layer or layers changed.
		/// </summary>
		ConnectionStatus = 6,

		/// <summary>
		/// IsExpanded or IsGroupExpanded changed.
		/// </summary>
		Expansion = 19,

		/// <summary>
		/// Visibility property changed.
		/// </summary>
		Visibility = 20,

		/// <summary>
		/// Transparency property changed.
		/// </summary>
		Transparency = 21,

		/// <summary>
		/// MinScale property changed.
		/// </summary>
		MinScale = 22,

		/// <summary>
		/// MaxScale property changed.
		/// </summary>
		MaxScale = 23,

		/// <summary>
		/// MinDistance property changed.
		/// </summary>
		MinDistance = 24,

		/// <summary>
		/// MaxDistance property changed.
		/// </summary>
		MaxDistance = 25,

		/// <summary>
		/// SavedMinScale property changed.
		/// </summary>
		SavedMinScale = 249,

		/// <summary>
		/// SavedMaxScale property changed.
		/// </summary>
		SavedMaxScale = 250,

		/// <summary>
		/// A reference to the layer or networked layers changed.
		/// </summary>
		SceneLayerType = 31,

		/// <summary>
		/// Url associated with the layer changed.
		/// </summary>
		URL = 32,

		/// <summary>
		/// Brightness associated with the layer changed.
		/// </summary>
		Brightness = 33,

		/// <summary>
		/// Contrast associated with the layer changed.
		/// </summary>
		Contrast = 34,

		/// <summary>
		/// DefinitionQuery associated with the layer changed.
		/// </summary>
		DefinitionQuery = 39,

		/// <summary>
		/// The display expression of the layer or table changed.
		/// </summary>
		DisplayExpressionPropertyChange = 259,

		/// <summary>
		/// Selectability associated with the layer changed.
		/// </summary>
		Selectability = 40,

		/// <summary>
		/// Editability associated with the layer changed.
		/// </summary>
		Editability = 41,

		/// <summary>
		/// ShowPopups associated with the layer changed.
		/// </summary>
		ShowPopups = 42,

		/// <summary>
		/// ShowLabels associated with the layer changed.
		/// </summary>
		LabelVisibility = 48,

		/// <summary>
		/// Snappability associated with the layer changed.
		/// </summary>
		Snappability = 49,

		/// <summary>
		/// Renderer associated with the layer changed.
		/// </summary>
		Renderer = 56,

		/// <summary>
		/// LabelClasses associated with the layer changed.
		/// </summary>
		LabelClasses = 57,

		/// <summary>
		/// Datasource associated with the layer changed.
		/// </summary>
		DataSource = 16,

		/// <summary>
		/// The data connection of the layer changed (the layer property DataConnection).
		/// </summary>
		Connection = 11,

		/// <summary>
		/// The service of the layer changed (the layer property ServiceType).
		/// </summary>
		Service = 77,

		/// <summary>
		/// Text for defining automatic one-to-many and many-to-many layer relationships.
		/// </summary>
		SelectRelatedData = 78,

		/// <summary>
		/// Extrusion of the layer changed.
		/// </summary>
		Extrusion = 127,

		/// <summary>
		/// The selected variable's name or range in the source map changed, or the layer has been moved to a different map
		/// that does not contain any variable with same name.
		/// </summary>
        VoxelSelectedVariable = 136,

		/// <summary>
		/// The Feature Reduction of a CIMBaseLayer can further simplify its displayed renderer.
		/// </summary>
		FeatureReduction = 122,

        /// <summary>
        /// Indicates if the layer's children are visible all of the time, only at the scales defined by the layer, or only at the scales defined by their individual scale
        /// ranges.
        /// </summary>
        SublayerVisibilityMode = 234,

		/// <summary>
		/// DisplayFilter associated with the layer changed.
		/// </summary>
		DisplayFilter = 254,

		/// <summary>
		/// The solver properties of a network analysis layer changed.
		/// </summary>
		SolverProperties = 255,

		/// <summary>The map member was added to or removed from its container.</summary>
		AddedOrRemoved = 256,

		/// <summary>A property that changes how the layer draws changed.</summary>
		RenderingPropertyChanged = 257,

		/// <summary>A map image layer was created.</summary>
		ImageLayerCreation = 258,

		/// <summary>The definition (CIM) of the map member changed.</summary>
		Definition = 260,

		/// <summary>The layouts part's names of Expansion and Definition (same values).</summary>
		Expanded = Expansion,
		CIM = Definition,

		/// <summary>The task assistant's names of Visibility, Selectability, Snappability, LabelVisibility and Editability (same values).</summary>
		IsVisible = Visibility,
		IsSelectable = Selectability,
		IsSnappable = Snappability,
		IsLabeled = LabelVisibility,
		IsEditable = Editability,

		/// <summary>The map member's data source broke or was repaired.</summary>
		Broken = 261,

		/// <summary>The layer was removed from the map's contents.</summary>
		RemovedFromTOC = 262,

		/// <summary>The standalone table was removed from the map's contents.</summary>
		TableRemoved = 263,

		/// <summary>The shape of the layer's surface or features changed (the profile pages redraw their locations).</summary>
		ShapeChanged = 264,

		/// <summary>The attributes (field values) of the map member's rows changed.</summary>
		AttributesChanged = 265,

		/// <summary>A property of the map member changed (the link chart labeling controls re-read theirs).</summary>
		PropertyChanged = 266,

		/// <summary>The map member has finished its pending changes and is idle.</summary>
		Idle = 267,

		/// <summary>The map member was selected in the contents (appended: no file publishes it yet).</summary>
		Selected = 268,

		/// <summary>The layer's definition changed (appended: no file publishes it yet).</summary>
		LayerDefinition = 269,

		/// <summary>Whether the layer supports transparency changed (appended: no file publishes it yet).</summary>
		IsLayerTransparencySupportedChanged = 270,

		/// <summary>The space time cube's name for RenderingPropertyChanged (same value).</summary>
		AppearanceUpdated = RenderingPropertyChanged,

		/// <summary>The member's unsaved edits are discarded (the workflow client's hint to the map).</summary>
		DiscardEdits = 271,
		/// <summary>The member's data implementation changed (the territory list rebuilds its table).</summary>
		DataImplemenationChange = 440,
		/// <summary>A data source was added to the member.</summary>
		DataSourceAdded = 441,
		/// <summary>The member's data source definition changed.</summary>
		DataSourceDefinition = 442,
		/// <summary>The member's filter changed.</summary>
		FilterChanged = 443,
		/// <summary>The layer's properties were changed from outside the control that shows them (the LAS elevation filter reloads on it).</summary>
		LayerPropertiesAlteredExternally = 460,
		/// <summary>The theme of the member changed (the timelines drop the cached stops of its swimlanes).</summary>
		Theme = 520,
		/// <summary>The member's time definition changed (the timelines drop the cached stops of its swimlanes).</summary>
		TimeDefinition = 521,
		/// <summary>The member's data connection was set again (its layer reads its schema anew).</summary>
		DataConnection = 1400,
		/// <summary>The properties of the member's connection changed (the link chart's community pane reruns on it). No file numbers it.</summary>
		UpdateConnectionProperties = 2207,
		/// <summary>The feature layer's display cache changed. No file numbers it.</summary>
		FeatureDisplayCache = 3340,
		/// <summary>The member's selection changed. No file numbers it.</summary>
		Selection = 3341,
		/// <summary>The member's attribute (field) settings changed. No file numbers it.</summary>
		Attributes = 3342,
	}
}
