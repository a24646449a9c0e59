using System.Configuration;

namespace ArcGIS.Desktop.Internal.Metadata.Properties
{
    /// <summary>The metadata part's user settings: the metadata style that the metadata is shown and imported in.</summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("Item Description")]
        public string MetadataStyle
        {
            get => (string)this[nameof(MetadataStyle)];
            set => this[nameof(MetadataStyle)] = value;
        }
    }
}
