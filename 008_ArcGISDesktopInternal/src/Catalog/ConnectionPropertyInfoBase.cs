using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// Describes one field a database platform asks for: the key under which the dialog keeps the
  /// field, and its starting value.
  /// </summary>
  internal abstract class ConnectionPropertyInfoBase
  {
    protected ConnectionPropertyInfoBase(string key, string defaultValue)
    {
      Key = key;
      DefaultValue = defaultValue ?? string.Empty;
    }

    public string Key { get; }

    public string DefaultValue { get; }
  }

  internal class TextBoxPropertyInfo : ConnectionPropertyInfoBase
  {
    public TextBoxPropertyInfo(string label, string defaultValue, bool isRequired = false) : base(label, defaultValue)
    {
      IsRequired = isRequired;
    }

    public bool IsRequired { get; }
  }

  /// <summary>Host and port in one field, kept under the key "ServerPort".</summary>
  internal class ServerPortPropertyInfo : ConnectionPropertyInfoBase
  {
    public ServerPortPropertyInfo(string serverLabel, string serverDefault, string portLabel, string portDefault, string connType)
      : base("ServerPort", serverDefault)
    {
      ServerLabel = serverLabel;
      PortLabel = portLabel;
      PortDefaultValue = portDefault ?? string.Empty;
      ConnType = connType;
    }

    public string ServerLabel { get; }

    public string PortLabel { get; }

    public string PortDefaultValue { get; }

    public string ConnType { get; }
  }

  internal class ComboBoxPropertyInfo : ConnectionPropertyInfoBase
  {
    public ComboBoxPropertyInfo(string label, ObservableCollection<string> values, string defaultValue) : base(label, defaultValue)
    {
      ComboBoxValues = values ?? new ObservableCollection<string>();
    }

    public ObservableCollection<string> ComboBoxValues { get; }
  }

  /// <summary>The ways to sign in that a platform offers, kept under the key "Authentication".</summary>
  internal class AuthenticationPropertyInfo : ConnectionPropertyInfoBase
  {
    public AuthenticationPropertyInfo(ObservableCollection<string> authTypes, string defaultValue) : base("Authentication", defaultValue)
    {
      AuthTypes = authTypes ?? new ObservableCollection<string>();
    }

    public ObservableCollection<string> AuthTypes { get; }
  }

  /// <summary>
  /// A value picked from a list the model fetches through <paramref name="resource"/>, once the
  /// fields it rests on are filled in.
  /// </summary>
  internal class DerivedPropertyInfo : ConnectionPropertyInfoBase
  {
    public DerivedPropertyInfo(string key, string incompletePropertiesError, string resource = "", string defaultValue = "", string derivedParent = null)
      : base(key, defaultValue)
    {
      IncompletePropertiesError = incompletePropertiesError ?? string.Empty;
      Resource = resource ?? string.Empty;
      DerivedParent = derivedParent ?? string.Empty;
    }

    public string IncompletePropertiesError { get; }

    public string Resource { get; }

    public string DerivedParent { get; }
  }

  /// <summary>The platform's optional parameters, kept under the key "Optional".</summary>
  internal class OptionalPropertyInfo : ConnectionPropertyInfoBase
  {
    public OptionalPropertyInfo(ObservableCollection<string> defaultOptionalProperties) : base("Optional", string.Empty)
    {
      DefaultOptionalProperties = defaultOptionalProperties ?? new ObservableCollection<string>();
    }

    public ObservableCollection<string> DefaultOptionalProperties { get; }
  }

  internal class ConnFileNamePropertyInfo : ConnectionPropertyInfoBase
  {
    public ConnFileNamePropertyInfo(string key, string defaultValue) : base(key, defaultValue)
    {
    }
  }
}
