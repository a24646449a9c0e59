/*
 * Holds a server name and port as one field of the connection dialog, seeded from its info object
 * when one is given. Each setter turns null into an empty string, and the two text values are also
 * trimmed, so HasValue only has to test for emptiness.
 */
namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// Host and port of a server, shown side by side. ConnType follows the connection type combo
  /// box of the dialog, since the model reads the host only for some connection types.
  /// </summary>
  internal class ServerPortProperty : ConnectionPropertyBase
  {
    private bool _isEnabled = true;
    private string _serverLabel = string.Empty;
    private string _portLabel = string.Empty;
    private string _serverTextBoxValue = string.Empty;
    private string _portTextBoxValue = string.Empty;
    private string _connType = string.Empty;

    /// <summary>
    /// A null info leaves both labels and both values empty; only IsEnabled is set then.
    /// </summary>
    public ServerPortProperty(ServerPortPropertyInfo s, bool isEnabled = true)
    {
      if (s != null)
      {
        ServerLabel = s.ServerLabel;
        PortLabel = s.PortLabel;
        ServerTextBoxValue = s.DefaultValue;
        PortTextBoxValue = s.PortDefaultValue;
        ConnType = s.ConnType;
      }
      IsEnabled = isEnabled;
    }

    /// <summary>
    /// When required, both halves must be filled: a server with an empty port, or a port alone,
    /// counts as no value.
    /// </summary>
    public override bool HasValue
    {
      get { return !IsRequired || (!string.IsNullOrEmpty(_serverTextBoxValue) && !string.IsNullOrEmpty(_portTextBoxValue)); }
    }

    public override bool IsEnabled
    {
      get { return _isEnabled; }
      set
      {
        // Returns before notifying when the value is unchanged, so setting the same state again
        // raises no change event.
        if (_isEnabled == value) return;
        _isEnabled = value;
        NotifyPropertyChanged(() => IsEnabled);
      }
    }

    public string ServerLabel
    {
      get { return _serverLabel; }
      private set { SetProperty(ref _serverLabel, value ?? string.Empty, () => ServerLabel); }
    }

    public string PortLabel
    {
      get { return _portLabel; }
      private set { SetProperty(ref _portLabel, value ?? string.Empty, () => PortLabel); }
    }

    public string ServerTextBoxValue
    {
      get { return _serverTextBoxValue; }
      // Trimming here means a value of only spaces is stored as empty and fails HasValue when the
      // field is required.
      set { SetProperty(ref _serverTextBoxValue, value?.Trim() ?? string.Empty, () => ServerTextBoxValue); }
    }

    public string PortTextBoxValue
    {
      get { return _portTextBoxValue; }
      set { SetProperty(ref _portTextBoxValue, value?.Trim() ?? string.Empty, () => PortTextBoxValue); }
    }

    public string ConnType
    {
      get { return _connType; }
      // Null is stored as an empty string, so code that compares connection types never meets
      // null.
      set { SetProperty(ref _connType, value ?? string.Empty, () => ConnType); }
    }
  }
}
