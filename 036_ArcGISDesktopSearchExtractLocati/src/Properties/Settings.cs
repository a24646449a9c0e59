using System.Configuration;

namespace ArcGIS.Desktop.Search.Properties
{
  /// <summary>The extract locations dialogs' user settings: their sizes, places and column widths (none kept yet reads 0 or empty, and the dialog keeps its own).</summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    [UserScopedSetting, DefaultSettingValue("0")]
    public int LXT_CustomAttributes_Col1_Width
    {
      get => (int)this[nameof(LXT_CustomAttributes_Col1_Width)];
      set => this[nameof(LXT_CustomAttributes_Col1_Width)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string LXT_CustomAttributes_Placement
    {
      get => (string)this[nameof(LXT_CustomAttributes_Placement)];
      set => this[nameof(LXT_CustomAttributes_Placement)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string LXT_CustomLocations_Placement
    {
      get => (string)this[nameof(LXT_CustomLocations_Placement)];
      set => this[nameof(LXT_CustomLocations_Placement)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public double LXT_ExportTemplateFileDetails_Height
    {
      get => (double)this[nameof(LXT_ExportTemplateFileDetails_Height)];
      set => this[nameof(LXT_ExportTemplateFileDetails_Height)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public double LXT_ExportTemplateFileDetails_Width
    {
      get => (double)this[nameof(LXT_ExportTemplateFileDetails_Width)];
      set => this[nameof(LXT_ExportTemplateFileDetails_Width)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string LXT_FeaturesToCustomLocationFile_Placement
    {
      get => (string)this[nameof(LXT_FeaturesToCustomLocationFile_Placement)];
      set => this[nameof(LXT_FeaturesToCustomLocationFile_Placement)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public double LXT_ImportTemplateFileDetails_Height
    {
      get => (double)this[nameof(LXT_ImportTemplateFileDetails_Height)];
      set => this[nameof(LXT_ImportTemplateFileDetails_Height)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public double LXT_ImportTemplateFileDetails_Width
    {
      get => (double)this[nameof(LXT_ImportTemplateFileDetails_Width)];
      set => this[nameof(LXT_ImportTemplateFileDetails_Width)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("")]
    public string LXT_OrganizeTemplates_Placement
    {
      get => (string)this[nameof(LXT_OrganizeTemplates_Placement)];
      set => this[nameof(LXT_OrganizeTemplates_Placement)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public double LXT_XYPlainUnits_Height
    {
      get => (double)this[nameof(LXT_XYPlainUnits_Height)];
      set => this[nameof(LXT_XYPlainUnits_Height)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public double LXT_XYPlainUnits_Width
    {
      get => (double)this[nameof(LXT_XYPlainUnits_Width)];
      set => this[nameof(LXT_XYPlainUnits_Width)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public double LXT_XYUnits_Height
    {
      get => (double)this[nameof(LXT_XYUnits_Height)];
      set => this[nameof(LXT_XYUnits_Height)] = value;
    }

    [UserScopedSetting, DefaultSettingValue("0")]
    public double LXT_XYUnits_Width
    {
      get => (double)this[nameof(LXT_XYUnits_Width)];
      set => this[nameof(LXT_XYUnits_Width)] = value;
    }
  }
}
