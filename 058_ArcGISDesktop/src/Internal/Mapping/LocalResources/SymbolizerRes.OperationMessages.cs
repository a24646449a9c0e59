/*
 * Provides read-only string properties for the symbolizer's localized texts. Each one passes a
 * fixed key to GetResourceString and returns whatever that call yields, unchanged. This part of
 * the partial class adds only properties: it declares no fields, caches nothing and keeps no state
 * between reads. Every getter is expression-bodied, so the lookup runs again on each access, and
 * two reads of one property make two separate calls. No call order is needed. Any property can be
 * read at any time, on its own, with no setup through the others.
 */
namespace ArcGIS.Desktop.Internal.Mapping.LocalResources
{
	/// <summary>
	/// A strongly typed resource class, for looking up localized strings, etc.
	/// </summary>
	internal partial class SymbolizerRes
	{
		/// <summary>
		/// Each key literal here is spelled exactly like the property that passes it; for example,
		/// ClassBreaksCreatedOperationMessage passes "ClassBreaksCreatedOperationMessage". The
		/// literal, not the property name, decides which entry is read. Renaming a property leaves
		/// its key untouched. Editing a literal changes the text returned even though the property
		/// keeps its name. A mismatch between the two compiles without complaint and shows up only
		/// when the string is read.
		/// </summary>
		public static string ClassBreaksCreatedOperationMessage => GetResourceString("ClassBreaksCreatedOperationMessage");

		/// <summary>
		/// The getters take no arguments and return the stored text as is. Whatever a caller needs
		/// to insert or combine into the message has to be done after the read. Nothing in this
		/// class substitutes values.
		/// </summary>
		public static string ClassBreaksDefinedIntervalOperationMessage => GetResourceString("ClassBreaksDefinedIntervalOperationMessage");

		/// <summary>
		/// These members are static and public, but they sit inside an internal class. They are
		/// therefore reachable only from code that can see that class, and no instance is ever
		/// needed to read them.
		/// </summary>
		public static string ClassBreaksFieldOperationMessage => GetResourceString("ClassBreaksFieldOperationMessage");

		public static string ClassBreaksGroupOperationMessage => GetResourceString("ClassBreaksGroupOperationMessage");

		public static string ClassBreaksHistogramOperationMessage => GetResourceString("ClassBreaksHistogramOperationMessage");

		public static string ClassBreaksInsertOperationMessage => GetResourceString("ClassBreaksInsertOperationMessage");

		public static string ClassBreaksNormFieldOperationMessage => GetResourceString("ClassBreaksNormFieldOperationMessage");

		public static string ClassBreaksOutOfRangeOperationMessage => GetResourceString("ClassBreaksOutOfRangeOperationMessage");

		public static string ClassBreaksRemovedOperationMessage => GetResourceString("ClassBreaksRemovedOperationMessage");

		public static string ClassBreaksScaleRangeOperationMessage => GetResourceString("ClassBreaksScaleRangeOperationMessage");

		public static string ClassBreaksShowExcludedOperationMessage => GetResourceString("ClassBreaksShowExcludedOperationMessage");

		public static string ClassBreaksSymbolOperationMessage => GetResourceString("ClassBreaksSymbolOperationMessage");

		public static string ClassBreaksUpperBoundOperationMessage => GetResourceString("ClassBreaksUpperBoundOperationMessage");

		public static string ClassBreaksValueReversedOperationMessage => GetResourceString("ClassBreaksValueReversedOperationMessage");

		/// <summary>
		/// The prefix changes here from ClassBreaks to the singular ClassBreak, in the property
		/// name and in the key alike. These two therefore name different entries from the
		/// sixteen-member ClassBreaks run above them. A search for the plural prefix skips them.
		/// </summary>
		public static string ClassBreakSymbolColorOperationMessage => GetResourceString("ClassBreakSymbolColorOperationMessage");

		public static string ClassBreakSymbolOrderOperationMessage => GetResourceString("ClassBreakSymbolOrderOperationMessage");

