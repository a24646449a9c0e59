using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data.Realtime
{
  /// <summary>
  /// The connection properties required to connect to a realtime data store.
  /// </summary>
  public sealed class RealtimeServiceConnectionProperties : Connector
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Uri _url;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private RealtimeDatastoreType _type;

    /// <summary>
    /// Empty by default, so an anonymous connection passes empty credentials rather than null.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private string _user = string.Empty;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private string _password = string.Empty;

    /// <summary>
    /// Each new instance gets a random observer ID unless InitializeConnector or Clone replaces it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private string _observerID = Guid.NewGuid().ToString();

    /// <summary>
    /// Initializes a new instance of the <see cref="RealtimeServiceConnectionProperties"/> class.
    /// </summary>
    /// <param name="serviceURL">The ServiceURL is in the form of http://&lt;server&gt;:&lt;port&gt;/arcgis/rest/services/&lt;service&gt;/.</param>
    /// <param name="type">The type.</param>
    /// <exception cref="ArgumentNullException">If the serviceURL is null.</exception>
    public RealtimeServiceConnectionProperties(Uri serviceURL, RealtimeDatastoreType type)
    {
      if (serviceURL == null)
        throw new ArgumentNullException("serviceURL");

      // The Uri is stored as given and never changes after construction.
      _url = serviceURL;
      _type = type;
    }

    /// <summary>
    /// URL of the feature server in the form 
    /// of http://&lt;server&gt;:&lt;port&gt;/arcgis/rest/services/&lt;service&gt;/.
    /// </summary>
    public Uri URL
    {
      get { return _url; }
    }

    /// <summary>
    /// Gets or sets the user.
    /// </summary>
    /// <value>
    /// The user. The default is an empty string.
    /// </value>
    public string User
    {
      get
      {
        return _user;
      }
      set
      {
        // Null becomes an empty string and whitespace is trimmed, so User is never null.
        _user = value != null ? value.Trim() : string.Empty;
      }
    }

    /// <summary>
    /// Gets or sets the password.
    /// </summary>
    /// <value>
    /// The password. The default is an empty string.
    /// </value>
    public string Password
    {
      get
      {
        return _password;
      }
      set
      {
        // Null becomes empty; any other value is stored exactly as given.
        _password = value != null ? value : string.Empty;
      }
    }

    /// <summary>
    /// Gets the type.
    /// </summary>
    /// <value>
    /// The type.
    /// </value>
    public RealtimeDatastoreType Type
    {
      get
      {
        return _type;
      }
    }

    /// <summary>
    /// Gets the observer ID.
    /// </summary>
    /// <value>
    /// The observer ID.
    /// </value>
    public string ObserverID
    {
      get
      {
        return _observerID;
      }
      // Only library code can set this, so an observer ID from an existing workspace can be kept.
      internal set
      {
        _observerID = value;
      }
    }

    /// <summary>
    /// Clone of the RealtimeServiceConnectionProperties.
    /// </summary>
    /// <returns>RealtimeServiceConnectionProperties.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal RealtimeServiceConnectionProperties Clone()
    {
      // The password is not copied, so the clone has an empty password, while the observer ID is
      // kept so the clone identifies the same observer.
      var newConnectionProperties =
         new RealtimeServiceConnectionProperties(this.URL, this.Type)
         {
           User = this.User,
           ObserverID = this.ObserverID
         };

      return newConnectionProperties;
    }
  }
}
