namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// A configured command as others see it: its caption, tips, images and whether it is enabled
  /// and checked. The framework's plug-ins (ArcGIS.Desktop.Framework.Contracts.PlugIn) are their
  /// own wrappers and raise PropertyChanged when these change.
  /// </summary>
  public interface IPlugInWrapper
  {
    string ID { get; }
    string Caption { get; set; }
    string Tooltip { get; set; }
    string TooltipHeading { get; set; }
    string DisabledTooltip { get; set; }
    bool Enabled { get; set; }
    bool Checked { get; set; }
    object SmallImage { get; set; }
    object LargeImage { get; set; }
  }
}
