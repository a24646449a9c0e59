using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Xml;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Need this as a means to determine if a specific (user) setting property is registered with the settings.
  /// </summary>
  /// <remarks>
  /// Internal class.
  /// Peeks inside the LocalFileSettingsProvider to extract the setting property names
  /// that have been previously registered (being written in user config)
  /// If we want to see if a particular named property has been written previously
  /// in the current user's configuration file.
  /// The problem with using the SettingsBase IsSettingProperty method is that
  /// it is true for *all* the names of properties defined in the settings class.
  /// </remarks>

  internal class LocalFileSettingsProviderEx : LocalFileSettingsProvider
  {
    /// <summary>
    /// Maps each property name returned by the last GetPropertyValues call to whether the user
    /// config section held a stored value for it.
    /// </summary>
    readonly Dictionary<string, bool> _userSettingsExistsDict = new Dictionary<string, bool>();

    public LocalFileSettingsProviderEx() : base() { }
    
    public override string Name
    {
      get { return "LocalFileSettingsProviderEx"; }
    }

    public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection properties)
    {      
      var svc = base.GetPropertyValues(context, properties);
      try
      {
        // Cleared before each read so results from an earlier context or section never linger.
        _userSettingsExistsDict.Clear();
        // Get the internal store - reflection needed as private, *BUT* "known".
        PropertyInfo propInfo = (this.GetType().BaseType).GetProperty("Store", BindingFlags.Instance | BindingFlags.NonPublic);
        if (propInfo != null)
        {
          object storeObj = propInfo.GetValue(this);
          string sectName = GetSectionName(context);
          if (storeObj != null)
          {
            MethodInfo methInfo = storeObj.GetType().GetMethod("ReadSettings", BindingFlags.Instance | BindingFlags.NonPublic);
            if (methInfo != null)
            {
              // The hashtable holds only values actually stored in the user section, so a missing
              // key means the setting was never written there.
              Hashtable values = methInfo.Invoke(storeObj, new object[] { sectName, true }) as Hashtable;
              if (values != null)
              {
                // Iterates the names the base provider returned, so every requested property gets
                // an entry whenever the read succeeds.
                foreach (SettingsPropertyValue pv in svc)
                {
                  bool exists = values.ContainsKey(pv.Name);
                  _userSettingsExistsDict[pv.Name] = exists;
                }
              }
            }
          }
        }
      }
      catch (Exception)
      {// As we're using reflection, don't care about errors
        // Any reflection failure leaves the dictionary empty, which DoesPropertyNameExist treats
        // as "exists".
        _userSettingsExistsDict.Clear();
      }
      return svc;
    }
      

    private string GetSectionName(SettingsContext context)
    {
      // Example: group "Settings" with key "Main" gives section "Settings.Main"; with no key the
      // group name alone is used.
      string grp = (string)((Hashtable)context)["GroupName"];

      string key = (string)((Hashtable)context)["SettingsKey"];

      string section = grp;
      if (!string.IsNullOrEmpty(key))
        section = string.Format(System.Globalization.CultureInfo.InvariantCulture, @"{0}.{1}", section, key);

      // Encoded because the section name becomes an XML element name in the config file.
      return XmlConvert.EncodeLocalName(section);
    }

    #region Properties
    /// <summary>
    /// Method to determine if the supplied property name
    /// "user setting" exists in the current user configuration
    /// file.
    /// If the dictionary is empty - there are no settings in the user config
    /// Return true (just to be safe)
    /// Return records whether the setting property has been written previously to the most recent
    /// user configuration file
    /// </summary>
    /// <param name="propertyName">Setting property</param>
    /// <returns>true / false</returns>
    public bool DoesPropertyNameExist(string propertyName)
    {
      // An empty dictionary also results from a failed read, so true is the fallback answer.
      if (_userSettingsExistsDict.Keys.Count == 0)
        return true;
      // Throws KeyNotFoundException for a name not among the properties of the last read.
      return _userSettingsExistsDict[propertyName];
    }
    #endregion
  }
}
