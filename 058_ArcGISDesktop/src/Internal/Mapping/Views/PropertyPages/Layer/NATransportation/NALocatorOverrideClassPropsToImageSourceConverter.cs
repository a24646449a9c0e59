/*
 * Turns two bound values into an image for a WPF multi-binding. Each value is coerced to a bool:
 * the first selects the default image, and the second, when false, selects the override image.
 * Null input, an empty array, a value rejected by ConverterHelper.HasValue, a count other than
 * two, or no chosen key returns DependencyProperty.UnsetValue.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer.NATransportation
{
  public sealed class NALocatorOverrideClassPropsToImageSourceConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo cultureInfo)
    {
      if (values == null || values.Length == 0)
      {
        return DependencyProperty.UnsetValue;
      }
      if (values.Any(value => !ConverterHelper.HasValue(value) ))
      {
        return DependencyProperty.UnsetValue;
      }
      // A non-bool value goes through Convert.ToBoolean with the given culture, and any conversion
      // failure counts as false. For example, the string "True" gives true and "abc" gives false.
      bool[] boolValues = values.Select(o =>
      {
        bool value = false;
        if (o is bool)
        {
          value = (bool)o;
        }
        else
        {
          try
          {
            value = System.Convert.ToBoolean(o, cultureInfo);
          }
          catch
          {
            value = false;
          }
        }
        return value;
      }).ToArray();

      if (boolValues.Length != 2)
      {
        return DependencyProperty.UnsetValue;
      }
      var isDefault = boolValues[0];
      var useDefaults = boolValues[1];
      var imageKey = string.Empty;
      // The three cases are: (true, any) gives DefaultKey, (false, false) gives OverrideKey, and
      // (false, true) leaves the key empty, so no image is returned.
      if (isDefault)
      {
        imageKey = DefaultKey;
      }
      else if (!useDefaults)
      {
       imageKey = OverrideKey;
      }
  
      if (string.IsNullOrWhiteSpace(imageKey))
      {
        return DependencyProperty.UnsetValue;
      }

      return ImageResourceUtility.FindResourceImage(imageKey);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo cultureInfo)
    {
      return ConverterHelper.ThrowConvertBackNotSupported(this);
    }

    public string DefaultKey { get; set; }
    public string OverrideKey { get; set; }

    /// <summary>
    /// These are the resource keys that ImageResourceUtility looks up. Both have public setters, so
    /// they can be replaced after construction.
    /// </summary>
    public NALocatorOverrideClassPropsToImageSourceConverter()
    {
      DefaultKey = "GenericHomeBlue16";
      OverrideKey = "GenericUnLockYellow16";
    }
  }
}