		/// <summary>
		/// The position of a member in this list has no effect on what it returns, because each
		/// getter stands alone. A new entry can go anywhere in the class body without changing any
		/// other result.
		/// </summary>
		public static string SingleSymbolCreatedOperationMessage => GetResourceString("SingleSymbolCreatedOperationMessage");

		public static string SingleSymbolUpdatedOperationMessage => GetResourceString("SingleSymbolUpdatedOperationMessage");

		public static string AdvancedDataExclusionOperationMessage => GetResourceString("AdvancedDataExclusionOperationMessage");

		/// <summary>
		/// The name and the key both read Dicionary, unlike the Dictionary spelling of the members
		/// that follow. The key is passed exactly as written. Changing the literal alone reads a
		/// different entry, and changing only the name breaks every caller that refers to this
		/// property.
		/// </summary>
		public static string DicionaryCreatedOperationMessage => GetResourceString("DicionaryCreatedOperationMessage");

		public static string DictionaryFieldsOperationMessage => GetResourceString("DictionaryFieldsOperationMessage");

		public static string DictionaryFieldsRestoredOperationMessage => GetResourceString("DictionaryFieldsRestoredOperationMessage");

		public static string DictionaryNameOperationMessage => GetResourceString("DictionaryNameOperationMessage");

		public static string DictionaryPropertyOperationMessage => GetResourceString("DictionaryPropertyOperationMessage");

		/// <summary>
		/// Nineteen members with the DotDensity prefix run from here through
		/// DotDensityUnitOperationMessage. None of them takes a parameter, so no renderer or layer
		/// state can influence which text comes back.
		/// </summary>
		public static string DotDensityBackgroundSymbolOperationMessage => GetResourceString("DotDensityBackgroundSymbolOperationMessage");

		public static string DotDensityCreatedOperationMessage => GetResourceString("DotDensityCreatedOperationMessage");

		public static string DotDensityDotSizeOperationMessage => GetResourceString("DotDensityDotSizeOperationMessage");

		public static string DotDensityDotValueOperationMessage => GetResourceString("DotDensityDotValueOperationMessage");

		public static string DotDensityFieldAddedOperationMessage => GetResourceString("DotDensityFieldAddedOperationMessage");

		public static string DotDensityFieldDeletedOperationMessage => GetResourceString("DotDensityFieldDeletedOperationMessage");

		public static string DotDensityFieldLabelOperationMessage => GetResourceString("DotDensityFieldLabelOperationMessage");

		public static string DotDensityFieldOrderOperationMessage => GetResourceString("DotDensityFieldOrderOperationMessage");

		public static string DotDensityFieldOrderUpdatedOperationMessage => GetResourceString("DotDensityFieldOrderUpdatedOperationMessage");

		public static string DotDensityFieldUpdatedOperationMessage => GetResourceString("DotDensityFieldUpdatedOperationMessage");

		public static string DotDensityMaskingPropsOperationMessage => GetResourceString("DotDensityMaskingPropsOperationMessage");

		public static string DotDensityRandomSeedOperationMessage => GetResourceString("DotDensityRandomSeedOperationMessage");

		public static string DotDensitySampleSizeOperationMessage => GetResourceString("DotDensitySampleSizeOperationMessage");

		public static string DotDensityShowExcludedOperationMessage => GetResourceString("DotDensityShowExcludedOperationMessage");

		public static string DotDensitySymbolColorOperationMessage => GetResourceString("DotDensitySymbolColorOperationMessage");

		public static string DotDensitySymbolLabelOperationMessage => GetResourceString("DotDensitySymbolLabelOperationMessage");

		public static string DotDensitySymbolOperationMessage => GetResourceString("DotDensitySymbolOperationMessage");

		public static string DotDensitySymbolOrderOperationMessage => GetResourceString("DotDensitySymbolOrderOperationMessage");

		public static string DotDensityUnitOperationMessage => GetResourceString("DotDensityUnitOperationMessage");

		/// <summary>
		/// The six members from here through HeatMapWeightFieldOperationMessage spell HeatMap with
		/// a capital M. The later Heatmap members use a lower-case m, and each key literal keeps
		/// its own casing. When editing one, copy it character for character instead of bringing
		/// the casing into line.
		/// </summary>
		public static string HeatMapColorSchemeOperationMessage => GetResourceString("HeatMapColorSchemeOperationMessage");

