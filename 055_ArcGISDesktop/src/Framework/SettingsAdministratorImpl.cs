using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// This holds one administrator entry for a setting: its name, whether it is locked, and its
  /// value.
  /// </summary>
  internal class AssemblySetting
  {
    /// <summary>
    /// Setting name
    /// </summary>
    public string Name { get; internal set; }

    /// <summary>
    /// Whether the setting has been locked and cannot be modified
    /// </summary>
    public bool IsLocked { get; internal set; }

    /// <summary>
    /// Setting value
    /// </summary>
    internal object Value { get; set; }

    /// <summary>
    /// A locked admin value always wins. A null local value also takes the admin value. Otherwise
    /// the local value is returned. The result is null only when both are absent. Example: admin
    /// unlocked true with local false gives false.
    /// </summary>
    internal static bool? IsSettingEnabled(AdministratorSetting<bool> adminSetting, bool? localSettingValue)
    {
      bool? admin_value = null;
      bool? returnValue = null;

      if (adminSetting == null && localSettingValue == null)
        return null;

      if (adminSetting != null)
      {
        admin_value = adminSetting.GetValue();
        if (adminSetting.IsLocked || localSettingValue == null)
          return admin_value;
      }

      if (admin_value == null && localSettingValue != null)
        return localSettingValue;
      else if (localSettingValue == null && admin_value != null )
        returnValue = admin_value;
      else if (localSettingValue != null)
        returnValue = localSettingValue;

      return returnValue;
    }

    /// <summary>
    /// This applies the same rules as the bool overload, for int settings.
    /// </summary>
    internal static int? IsSettingEnabled(AdministratorSetting<int> adminSetting, int? localSettingValue)
    {
      int? admin_value = null;
      int? returnValue = null;

      if (adminSetting == null && localSettingValue == null)
        return null;

      if (adminSetting != null)
      {
        admin_value = adminSetting.GetValue();
        if (adminSetting.IsLocked || localSettingValue == null)
          return admin_value;
      }

      if (admin_value == null && localSettingValue != null)
        return localSettingValue;
      else if (localSettingValue == null && admin_value != null)
        returnValue = admin_value;
      else if (localSettingValue != null)
        returnValue = localSettingValue;

      return returnValue;
    }
  }

  public class AdministratorSetting<T>
  {
    internal AdministratorSetting(XElement element)
    {
      _element = element;
    }

    /// <summary>
    /// Setting name
    /// </summary>
    public string Name { get; internal set; }

    /// <summary>
    /// Whether the setting has been locked and cannot be modified
    /// </summary>
    public bool IsLocked { get; internal set; }

    /// <summary>
    /// Setting value
    /// </summary>
    internal object Value { get; set; }

    /// <summary>
    /// Gets the setting value
    /// </summary>
    public T GetValue()
    {
      object val = null;
      try
      {
        if (_element != null)
        {
          // StringCollection is read through the helper, and every other type takes the element's
          // text.
          if (typeof(T) == typeof(StringCollection))
            val = AdministratorSettings.ReadStringCollection(_element);
          else
            val = _element.Value;
        }
      }
      catch { }
      // Errors while reading leave val null. Null converts to null for reference types but throws
      // for value types. Text must parse for T, so "true" works for bool while "1" throws.
      return (T)Convert.ChangeType(val, typeof(T));
    }

    /// <summary>
    /// Get the setting value as XML element (raw)
    /// </summary>
    /// <returns>Where the setting value type is String, XML element will be as follows: 
    ///   <i>&lt;SingleValue&gt;string&lt;SingleValue&gt;</i>
    /// Where the setting value type is StringCollection, XML element will be as follows: 
    ///   <i>&lt;MultValueStringGroup&gt;&lt;CollItem>Value1&lt;CollItem&gt;&lt;CollItem>Value2&lt;CollItem&gt;.....&lt;CollItem>ValueN&lt;CollItem&gt;&lt;MultValueStringGroup&gt;</i>
    /// </returns>
    public XElement GetDataRaw()
    {
      return _element;
    }

    /// <summary>
    /// Compare the setting value with a given value
    /// </summary>
    /// <param name="other">The other value to compare with</param>
    /// <returns>Whether or not the setting value and the given value match</returns>
    public bool Matches(T other)
    {
      T val = GetValue();
      // Strings compare with ordinal case-insensitive rules, and two nulls match.
      if (typeof(T) == typeof(string))
        return string.Equals(val?.ToString(), other?.ToString(), StringComparison.OrdinalIgnoreCase);
      return EqualityComparer<T>.Default.Equals(val, other);
    }

    private XElement _element;
  }
}
