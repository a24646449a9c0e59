using System.ComponentModel.Design;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Specifies the option to use the default model development library settings or custom.
  /// </summary>
  public enum OptionSetting
  {
    /// <summary>
    /// Use default setting
    /// </summary>
    UseDefault,
    /// <summary>
    /// Use custom setting
    /// </summary>
    UseCustom
  }
}
