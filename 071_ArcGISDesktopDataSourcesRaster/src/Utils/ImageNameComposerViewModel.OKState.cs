/*
 * Builds dictionaries from paired key and value arrays, and recomputes OKEnabled from the camera
 * table before raising a property-change notification for it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils
{
  internal partial class ImageNameComposerViewModel : ViewModelBase
  {
    /// <summary>
    /// Later duplicate keys overwrite earlier ones, so keys {"a","a"} with values {1,2} yield a=2;
    /// values needs at least keys.Length entries.
    /// </summary>
    private Dictionary<string, object> AddOrUpdateDict(string[] keys, dynamic[] values)
    {
      Dictionary<string, object> dict = new Dictionary<string, object>();

      for (int i = 0; i < keys.Length; i++)
      {
        if (dict.ContainsKey(keys[i]))
          dict[keys[i]] = values[i];
        else
          dict.Add(keys[i], values[i]);
      }

      return dict;
    }

    private void IsCameraTableDefined()
    {
      // With no table, OKEnabled keeps its old value and no notification is raised.
      if (ImageNameComposerParameters.CameraTable == null)
        return;

      ImageNameComposerParameters.OKEnabled = true;

      foreach (var field in ImageNameComposerParameters.CameraTable)
      {
        // Any field without a composer whose index differs from -1 turns OK off; an empty table
        // leaves it on.
        ImageNameComposerParameters.OKEnabled &= (field.Composers as ObservableCollection<dynamic>).Any(composer => (bool)(composer.ComposerIndexNum != -1));
      }

      NotifyChange("OKEnabled");
    }

    internal void NotifyChange(string propName)
    {
      NotifyPropertyChanged(new PropertyChangedEventArgs(propName));
    }
  }
}
