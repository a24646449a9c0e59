using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// The settings of a project's products, by product type and setting name (the output settings
    /// file). Settings kept under a product type name that this version doesn't know are kept apart
    /// (UnknownSettings), so that saving the file loses none. A setting that a product type hasn't
    /// got is read from the settings of its data type, else it is the type's default.
    /// </summary>
    internal class OutputSettings : IOutputSettings
    {
        internal const string FormatSetting = "format";
        internal const string AddToMapSetting = "addToMap";
        internal const string KeepOnMapSetting = "keepOnMap";

        private readonly Dictionary<ProjectProductTypeEnum, Dictionary<string, object>> _settings = new();
        private readonly Dictionary<ProjectProductDataTypeEnum, Dictionary<string, object>> _dataTypeSettings;
        private readonly Dictionary<string, IReadOnlyDictionary<string, object>> _unknownSettings = new();

        /// <summary>
        /// Settings with the defaults of the data types: products that can be shown are added to the
        /// maps and kept there.
        /// </summary>
        internal OutputSettings()
        {
            _dataTypeSettings = new Dictionary<ProjectProductDataTypeEnum, Dictionary<string, object>>();
            foreach (var dataType in new[] { ProjectProductDataTypeEnum.Raster, ProjectProductDataTypeEnum.ClippedRaster,
                ProjectProductDataTypeEnum.Vector, ProjectProductDataTypeEnum.ClippedVector, ProjectProductDataTypeEnum.Mesh,
                ProjectProductDataTypeEnum.ClippedMesh, ProjectProductDataTypeEnum.PointCloud, ProjectProductDataTypeEnum.ClippedPointCloud,
                ProjectProductDataTypeEnum.GaussianSplats })
            {
                _dataTypeSettings[dataType] = new Dictionary<string, object>() { [AddToMapSetting] = true, [KeepOnMapSetting] = true };
            }
        }

        /// <summary>
        /// The settings read from an output settings file (a missing or unreadable file gives the
        /// defaults).
        /// </summary>
        internal static OutputSettings Load(string path)
        {
            var settings = new OutputSettings();
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
                return settings;
            try
            {
                var stored = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, object>>>(File.ReadAllText(path));
                foreach (var entry in stored ?? new Dictionary<string, Dictionary<string, object>>())
                {
                    // keys are the product types' names as the file writes them (their display names)
                    var type = JsonConvert.DeserializeObject<ProjectProductTypeEnum>(JsonConvert.ToString(entry.Key));
                    if (type != ProjectProductTypeEnum.Unknown)
                        settings._settings[type] = entry.Value ?? new Dictionary<string, object>();
                    else
                        settings._unknownSettings[entry.Key] = entry.Value;
                }
            }
            catch (Exception ex)
            {
                Logging.Drone2MapLogger.Error(ex, nameof(OutputSettings), nameof(Load));
            }
            return settings;
        }

        public IReadOnlyDictionary<ProjectProductTypeEnum, IReadOnlyDictionary<string, object>> Dictionary =>
            _settings.ToDictionary(x => x.Key, x => (IReadOnlyDictionary<string, object>)x.Value);

        /// <summary>
        /// The settings kept under product type names that this version doesn't know.
        /// </summary>
        public IReadOnlyDictionary<string, IReadOnlyDictionary<string, object>> UnknownSettings => _unknownSettings;

        public OutputProductInfo GetProductInfoForProductType(ProjectProductTypeEnum type) =>
            Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(type)?.AsInfo();

        public ProductOutputFormatsEnum? GetOutputProductFormat(IProjectOutput productInfo)
        {
            if (productInfo == null)
                return null;
            var format = GetSetting<string>(productInfo.Type, FormatSetting);
            if (string.IsNullOrWhiteSpace(format))
                return null;
            return Enum.TryParse(format, true, out ProductOutputFormatsEnum result) ? result : null;
        }

        public void SetOutputProductFormat(OutputProductInfo productInfo, ProductOutputFormatsEnum outputFormat)
        {
            if (productInfo != null)
                UpdateSetting(productInfo.Type, FormatSetting, outputFormat.ToString());
        }

        public void UpdateSetting(ProjectProductTypeEnum type, string setting, object value)
        {
            if (string.IsNullOrWhiteSpace(setting))
                return;
            if (!_settings.TryGetValue(type, out var typeSettings))
                _settings[type] = typeSettings = new Dictionary<string, object>();
            if (value == null)
                typeSettings.Remove(setting);
            else
                typeSettings[setting] = value;
        }

        public T GetSetting<T>(ProjectProductTypeEnum type, string setting)
        {
            if (setting != null && _settings.TryGetValue(type, out var typeSettings) && typeSettings.TryGetValue(setting, out var value))
                return Convert<T>(value);
            var dataType = Drone2MapModule.Instance?.WorkspaceEngineInterface?.CreateOutput(type)?.DataType;
            return dataType.HasValue ? GetSetting<T>(dataType.Value, setting) : default;
        }

        public T GetSetting<T>(ProjectProductDataTypeEnum dataType, string setting)
        {
            if (setting != null && _dataTypeSettings.TryGetValue(dataType, out var dataTypeSettings) && dataTypeSettings.TryGetValue(setting, out var value))
                return Convert<T>(value);
            return default;
        }

        public T GetSetting<T>(OutputProductInfo productInfo, string setting) =>
            productInfo == null ? default : GetSetting<T>(productInfo.Type, setting);

        /// <summary>
        /// Gives a product type that has no settings yet the defaults of its data type.
        /// </summary>
        public void SetDefaultProductSetting(ProjectProductTypeEnum productType)
        {
            if (_settings.ContainsKey(productType))
                return;
            var dataType = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(productType)?.DataType;
            _settings[productType] = dataType.HasValue && _dataTypeSettings.TryGetValue(dataType.Value, out var defaults)
                ? new Dictionary<string, object>(defaults)
                : new Dictionary<string, object>();
        }

        /// <summary>
        /// A stored value as the type asked for: values read from the file are JSON values, numbers
        /// may be stored as text.
        /// </summary>
        private static T Convert<T>(object value)
        {
            if (value == null)
                return default;
            if (value is T typed)
                return typed;
            try
            {
                if (value is JToken token)
                    return token.ToObject<T>();
                var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                if (target.IsEnum)
                    return (T)Enum.Parse(target, value.ToString(), true);
                return (T)System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException || ex is OverflowException || ex is JsonException)
            {
                return default;
            }
        }
    }
}
