namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>One terminal configuration in the modify device terminal pane's list.</summary>
  internal class ConfigurationInfoItem
  {
    public ConfigurationInfoItem(ServiceContracts.TerminalConfigurationInfo info)
    {
      Info = info;
    }

    public ServiceContracts.TerminalConfigurationInfo Info { get; }
    public string Name => Info.name;
    public string Description => Info.description;
    public bool IsDefault => Info.isDefault;
  }
}
