using System;
using System.Collections.Generic;
using System.Linq;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// A source that finds places for the locate and find views (a locator, or layers searched by
  /// their fields). The mapping module's find views take and edit lists of them.
  /// The engine's find service describes one as JSON (Deserialize reads it, Serialize writes it);
  /// a project's locator item keeps one as a property set (ToPropertyXml writes it,
  /// LocatorConfigurationsManager.PropertySet2FindProvider reads it back).
  /// </summary>
  public partial class FindProvider : IFindProvider
  {
    public bool IsValid { get; set; }

    public bool IsAvailable { get; set; }

    public bool SupportSuggestions { get; set; }

    public bool AllowBatch { get; set; }

    public bool Placefinding { get; set; }

    public bool Reversegeocode { get; set; }

    public string ErrorDescription { get; set; }

    public string Name { get; set; }

    /// <summary>The name shown for the provider; the name where none was given.</summary>
    public string DisplayName
    {
      get { return string.IsNullOrEmpty(_displayName) ? Name : _displayName; }
      set { _displayName = value; }
    }
    private string _displayName;

    public string Path { get; set; }

    public MapFindProviderType ProviderType { get; set; }

    public string ProviderTypeString { get; set; }

    public bool ProvidesCandidates { get; set; }

    public bool ProvidesSuggestions { get; set; }

    public bool IsAGOL { get; set; }

    [JsonIgnore]
    public int IndexInCollection { get; set; }

    public bool IsProcessed { get; set; }

    /// <summary>The fields with a full text index, comma separated.</summary>
    public string FTSIndexedFields { get; set; }

    [JsonIgnore]
    public bool IsLayerType => ProviderType == MapFindProviderType.LayerLocator || ProviderType == MapFindProviderType.ServiceLayerLocator;

    [JsonIgnore]
    public bool IsTableType => ProviderType == MapFindProviderType.TableLocator || ProviderType == MapFindProviderType.ServiceTableLocator;

    /// <summary>Valid and loaded without an error.</summary>
    [JsonIgnore]
    public bool IsValidEx => IsValid && string.IsNullOrEmpty(ErrorDescription);

    public bool HasFTSIndex(string fieldName)
    {
      if (string.IsNullOrEmpty(FTSIndexedFields) || string.IsNullOrEmpty(fieldName))
        return false;
      return FTSIndexedFields.Split(',').Any(f => string.Compare(f.Trim(), fieldName, StringComparison.OrdinalIgnoreCase) == 0);
    }

    public IFindProvider Clone()
    {
      return (FindProvider)MemberwiseClone();
    }

    public CIMLocator ToCimLocator()
    {
      return new CIMLocator
      {
        Name = Name,
        LocatorURI = Path,
        LocatorType = IsLayerType ? LocatorType.Layer : IsTableType ? LocatorType.Table : LocatorType.Locator,
        Enabled = ProvidesCandidates,
        SuggestionsEnabled = ProvidesSuggestions,
        SuggestionsSupported = SupportSuggestions
      };
    }

    /// <summary>The provider that a JSON description gives; null where the text is none.</summary>
    public static FindProvider Deserialize(string json)
    {
      if (string.IsNullOrWhiteSpace(json))
        return null;
      try
      {
        return JsonConvert.DeserializeObject<FindProvider>(json);
      }
      catch (JsonException)
      {
        return null;
      }
    }

    public static string Serialize(FindProvider findProvider)
    {
      return JsonConvert.SerializeObject(findProvider);
    }

    /// <summary>
    /// The property set that a project's locator item keeps for the provider: its settings by
    /// name (path and name are the item's own).
    /// </summary>
    public static string ToPropertyXml(FindProvider findProvider)
    {
      if (findProvider == null)
        return null;
      var properties = new List<PropertySetProperty>();
      void Add(string key, object value) => properties.Add(new PropertySetProperty { Key = key, Value = value });
      Add(nameof(DisplayName), findProvider._displayName ?? string.Empty);
      Add(nameof(ProviderType), findProvider.ProviderType.ToString());
      Add(nameof(ProviderTypeString), findProvider.ProviderTypeString ?? string.Empty);
      Add(nameof(IsValid), findProvider.IsValid);
      Add(nameof(IsAvailable), findProvider.IsAvailable);
      Add(nameof(SupportSuggestions), findProvider.SupportSuggestions);
      Add(nameof(AllowBatch), findProvider.AllowBatch);
      Add(nameof(Placefinding), findProvider.Placefinding);
      Add(nameof(Reversegeocode), findProvider.Reversegeocode);
      Add(nameof(ProvidesCandidates), findProvider.ProvidesCandidates);
      Add(nameof(ProvidesSuggestions), findProvider.ProvidesSuggestions);
      Add(nameof(IsAGOL), findProvider.IsAGOL);
      Add(nameof(FTSIndexedFields), findProvider.FTSIndexedFields ?? string.Empty);
      return XmlUtil.SerializeObject(new PropertySet { PropertyArray = properties.ToArray() });
    }

    /// <summary>Sets the settings that a property set of ToPropertyXml names; others stay.</summary>
    internal void ReadProperties(Dictionary<string, object> properties)
    {
      string Text(string key) => properties.TryGetValue(key, out object value) ? value?.ToString() : null;
      bool Flag(string key, bool current) => bool.TryParse(Text(key), out bool value) ? value : current;

      if (!string.IsNullOrEmpty(Text(nameof(DisplayName))))
        DisplayName = Text(nameof(DisplayName));
      if (Enum.TryParse(Text(nameof(ProviderType)), out MapFindProviderType providerType))
        ProviderType = providerType;
      if (!string.IsNullOrEmpty(Text(nameof(ProviderTypeString))))
        ProviderTypeString = Text(nameof(ProviderTypeString));
      if (!string.IsNullOrEmpty(Text(nameof(FTSIndexedFields))))
        FTSIndexedFields = Text(nameof(FTSIndexedFields));
      IsValid = Flag(nameof(IsValid), IsValid);
      IsAvailable = Flag(nameof(IsAvailable), IsAvailable);
      SupportSuggestions = Flag(nameof(SupportSuggestions), SupportSuggestions);
      AllowBatch = Flag(nameof(AllowBatch), AllowBatch);
      Placefinding = Flag(nameof(Placefinding), Placefinding);
      Reversegeocode = Flag(nameof(Reversegeocode), Reversegeocode);
      ProvidesCandidates = Flag(nameof(ProvidesCandidates), ProvidesCandidates);
      ProvidesSuggestions = Flag(nameof(ProvidesSuggestions), ProvidesSuggestions);
      IsAGOL = Flag(nameof(IsAGOL), IsAGOL);
    }
  }
}