		public static string HeatMapCreatedOperationMessage => GetResourceString("HeatMapCreatedOperationMessage");

		public static string HeatMapRadiusOperationMessage => GetResourceString("HeatMapRadiusOperationMessage");

		public static string HeatMapReferenceScaleOperationMessage => GetResourceString("HeatMapReferenceScaleOperationMessage");

		public static string HeatMapRendererQualityOperationMessage => GetResourceString("HeatMapRendererQualityOperationMessage");

		public static string HeatMapWeightFieldOperationMessage => GetResourceString("HeatMapWeightFieldOperationMessage");

		/// <summary>
		/// Twenty-three members with the Prop prefix run through PropUseFlanneryOperationMessage.
		/// The prefix is only part of the key text: nothing here groups, lists or enumerates these
		/// members, so a caller has to name each property directly.
		/// </summary>
		public static string PropBackgroundColorOperationMessage => GetResourceString("PropBackgroundColorOperationMessage");

		public static string PropClassificationFieldOperationMessage => GetResourceString("PropClassificationFieldOperationMessage");

		public static string PropCreatedOperationMessage => GetResourceString("PropCreatedOperationMessage");

		public static string PropDataRepTypeOperationMessage => GetResourceString("PropDataRepTypeOperationMessage");

		public static string PropDefaultSymbolOperationMessage => GetResourceString("PropDefaultSymbolOperationMessage");

		public static string PropFillColorOperationMessage => GetResourceString("PropFillColorOperationMessage");

		public static string PropHistogramOperationMessage => GetResourceString("PropHistogramOperationMessage");

		public static string PropLegendSizeOperationMessage => GetResourceString("PropLegendSizeOperationMessage");

		/// <summary>
		/// PropMapSROperationMessage is used exactly as named. Its key literal repeats the property
		/// name in full, like every other member in this part.
		/// </summary>
		public static string PropMapSROperationMessage => GetResourceString("PropMapSROperationMessage");

		public static string PropMaxDataValueOperationMessage => GetResourceString("PropMaxDataValueOperationMessage");

		public static string PropMaxSymbolSizeOperationMessage => GetResourceString("PropMaxSymbolSizeOperationMessage");

		public static string PropMinDataValueOperationMessage => GetResourceString("PropMinDataValueOperationMessage");

		public static string PropMinSymbolSizeOperationMessage => GetResourceString("PropMinSymbolSizeOperationMessage");

		public static string PropNormFieldOperationMessage => GetResourceString("PropNormFieldOperationMessage");

		public static string PropNormMethodOperationMessage => GetResourceString("PropNormMethodOperationMessage");

		public static string PropNumberFormatOperationMessage => GetResourceString("PropNumberFormatOperationMessage");

		public static string PropSampleSizeOperationMessage => GetResourceString("PropSampleSizeOperationMessage");

		public static string PropShowExcludedOperationMessage => GetResourceString("PropShowExcludedOperationMessage");

		public static string PropShowNullValuesOperationMessage => GetResourceString("PropShowNullValuesOperationMessage");

		public static string PropSymbolFormOperationMessage => GetResourceString("PropSymbolFormOperationMessage");

		public static string PropSymbolsOperationMessage => GetResourceString("PropSymbolsOperationMessage");

		public static string PropUnitOperationMessage => GetResourceString("PropUnitOperationMessage");

		public static string PropUseFlanneryOperationMessage => GetResourceString("PropUseFlanneryOperationMessage");

		/// <summary>
		/// The two Reps members follow the same form as the rest. A read of either simply forwards
		/// its own name and returns the looked-up text, with no conversion or formatting applied
		/// here.
		/// </summary>
		public static string RepsConvertedOperationMessage => GetResourceString("RepsConvertedOperationMessage");

		public static string RepsCreatedOperationMessage => GetResourceString("RepsCreatedOperationMessage");

		public static string VarySymbologyByAttrOperationMessage => GetResourceString("VarySymbologyByAttrOperationMessage");

