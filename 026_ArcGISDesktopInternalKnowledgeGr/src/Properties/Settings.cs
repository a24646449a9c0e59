using System.Collections.Specialized;
using System.Configuration;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Properties
{
  /// <summary>
  /// The knowledge graph's user settings (the user's settings file of the application): the
  /// back stage options and the splitter positions of the panes. Where no file gives a first value,
  /// the lists start empty, the splitters in the middle and the two limits at a thousand items.
  /// </summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    /// <summary>The file extensions whose text is extracted (or, as an exclude list, is not).</summary>
    [UserScopedSetting]
    public StringCollection BackStageOptionsExtractTextFilesList
    {
      get => (StringCollection)this[nameof(BackStageOptionsExtractTextFilesList)] ?? new StringCollection();
      set => this[nameof(BackStageOptionsExtractTextFilesList)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool BackStageOptionsIsExtractTextExcludeList
    {
      get => (bool)this[nameof(BackStageOptionsIsExtractTextExcludeList)];
      set => this[nameof(BackStageOptionsIsExtractTextExcludeList)] = value;
    }

    /// <summary>The file extensions that are previewed (or, as an exclude list, are not).</summary>
    [UserScopedSetting]
    public StringCollection BackStageOptionsPreviewFilesList
    {
      get => (StringCollection)this[nameof(BackStageOptionsPreviewFilesList)] ?? new StringCollection();
      set => this[nameof(BackStageOptionsPreviewFilesList)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool BackStageOptionsIsPreviewExcludeList
    {
      get => (bool)this[nameof(BackStageOptionsIsPreviewExcludeList)];
      set => this[nameof(BackStageOptionsIsPreviewExcludeList)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool BackStageOptionsIsSortPersistedInInvestigationView
    {
      get => (bool)this[nameof(BackStageOptionsIsSortPersistedInInvestigationView)];
      set => this[nameof(BackStageOptionsIsSortPersistedInInvestigationView)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("1000")]
    public double BackStageOptionsAggregationLimit
    {
      get => (double)this[nameof(BackStageOptionsAggregationLimit)];
      set => this[nameof(BackStageOptionsAggregationLimit)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("1000")]
    public double BackStageOptionsMultiSelectionLimit
    {
      get => (double)this[nameof(BackStageOptionsMultiSelectionLimit)];
      set => this[nameof(BackStageOptionsMultiSelectionLimit)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool ProvenanceSplitter_Horizontal
    {
      get => (bool)this[nameof(ProvenanceSplitter_Horizontal)];
      set => this[nameof(ProvenanceSplitter_Horizontal)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0.5")]
    public double ProvenanceSplitter_Percentage
    {
      get => (double)this[nameof(ProvenanceSplitter_Percentage)];
      set => this[nameof(ProvenanceSplitter_Percentage)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool SAFPane_splitterHorizontal
    {
      get => (bool)this[nameof(SAFPane_splitterHorizontal)];
      set => this[nameof(SAFPane_splitterHorizontal)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0.5")]
    public double SAFPane_splitterPercentage
    {
      get => (double)this[nameof(SAFPane_splitterPercentage)];
      set => this[nameof(SAFPane_splitterPercentage)] = value;
    }

    /// <summary>The share of the search and filter pane's histogram rows that the bars take.</summary>
    [UserScopedSetting, DefaultSettingValue("0.5")]
    public double SAFP_BarsWidthRatio
    {
      get => (double)this[nameof(SAFP_BarsWidthRatio)];
      set => this[nameof(SAFP_BarsWidthRatio)] = value;
    }

    // The knowledge graph view's splitters, first at the defaults its view model resets them to.
    [UserScopedSetting, DefaultSettingValue("0.4")]
    public double KGViewMainSplitterPercentage
    {
      get => (double)this[nameof(KGViewMainSplitterPercentage)];
      set => this[nameof(KGViewMainSplitterPercentage)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool KGViewMainSplitterOrientationHorizontal
    {
      get => (bool)this[nameof(KGViewMainSplitterOrientationHorizontal)];
      set => this[nameof(KGViewMainSplitterOrientationHorizontal)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0.7")]
    public double KGViewQueryWindowSplitterPercentage
    {
      get => (double)this[nameof(KGViewQueryWindowSplitterPercentage)];
      set => this[nameof(KGViewQueryWindowSplitterPercentage)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool KGViewQueryWindowSplitterOrientationHorizontal
    {
      get => (bool)this[nameof(KGViewQueryWindowSplitterOrientationHorizontal)];
      set => this[nameof(KGViewQueryWindowSplitterOrientationHorizontal)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0.5")]
    public double KGViewResultSplitterPercentage
    {
      get => (double)this[nameof(KGViewResultSplitterPercentage)];
      set => this[nameof(KGViewResultSplitterPercentage)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool KGViewResultSplitterOrientationHorizontal
    {
      get => (bool)this[nameof(KGViewResultSplitterOrientationHorizontal)];
      set => this[nameof(KGViewResultSplitterOrientationHorizontal)] = value;
    }
  }
}
