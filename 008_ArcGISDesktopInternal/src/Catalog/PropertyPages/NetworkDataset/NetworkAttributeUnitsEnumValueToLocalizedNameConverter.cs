/*
 * Converts an esriNetworkAttributeUnits value from a binding into a localized unit name, taken
 * from either the plural or the abbreviated dictionary of NetworkAttributeUnitsEnumManager. Up to
 * three flags (lowercase, abbreviated, strip-undefined, in that order) may come as a bool[], an
 * object[] or a single value in the converter parameter. A unit that is not in the dictionary
 * falls back to the esriNAUUnknown entry.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  public sealed class NetworkAttributeUnitsEnumValueToLocalizedNameConverter : IValueConverter
  {
    /// <summary>
    /// Optional: Pass up to three bools:
    ///   useLowercase
    ///   useAbbreviatedName
    ///   stripUndefined
    /// </summary>
    public object Convert(object value, Type targetType, 
      object parameter, System.Globalization.CultureInfo cultureInfo)
    {
      if (!ConverterHelper.HasValue(value))
      {
        return DependencyProperty.UnsetValue;
      }

      // The thread's current culture, not the binding's cultureInfo argument, drives the integer
      // parsing, the flag conversion and the lowercasing.
      CultureInfo dataCulture = CultureInfo.CurrentCulture;

      int unitValueInteger = 0;

      if (value is int intValue)
      {
        unitValueInteger = intValue;
      }
      else
      {
        try
        {
          unitValueInteger = System.Convert.ToInt32(value, dataCulture);
        }
        catch
        {
          return DependencyProperty.UnsetValue;
        }
      }

      // A negative input yields an empty string instead of UnsetValue; any other integer is cast
      // to esriNetworkAttributeUnits whether or not a member has that value.
      if (unitValueInteger < 0)
      {
        return string.Empty;
      }

      esriNetworkAttributeUnits unit = (esriNetworkAttributeUnits)unitValueInteger;

      bool useLowercase = false;
      bool useAbbreviatedName = false;
      bool stripUndefined = false;

      if (ConverterHelper.HasValue(parameter))
      {
        object tempObj = null;
        object tempObj2 = null;
        object tempObj3 = null;

        // bool[] is tested separately because an array of a value type does not match object[];
        // any flag without an element stays false.
        if (parameter is bool[] parameters)
        {
          if (parameters.Length > 0)
          {
            tempObj = parameters[0];
          }
          if (parameters.Length > 1)
          {
            tempObj2 = parameters[1];
          }
          if (parameters.Length > 2)
          {
            tempObj3 = parameters[2];
          }
        }
        else if (parameter is object[] parametersObjects)
        {
          if (parametersObjects.Length > 0)
          {
            tempObj = parametersObjects[0];
          }
          if (parametersObjects.Length > 1)
          {
            tempObj2 = parametersObjects[1];
          }
          if (parametersObjects.Length > 2)
          {
            tempObj3 = parametersObjects[2];
          }
        }
        else
        {
          // A single non-array parameter controls only useLowercase; for example, true gives the
          // plural name in lowercase.
          tempObj = parameter;
        }

        // A flag is the bool itself or the result of Convert.ToBoolean; inputs that throw, such as
        // "on" or a number string, are taken as false.
        Func<object, bool> toBool = (obj) =>
        {
          bool boolResult = false;

          if (ConverterHelper.HasValue(obj))
          {
            if (obj is bool boolValue)
            {
              boolResult = boolValue;
            }
            else
            {
              try
              {
                boolResult = System.Convert.ToBoolean(obj, dataCulture);
              }
              catch
              {
                boolResult = false;
              }
            }
          }

          return boolResult;
        };

        useLowercase = toBool(tempObj);
        useAbbreviatedName = toBool(tempObj2);
        stripUndefined = toBool(tempObj3);
      }

      string abbrUnitName = string.Empty;
      if (stripUndefined && unit == esriNetworkAttributeUnits.esriNAUUnknown)
      {
        abbrUnitName = string.Empty;
      }
      else
      {
        var nameDictionary = useAbbreviatedName ?
          NetworkAttributeUnitsEnumManager.AbbreviatedNames :
          NetworkAttributeUnitsEnumManager.PluralNames;
        if (nameDictionary != null)
        {
          // When the unit is absent, TryGetValue leaves null in the out variable, which the
          // esriNAUUnknown lookup or the empty fallback then replaces; a null dictionary keeps the
          // initial empty string.
          if (!nameDictionary.TryGetValue(unit, out abbrUnitName))
          {
            if (!nameDictionary.TryGetValue(
              esriNetworkAttributeUnits.esriNAUUnknown, out abbrUnitName))
            {
              abbrUnitName = string.Empty;
            }
          }
        }

        // Null or whitespace names become empty before lowercasing. For example, object[] { false,
        // true, true } on esriNAUUnknown returns an empty string because stripping wins before any
        // lookup.
        if (string.IsNullOrWhiteSpace(abbrUnitName))
        {
          abbrUnitName = string.Empty;
        }
        else if (useLowercase)
        {
          abbrUnitName = abbrUnitName.ToLower(dataCulture);
        }
      }

      return abbrUnitName;
    }

    public object ConvertBack(object value, Type targetType, 
      object parameter, System.Globalization.CultureInfo cultureInfo)
    {
      return ConverterHelper.ThrowConvertBackNotSupported(this);
    }
  }
}