		/// <summary>
		/// Ten Unclassed members run through UnclassedSymbolsOperationMessage. Three more with that
		/// prefix appear further down: UnclassedMinMaxValueOperationMessage,
		/// UnclassedNormalizationUpdatedMessage and UnclassedStdDevUpdatedMessage. This run is
		/// therefore not the full set for the prefix, and the last two of those end in
		/// UpdatedMessage rather than OperationMessage.
		/// </summary>
		public static string UnclassedColorSchemeOperationMessage => GetResourceString("UnclassedColorSchemeOperationMessage");

		public static string UnclassedCreatedOperationMessage => GetResourceString("UnclassedCreatedOperationMessage");

		public static string UnclassedFieldOperationMessage => GetResourceString("UnclassedFieldOperationMessage");

		public static string UnclassedHistogramOperationMessage => GetResourceString("UnclassedHistogramOperationMessage");

		public static string UnclassedMaxValueOperationMessage => GetResourceString("UnclassedMaxValueOperationMessage");

		public static string UnclassedMinValueOperationMessage => GetResourceString("UnclassedMinValueOperationMessage");

		public static string UnclassedNumberFormatOperationMessage => GetResourceString("UnclassedNumberFormatOperationMessage");

		public static string UnclassedOutOfRangeOperationMessage => GetResourceString("UnclassedOutOfRangeOperationMessage");

		public static string UnclassedSampleSizeOperationMessage => GetResourceString("UnclassedSampleSizeOperationMessage");

		public static string UnclassedSymbolsOperationMessage => GetResourceString("UnclassedSymbolsOperationMessage");

		/// <summary>
		/// Eighteen members with the UV prefix run through UVUseDefaultOperationMessage. UV is kept
		/// as it stands in both the names and the keys.
		/// </summary>
		public static string UVAddAllOperationMessage => GetResourceString("UVAddAllOperationMessage");

		public static string UVAddValuesOperationMessage => GetResourceString("UVAddValuesOperationMessage");

		public static string UVCreatedOperationMessage => GetResourceString("UVCreatedOperationMessage");

		public static string UVGroupedOperationMessage => GetResourceString("UVGroupedOperationMessage");

		public static string UVGroupRemovedOperationMessage => GetResourceString("UVGroupRemovedOperationMessage");

		public static string UVMovedOperationMessage => GetResourceString("UVMovedOperationMessage");

		public static string UVMoveExistingGroupOperationMessage => GetResourceString("UVMoveExistingGroupOperationMessage");

		public static string UVMoveNewGroupOperationMessage => GetResourceString("UVMoveNewGroupOperationMessage");

		public static string UVRemovedOperationMessage => GetResourceString("UVRemovedOperationMessage");

		public static string UVScaleRangeOperationMessage => GetResourceString("UVScaleRangeOperationMessage");

		public static string UVSortCountOperationMessage => GetResourceString("UVSortCountOperationMessage");

		public static string UVSortLabelOperationMessage => GetResourceString("UVSortLabelOperationMessage");

		public static string UVSortValuesOperationMessage => GetResourceString("UVSortValuesOperationMessage");

		public static string UVSymbolColorOperationMessage => GetResourceString("UVSymbolColorOperationMessage");

		public static string UVSymbolOrderOperationMessage => GetResourceString("UVSymbolOrderOperationMessage");

		public static string UVSymbolsUpdatedOperationMessage => GetResourceString("UVSymbolsUpdatedOperationMessage");

		public static string UVUnGroupOperationMessage => GetResourceString("UVUnGroupOperationMessage");

		public static string UVUseDefaultOperationMessage => GetResourceString("UVUseDefaultOperationMessage");

		/// <summary>
		/// The OperationMessage ending stops being the rule from here on. CurrentObservations,
		/// PreviousObservations and many of the members below have no common suffix, yet each still
		/// forwards its own name as the key.
		/// </summary>
		public static string CurrentObservations => GetResourceString("CurrentObservations");

		public static string PreviousObservations => GetResourceString("PreviousObservations");

