/*
 * Turns a network element type, bound as an integer, into its localized singular or plural name.
 * The binding entry point parses the value and an optional usePluralName flag, then hands both to
 * a static overload that holds the lookup and can also be called from code without a binding.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  public sealed class NetworkElementTypeToLocalizedNameConverter : IValueConverter
  {
    /// <summary>
    /// Optional: Pass a bool usePluralName
    /// </summary>
    public object Convert(object value, Type targetType, 
      object parameter, System.Globalization.CultureInfo cultureInfo)
    {
      if (!ConverterHelper.HasValue(value))
      {
        return DependencyProperty.UnsetValue;
      }

      CultureInfo dataCulture = CultureInfo.CurrentCulture;

      int eltTypeInteger = 0;

      if (value is int intValue)
      {
        eltTypeInteger = intValue;
      }
      else
      {
        try
        {
          // A value that is not an int is converted with the current culture; any failure returns
          // UnsetValue.
          eltTypeInteger = System.Convert.ToInt32(value, dataCulture);
        }
        catch
        {
          return DependencyProperty.UnsetValue;
        }
      }

      // The cast accepts any integer; values other than the three element types below end up as an
      // empty string.
      esriNetworkElementType eltType = (esriNetworkElementType)eltTypeInteger;

      bool usePluralName = false;

      if (ConverterHelper.HasValue(parameter))
      {
        object tempObj = null;

        // An object[] parameter supplies the flag in its first element; any other parameter that
        // has a value is used as the flag itself.
        if (parameter is object[] parameters)
        {
          if (parameters.Length > 0)
          {
            tempObj = parameters[0];
          }
        }
        else
        {
          tempObj = parameter;
        }

        if (ConverterHelper.HasValue(tempObj))
        {
          if (tempObj is bool usePluralNameValue)
          {
            usePluralName = usePluralNameValue;
          }
          else
          {
            // Strings such as "true" or "False" convert; anything that cannot become a bool leaves
            // the singular name in use.
            try
            {
              usePluralName = System.Convert.ToBoolean(tempObj, dataCulture);
            }
            catch
            {
              usePluralName = false;
            }
          }
        }
      }

      // This resolves to the static two-argument overload below, not to this four-argument method.
      return Convert(eltType, usePluralName);
    }

    public object ConvertBack(object value, Type targetType, 
      object parameter, System.Globalization.CultureInfo cultureInfo)
    {
      return ConverterHelper.ThrowConvertBackNotSupported(this);
    }

    /// <summary>
    /// Returns an empty string for any element type other than edge, junction or turn, in either
    /// the plural or the singular form.
    /// </summary>
    public static string Convert(esriNetworkElementType eltType, 
      bool usePluralName = false)
    {
      string retVal = string.Empty;

      if (usePluralName)
      {
        switch (eltType)
        {
          case esriNetworkElementType.esriNETEdge:
            retVal = SourceSettingsPropertyPageViewRes.NetworkElementTypeEdgePlural;
            break;
          case esriNetworkElementType.esriNETJunction:
            retVal = SourceSettingsPropertyPageViewRes.NetworkElementTypeJunctionPlural;
            break;
          case esriNetworkElementType.esriNETTurn:
            retVal = SourceSettingsPropertyPageViewRes.NetworkElementTypeTurnPlural;
            break;
        }
      }
      else
      {
        switch (eltType)
        {
          case esriNetworkElementType.esriNETEdge:
            retVal = SourceSettingsPropertyPageViewRes.NetworkElementTypeEdge;
            break;
          case esriNetworkElementType.esriNETJunction:
            retVal = SourceSettingsPropertyPageViewRes.NetworkElementTypeJunction;
            break;
          case esriNetworkElementType.esriNETTurn:
            retVal = SourceSettingsPropertyPageViewRes.NetworkElementTypeTurn;
            break;
        }
      }

      return retVal;
    }
  }
}
