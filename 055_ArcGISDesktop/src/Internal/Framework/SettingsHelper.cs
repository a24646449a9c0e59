using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Reflection;
using System.Threading;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// Provides Settings access, thread safe access, and administrator settings access
  /// </summary>
  public static class SettingsHelper
  {
    //Use a cross application wide mutex, it may be overkill, but the xml file
    //being touched is also shared by other application components   
    const string s_mutexID = @"{674B54BC-0103-4DB6-99AE-6C7427BBF4F0}";

    /// <summary>
    /// Gets a value for a setting and checks for administrator setting values and returns value from there before settings value
    /// </summary>
    /// <param name="settingsBase">Application Settings Base object</param>
    /// <param name="f">Function to retrieve settings value</param>
    /// <param name="valueType">Specifies the setting type to use for the null case</param>
    public static object GetValue(ApplicationSettingsBase settingsBase, Func<object> f, Type valueType = null)
    {
      // The mutex is named, so it is shared across processes. Every holder of the same ID is
      // serialized with this read. Each call opens its own handle and disposes it on exit.
      using (Mutex mutex = new Mutex(false, s_mutexID))
      {
        bool haveHandle = false;
        // A waiter that hits an abandoned mutex still becomes the owner, so it goes on as if the
        // wait succeeded. The wait is at most 30000 ms, which is 30 seconds.
        try
        {
          haveHandle = mutex.WaitOne(30000);
        }
        catch (AbandonedMutexException)
        {
          //threads have failed before...
          haveHandle = true;
        }

        if (!haveHandle)
          return f();

        object local_value = null;
        object admin_value = null;
        
        try
        {
          //Local application setting value
          local_value = f();

          //Name of calling assembly
          var pluginName = Assembly.GetCallingAssembly().GetName().Name;

          //extract the value of the field 'propertyName' when parsing out the private storage from 
          //the 'get' and 'set' methods of the application setting wrapper class
          var target = f.Target;
          // The setting name is read by reflection from a "propertyName" field on the delegate's
          // target. A delegate without such a target throws here, and the empty catch then returns
          // whatever f() already produced.
          var property_name = target.GetType().GetField("propertyName").GetValue(target) as string;
          
          bool useLocalDefault = false;

          //Type of setting, can be either a derived local type or the passed in explicit type
          var setting_type = valueType;
          // The type is resolved in this order: explicit valueType, then the runtime type of the
          // local value, then the declared property type from PropertyValues, then
          // StringCollection.
          if (setting_type == null)
          {
            if (local_value != null)
              setting_type = local_value.GetType();
            else
            {
              //Check for user settings entry
              var settingPropertyValue = settingsBase.PropertyValues[property_name];
              if (settingPropertyValue != null)
                setting_type = settingPropertyValue.Property.PropertyType;
              else
                //Doing this so the mutex call won't fail due to an incorrect type reference
                setting_type = typeof(StringCollection);
            }
          }

          //if the local value is a struct or value type, but we don't have a value, then we need
          //to create the value type and populate it with the admin or local value - the handler later
          //will know the difference because it will be able to see the m_useLocalDefault flag
          if (local_value == null && setting_type != null && setting_type.IsValueType)
          {
            // A missing value-type setting becomes its default instance, for example 0 for int. It
            // is flagged as a local default so that an administrator value can replace it below.
            local_value = System.Activator.CreateInstance(setting_type);
            useLocalDefault = true;
          }

          //check for admin overrides, note that local setting might locked because
          //it could be binary that we cannot modify
          AssemblySetting assemblySetting = FrameworkApplication.AdministratorSettings.GetAdminSetting(pluginName, property_name, setting_type);
          // With no administrator entry for this assembly and property, the local value is
          // returned unchanged.
          if (assemblySetting != null)
          {
            admin_value = assemblySetting.Value;
            if (!assemblySetting.IsLocked)
            {
              // An empty string counts as unset, the same as a default value type.
              if (local_value != null && local_value as string == string.Empty)
                useLocalDefault = true;

              if (!useLocalDefault)
              {
                string settingsName = settingsBase.GetType().FullName;
                // In the user settings map, a settings class that is present but lacks this
                // property makes the local value a default. So does an absent class while the map
                // has other entries.
                if (FrameworkApplication.ProCurrent.UserSettings != null)
                {
                  if (FrameworkApplication.ProCurrent.UserSettings.ContainsKey(settingsName))
                  {
                    if (!FrameworkApplication.ProCurrent.UserSettings[settingsName].Contains(property_name))
                      useLocalDefault = true;
                  }
                  else if (FrameworkApplication.ProCurrent.UserSettings.Count > 0)
                    useLocalDefault = true;
                }
              }
            }
            // The admin value wins when it is locked, when the local value is null, or when the
            // local value is only a default, even if the admin value itself is null.
            if (assemblySetting.IsLocked || (local_value == null && admin_value != null) || useLocalDefault)
              return admin_value; //If setting is locked, or the local setting is undefined then return the admin settings
          }
        }
        catch
        {          
        }
        finally
        {
          // This runs on every exit from the try, including the early return of the admin value.
          mutex.ReleaseMutex();
        }

        //Local settings value
        return local_value;
      }

    }
    /// <summary>
    /// Gets a value for a setting and checks for administrator setting values and returns value from there before settings value
    /// </summary>
    /// <param name="f">Function to retrieve settings value</param>
    /// <param name="valueType">Specifies the setting type to use for the null case</param>

    public static object GetValue(Func<object> f, Type valueType = null)
    {
      // This uses the same lock protocol as the overload above. Without a settings base there is
      // no user-settings check, so only a lock or a null local value lets the admin value win.
      using (Mutex mutex = new Mutex(false, s_mutexID))
      {
        bool haveHandle = false;
        try
        {
          haveHandle = mutex.WaitOne(30000);
        }
        catch (AbandonedMutexException)
        {
          //threads have failed before...
          haveHandle = true;
        }

        if (!haveHandle)
          return f();

        object local_value = null;
        object admin_value = null;

        try
        {
          //Local application setting value
          local_value = f();

          //Name of calling assembly
          var pluginName = Assembly.GetCallingAssembly().GetName().Name;

          //extract the value of the field 'propertyName' when parsing out the private storage from 
          //the 'get' and 'set' methods of the application setting wrapper class
          var target = f.Target;
          var property_name = target.GetType().GetField("propertyName").GetValue(target) as string;

          var setting_type = valueType;
          if (setting_type == null)
          {
            if (local_value != null)
              setting_type = local_value.GetType();
            else              
              //Doing this so the callback below won't fail due to an incorrect type reference
              setting_type = typeof(StringCollection);
          }

          //check for admin overrides, note that local setting might locked because
          //it could be binary that we cannot modify
          AssemblySetting assemblySetting = FrameworkApplication.AdministratorSettings.GetAdminSetting(pluginName, property_name, setting_type);
          if (assemblySetting != null)
          {
            admin_value = assemblySetting.Value;
            // A non-null local value, including a default such as 0, always beats an unlocked
            // admin value here.
            if (assemblySetting.IsLocked || (local_value == null && admin_value != null))
              return admin_value; //If setting is locked, or the local setting is undefined then return the admin settings
          }
        }
        catch
        {
        }
        finally
        {
          mutex.ReleaseMutex();
        }

        //Local settings value
        return local_value;
      }

    }

    /// <summary>
    /// The write is skipped when administrator settings forbid updating this property. If the
    /// property name cannot be resolved, the error is swallowed and the write still runs under the
    /// lock.
    /// </summary>
    public static void SetValue(Action action)
    {
      try
      {
        // GetCallingAssembly resolves to the assembly that called SetValue, which is the plugin
        // name used for the admin lookup.
        string pluginName = Assembly.GetCallingAssembly().GetName().Name;

        var target = action.Target;
        var property_name = target.GetType().GetField("propertyName").GetValue(target) as string;

        if (!FrameworkApplication.AdministratorSettings.CanUpdateSetting(pluginName, property_name))
          return;
      }
      catch
      {
      }
      SafeAction(action);
    }    

    /// <summary>
    /// Saving goes through the same mutex as reads and writes, so it cannot interleave with them.
    /// </summary>
    public static void Save(Action action)
    {
      SafeAction(action);
    }

    public static void Upgrade(Action action)
    {
      SafeAction(action);
    }

    /// <summary>
    /// This runs f under the shared settings mutex. If the 30-second wait times out, f is skipped
    /// without notice. Any exception from f is swallowed.
    /// </summary>
    private static void SafeAction(Action f)
    {
      using (Mutex mutex = new Mutex(false, s_mutexID))
      {
        bool haveHandle = false;
        try
        {
          haveHandle = mutex.WaitOne(30000);
        }
        catch (AbandonedMutexException)
        {
          //threads have failed before...
          haveHandle = true;
        }

        if (!haveHandle)
          return;

        try
        {
          f();
        }
        catch
        {          
        }
        finally
        {
          mutex.ReleaseMutex();
        }
      }

    }

  }
}
