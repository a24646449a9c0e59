using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// Connection properties for services.
  /// </summary>
  /// <remarks> 
  /// <para>
  ///   Valid service URLs  :
  ///   </para> <para>1. ‘http://server/arcgis/rest/services/DamageAssessment/FeatureServer’ </para>
  ///   <para>2. ‘http://server/arcgis/rest/services/DamageAssessment/FeatureServer/0’ </para>
  /// </remarks> 
  public sealed class ServiceConnectionProperties : Connector
  {
    #region Fields
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Uri _url;

    /// <remarks> 
    /// A URL like: http://server/arcgis/rest/generateToken
    /// </remarks>     
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Uri _tokenServiceUrl;

    /// <remarks> 
    /// Only for Portal data source type.
    /// </remarks>     
    [EditorBrowsable(EditorBrowsableState.Never)]
    private string _user = string.Empty;

    /// <remarks> 
    /// Only for Portal data source type. 
    /// </remarks>     
    [EditorBrowsable(EditorBrowsableState.Never)]
    private string _password = string.Empty;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private string _version = string.Empty;
    #endregion Fields

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the ServiceConnectionProperties class using the service.
    /// </summary>
    /// <remarks>
    /// <para>
    ///   Valid service URLs  :
    ///   </para> <para>1. ‘http://server/arcgis/rest/services/DamageAssessment/FeatureServer’ </para>
    ///   <para>2. ‘http://server/arcgis/rest/services/DamageAssessment/FeatureServer/0’ </para>
    /// </remarks>
    /// <param name="serviceURL">The service URL.</param>
    public ServiceConnectionProperties(Uri serviceURL)
    {
      if (serviceURL == null)
        throw new ArgumentNullException(nameof(serviceURL));

      // URL is fixed at construction and has no setter.
      _url = serviceURL;
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// The service url for accessing data.
    /// </summary>
    /// <remarks> 
    /// <para>
    ///   Valid service URLs  :
    ///   </para> <para>1. ‘http://server/arcgis/rest/services/DamageAssessment/FeatureServer’ </para>
    ///   <para>2. ‘http://server/arcgis/rest/services/DamageAssessment/FeatureServer/0’ </para>
    /// </remarks> 
    public Uri URL => _url;

    /// <summary>
    /// The user name.
    /// </summary>
    /// <remarks> 
    /// <para>
    /// Make sure there are no leading or trailing spaces.
    /// </para> 
    /// </remarks> 
    public string User
    {
      get
      {
        return _user;
      }
      set
      {
        // Null becomes empty and other values are trimmed, so the getter never returns null. For
        // example, " gis_user " is stored as "gis_user".
        _user = (value != null ? value.Trim() : string.Empty);
      }
    }

    /// <summary>
    /// The user password.
    /// </summary>    
    /// <remarks> 
    /// <para>
    /// Make sure there are no leading or trailing spaces.
    /// </para> 
    /// </remarks>
    public string Password
    {
      get
      {
        return _password;
      }
      set
      {
        // The password is trimmed the same way, so leading or trailing spaces in a password are
        // never kept.
        _password = (value != null ? value.Trim() : string.Empty);
      }
    }

    /// <summary> 
    /// The token service URL. 
    /// </summary> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Uri TokenServiceURL
    {
      get
      {
        return _tokenServiceUrl;
      }
      set
      {
        // Unlike the string properties, this value is stored as given, including null.
        _tokenServiceUrl = value;
      }
    }

    /// <summary>
    /// The service version.
    /// </summary>
    public string Version
    {
      get
      {
        return _version;
      }

      set
      {
        _version = (value != null ? value.Trim() : string.Empty);
      }
    }

    #endregion Public Properties

    #region Private Methods
    /// <summary>
    /// Clone this instance.
    /// </summary>
    /// <returns>A ServiceConnectionProperties object.</returns>
    /// <remarks>The password is not copied.</remarks> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal ServiceConnectionProperties Clone()
    {
      // The copy goes through the public setters, so its strings are trimmed again. Its password
      // stays at the empty default.
      return new ServiceConnectionProperties(URL)
      {
        User = User,
        TokenServiceURL = TokenServiceURL,
        Version = Version
      };
    }
    #endregion
  }
}