		/// <summary>
		/// These three use the lower-case Heatmap spelling. Although they come after plain labels,
		/// they still end in OperationMessage, which shows that the listing order does not sort
		/// entries by kind.
		/// </summary>
		public static string HeatmapPixelIntensityOperationMessage => GetResourceString("HeatmapPixelIntensityOperationMessage");

		public static string HeatmapRendererModeChangedOperationMessage => GetResourceString("HeatmapRendererModeChangedOperationMessage");

		public static string HeatmapColorStopsChangedOperationMessage => GetResourceString("HeatmapColorStopsChangedOperationMessage");

		public static string DensityMethod => GetResourceString("DensityMethod");

		public static string AutoAdjustHeatmapDensity => GetResourceString("AutoAdjustHeatmapDensity");

		public static string RegenerateMaxDensityToolTip => GetResourceString("RegenerateMaxDensityToolTip");

		public static string RegenerateMaxDensityToolTipTitle => GetResourceString("RegenerateMaxDensityToolTipTitle");

		public static string MaxDensityLabelToolTip => GetResourceString("MaxDensityLabelToolTip");

		public static string AutoGenerateMaxDensityHelpString => GetResourceString("AutoGenerateMaxDensityHelpString");

		/// <summary>
		/// The prefix here is UniqueValue written out in full, not UV. The key texts differ, so
		/// these four members and the UV run above read separate entries.
		/// </summary>
		public static string UniqueValueProgressorCancelled => GetResourceString("UniqueValueProgressorCancelled");

		public static string UniqueValueProgressorProcessRows => GetResourceString("UniqueValueProgressorProcessRows");

		public static string UniqueValueProgressorQueryDatabase => GetResourceString("UniqueValueProgressorQueryDatabase");

		public static string UniqueValueProgressorStatus => GetResourceString("UniqueValueProgressorStatus");

		public static string UnlistedUniqueValueHeading => GetResourceString("UnlistedUniqueValueHeading");

		public static string RegenerateClassOperationMessage => GetResourceString("RegenerateClassOperationMessage");

		/// <summary>
		/// ApplyToFill, ApplyToFillOutline and ApplyToOutline are three distinct literals. Each
		/// property passes only its own exact key, so they do not share text unless the entries
		/// behind them do.
		/// </summary>
		public static string ApplyToFill => GetResourceString("ApplyToFill");

		public static string ApplyToFillOutline => GetResourceString("ApplyToFillOutline");

		public static string ApplyToOutline => GetResourceString("ApplyToOutline");

		public static string RegenerateValues => GetResourceString("RegenerateValues");

		public static string UnclassedMinMaxValueOperationMessage => GetResourceString("UnclassedMinMaxValueOperationMessage");

		/// <summary>
		/// ClassBreaksExpression, DotDensityExpression and UniqueValueExpression, further down, are
		/// separate members with separate keys. Their shared Expression ending carries no meaning
		/// in this code.
		/// </summary>
		public static string ClassBreaksExpression => GetResourceString("ClassBreaksExpression");

		public static string ColorSchemeOptions => GetResourceString("ColorSchemeOptions");

		public static string ColorSchemePicker => GetResourceString("ColorSchemePicker");

		public static string DotDensityExpression => GetResourceString("DotDensityExpression");

		public static string FormatBackgroundSymbol => GetResourceString("FormatBackgroundSymbol");

		public static string FormatExclusionSymbol => GetResourceString("FormatExclusionSymbol");

		public static string FormatNullSymbol => GetResourceString("FormatNullSymbol");

		public static string FormatSingleSymbol => GetResourceString("FormatSingleSymbol");

		public static string FormatTemplateSymbol => GetResourceString("FormatTemplateSymbol");

		/// <summary>
		/// GridSplitter and GridSplitterHelpText are two independent lookups. Reading one never
		/// causes the other to be read.
		/// </summary>
		public static string GridSplitter => GetResourceString("GridSplitter");

		public static string GridSplitterHelpText => GetResourceString("GridSplitterHelpText");

		public static string MaxSymSize => GetResourceString("MaxSymSize");

		public static string MinSymSize => GetResourceString("MinSymSize");

