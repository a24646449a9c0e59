/*
 * Keeps the network diagrams options per user, reached through the one synchronized Default
 * instance. Each property reads and writes the base class's value store under its own name and
 * casts the value to bool or string. The attribute strings give the first-run values: four
 * switches start on, four start off, and the background color starts empty.
 */
using System.Configuration;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties
{
  /// <summary>The network diagrams options (the options page's defaults).</summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    /// <summary>
    /// Synchronized marks the instance for synchronized access to its values and hands back that
    /// same instance, which is why the cast to Settings holds.
    /// </summary>
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    /// <summary>
    /// The key is the property's own name, so renaming a property changes the key, and a value
    /// saved under the old name is no longer read.
    /// </summary>
    [UserScopedSetting, DefaultSettingValue("True")]
    public bool IncludeAggregations { get => (bool)this[nameof(IncludeAggregations)]; set => this[nameof(IncludeAggregations)] = value; }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool ZoomToSelection { get => (bool)this[nameof(ZoomToSelection)]; set => this[nameof(ZoomToSelection)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool DisplayAllLayers { get => (bool)this[nameof(DisplayAllLayers)]; set => this[nameof(DisplayAllLayers)] = value; }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool UseLayoutDefaultParameters { get => (bool)this[nameof(UseLayoutDefaultParameters)]; set => this[nameof(UseLayoutDefaultParameters)] = value; }

    [UserScopedSetting, DefaultSettingValue("True")]
    public bool AutoZoomLayout { get => (bool)this[nameof(AutoZoomLayout)]; set => this[nameof(AutoZoomLayout)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AddConnectivityAssociations { get => (bool)this[nameof(AddConnectivityAssociations)]; set => this[nameof(AddConnectivityAssociations)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AddStructuralAttachments { get => (bool)this[nameof(AddStructuralAttachments)]; set => this[nameof(AddStructuralAttachments)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool SelectContainerIfNonSpatial { get => (bool)this[nameof(SelectContainerIfNonSpatial)]; set => this[nameof(SelectContainerIfNonSpatial)] = value; }

    /// <summary>The diagrams' background color as CIM color XML; empty keeps the options page's white.</summary>
    [UserScopedSetting, DefaultSettingValue("")]
    public string DefaultBackgroundColor { get => (string)this[nameof(DefaultBackgroundColor)]; set => this[nameof(DefaultBackgroundColor)] = value; }
  }
}
