/*
 * Turns a flat property set into editable, tooltip-bearing name/value rows; ParcelDatasetModel
 * calls LoadDisplayProperties with the dataset-info set, the editable names and the name
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Catalog.Geodatabase.ParcelDataset
{
  class PropertiesViewModelEx : ViewModelBase
  {
    private ObservableCollection<NameValuePairViewModelEx> _displayProperties = new ObservableCollection<NameValuePairViewModelEx>();

    public ObservableCollection<NameValuePairViewModelEx> DisplayProperties
    {
      get
      {
        return _displayProperties;
      }
      set
      {
        SetProperty(ref _displayProperties, value, () => DisplayProperties);
      }
    }

    public void LoadDisplayProperties(INativePropertySet propertySet, IEnumerable<string> editableProperties, Dictionary<string, string> propertyLocaleOriginalNamesDict)
    {
      // Replaces the whole collection through the DisplayProperties setter; a null property set
      // leaves it null.
      DisplayProperties = GetDisplayProperties(propertySet, editableProperties, propertyLocaleOriginalNamesDict);
    }

    public ObservableCollection<NameValuePairViewModelEx> GetDisplayProperties(INativePropertySet propertySet, IEnumerable<string> editableProperties, Dictionary<string, string> propertyLocaleOriginalNamesDict)
    {
      if (propertySet == null)
        return null;

      var ret = new ObservableCollection<NameValuePairViewModelEx>();
      for (int i = 0; i < propertySet.Count(); i++)
      {
        string key;
        object value;
        propertySet.GetKeyValue(i, out key, out value);

        // Rows are kept only for a non-empty key and a value whose string form is non-empty; e.g.
        // an empty string value is dropped.
        if (!string.IsNullOrEmpty(key) && value != null)
        {
          var valStr = Convert.ToString(value);
          if (!string.IsNullOrEmpty(valStr))
          {
            bool editable = editableProperties == null ? false : editableProperties.Any(propName => propName == key);
            // The tooltip is the resource text only when the dictionary maps this key to the
            // record-shape property name; otherwise it is the key itself.
            var tooltip = propertyLocaleOriginalNamesDict?.ContainsKey(key) == true && propertyLocaleOriginalNamesDict[key] == ParcelDatasetModel.MaximumParcelCountForRecordShapePropertyName ?
                                                          Resources.MaxParcelCountForRecordShapePropertyTooltip : key;
            // Doubles display with the "N" format in the current culture, e.g. 1234.5 as 1,234.50
            // under en-US, while the raw boxed value is passed on as the original for edit
            // tracking.
            if (value is double)
            {
              double ndb = Convert.ToDouble(value);
              ret.Add(new NameValuePairViewModelEx(key, ndb.ToString("N"), tooltip, value, editable));
            }
            else
              ret.Add(new NameValuePairViewModelEx(key, valStr, tooltip, value, editable));
          }
        }
      }

      return ret;
    }
  }
}