		public static string ReturnPreviousSymbology => GetResourceString("ReturnPreviousSymbology");

		public static string ReturnToPrimarySymbology => GetResourceString("ReturnToPrimarySymbology");

		/// <summary>
		/// Eleven members with the Selected prefix run through SelectedUVField. As with the others,
		/// each returns only its stored text and receives no current selection from the caller.
		/// </summary>
		public static string SelectedClassificationField => GetResourceString("SelectedClassificationField");

		public static string SelectedClassificationMethod => GetResourceString("SelectedClassificationMethod");

		public static string SelectedColor => GetResourceString("SelectedColor");

		public static string SelectedDefinedInterval => GetResourceString("SelectedDefinedInterval");

		public static string SelectedField => GetResourceString("SelectedField");

		public static string SelectedNoOfBreaks => GetResourceString("SelectedNoOfBreaks");

		public static string SelectedNormalizationField => GetResourceString("SelectedNormalizationField");

		public static string SelectedNumberFormat => GetResourceString("SelectedNumberFormat");

		public static string SelectedPrimarySymbology => GetResourceString("SelectedPrimarySymbology");

		public static string SelectedStdDev => GetResourceString("SelectedStdDev");

		public static string SelectedUVField => GetResourceString("SelectedUVField");

		/// <summary>
		/// SldMode is used as it stands, with its key matching the name exactly.
		/// </summary>
		public static string SldMode => GetResourceString("SldMode");

		public static string SymbolGalleryOptions => GetResourceString("SymbolGalleryOptions");

		public static string SymbologyOptions => GetResourceString("SymbologyOptions");

		public static string SymbolOptions => GetResourceString("SymbolOptions");

		public static string UniqueValueExpression => GetResourceString("UniqueValueExpression");

		public static string VarySymbologyByColor => GetResourceString("VarySymbologyByColor");

		public static string VarySymbologyBySize => GetResourceString("VarySymbologyBySize");

		public static string VarySymbologyRotation => GetResourceString("VarySymbologyRotation");

		public static string VarySymbologyTransparency => GetResourceString("VarySymbologyTransparency");

		/// <summary>
		/// The three Row members, ClassBreaksRow, DotDensityRow and UniqueValueRow, each forward a
		/// distinct key. No shared row text is built here.
		/// </summary>
		public static string ClassBreaksRow => GetResourceString("ClassBreaksRow");

		public static string DotDensityRow => GetResourceString("DotDensityRow");

		public static string UniqueValueRow => GetResourceString("UniqueValueRow");

		public static string FormatDotDensitySymbol => GetResourceString("FormatDotDensitySymbol");

		public static string FormatClassBreakSymbol => GetResourceString("FormatClassBreakSymbol");

		public static string FormatUniqueValueSymbol => GetResourceString("FormatUniqueValueSymbol");

		public static string FormatUVDefaultSymbol => GetResourceString("FormatUVDefaultSymbol");

		public static string RefreshValues => GetResourceString("RefreshValues");

		public static string RegenerateAllSymbols => GetResourceString("RegenerateAllSymbols");

		/// <summary>
		/// The density entries come in pairs, such as ConstantDensity with ConstantDensityToolTip
		/// and DynamicDensity with DynamicDensityToolTip. Each half of a pair is looked up
		/// separately, so updating one key does not affect its partner.
		/// </summary>
		public static string ConstantDensity => GetResourceString("ConstantDensity");

		public static string ConstantDensityToolTip => GetResourceString("ConstantDensityToolTip");

		public static string DynamicDensity => GetResourceString("DynamicDensity");

		public static string DynamicDensityToolTip => GetResourceString("DynamicDensityToolTip");

		public static string Bins => GetResourceString("Bins");

		public static string FeaturesTab => GetResourceString("FeaturesTab");

		public static string RegenerateMaxDensityDisabledToolTip => GetResourceString("RegenerateMaxDensityDisabledToolTip");

		/// <summary>
		/// SymbolPatchShapeOperationMessage and UpdateLegendPatch sit next to each other but are
		/// unrelated lookups. Their order in the file is arbitrary.
		/// </summary>
		public static string SymbolPatchShapeOperationMessage => GetResourceString("SymbolPatchShapeOperationMessage");

		public static string UpdateLegendPatch => GetResourceString("UpdateLegendPatch");

		/// <summary>
		/// The five track members from TrackLines through TrackLinesToolTip, plus
		/// ShowTrackLinesOperationMessage below them, each pass their own name. TrackLines and
		/// ShowTrackLines are distinct keys even though one name contains the other.
		/// </summary>
		public static string TrackLines => GetResourceString("TrackLines");

		public static string Tracks => GetResourceString("Tracks");

		public static string PreviousPerTrack => GetResourceString("PreviousPerTrack");

		public static string ShowTrackLines => GetResourceString("ShowTrackLines");

		public static string TrackLinesToolTip => GetResourceString("TrackLinesToolTip");

		public static string ShowTrackLinesOperationMessage => GetResourceString("ShowTrackLinesOperationMessage");

		public static string Average => GetResourceString("Average");

		/// <summary>
		/// BinningResultFieldAliasFormat and BinningResultFieldNameFormat return the format text
		/// itself. Because the getters accept no values, filling in any placeholders is up to the
		/// caller. Whether the text has placeholders at all depends on the stored entry, not on
		/// this code.
		/// </summary>
		public static string BinningResultFieldAliasFormat => GetResourceString("BinningResultFieldAliasFormat");

		public static string BinningResultFieldNameFormat => GetResourceString("BinningResultFieldNameFormat");

		public static string Variance => GetResourceString("Variance");

		/// <summary>
		/// SymbolizerIntervalTwo keeps its spelled-out number in both the name and the key, so the
		/// literal must match that spelling.
		/// </summary>
		public static string SymbolizerIntervalTwo => GetResourceString("SymbolizerIntervalTwo");

		public static string UnclassedNormalizationUpdatedMessage => GetResourceString("UnclassedNormalizationUpdatedMessage");

		public static string UnclassedStdDevUpdatedMessage => GetResourceString("UnclassedStdDevUpdatedMessage");

		public static string RefreshValuesUsingRanges => GetResourceString("RefreshValuesUsingRanges");

		/// <summary>
		/// SetStdDevMessage has neither the Unclassed prefix nor the OperationMessage ending. It is
		/// reached only through this exact key.
		/// </summary>
		public static string SetStdDevMessage => GetResourceString("SetStdDevMessage");

		/// <summary>
		/// SummaryField and SummaryFieldBinningToolTip are separate entries. The longer name is not
		/// built from the shorter one.
		/// </summary>
		public static string SummaryField => GetResourceString("SummaryField");

		public static string SummaryFieldBinningToolTip => GetResourceString("SummaryFieldBinningToolTip");

		/// <summary>
		/// Seven DisplayFilter members end the class. DisplayFilterDeleted and
		/// DisplayFilterDeletedSingular are separate keys, so choosing between them by count is
		/// left to the caller.
		/// </summary>
		public static string DisplayFilterAdded => GetResourceString("DisplayFilterAdded");

		public static string DisplayFilterDeleteAll => GetResourceString("DisplayFilterDeleteAll");

		public static string DisplayFilterDeleted => GetResourceString("DisplayFilterDeleted");

		public static string DisplayFilterDeletedSingular => GetResourceString("DisplayFilterDeletedSingular");

		/// <summary>
		/// DisplayFilterDescriptionFormatter, like the binning formats, is returned as plain text.
		/// This property composes no description, and any insertion of values happens after the
		/// read.
		/// </summary>
		public static string DisplayFilterDescriptionFormatter => GetResourceString("DisplayFilterDescriptionFormatter");

		public static string DisplayFilterDisabled => GetResourceString("DisplayFilterDisabled");

		/// <summary>
		/// Any exception raised by GetResourceString passes straight out of the property getter to
		/// the code reading it, since none of these members catches anything. A new member should
		/// keep the same form: a get-only static property whose body passes its own name as a
		/// string literal.
		/// </summary>
		public static string DisplayFilterEnabled => GetResourceString("DisplayFilterEnabled");
	}
}
