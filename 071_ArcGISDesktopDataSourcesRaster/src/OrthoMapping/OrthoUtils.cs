/*
 * Tears down browse-command and relay-command state held on dynamic property objects, and joins
 * string values into one semicolon-separated multivalue string.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  static partial class OrthoUtils
  {
    public static void DestroyBrowsablePropertyInfo(dynamic propInfo)
    {
			//skip if the command info is a null.  Nothing to destory.
      if (propInfo == null || propInfo.BrowseCommandInfo == null)
        return;
      // The change handler is detached only for writable properties that have a parent and a
      // parent property name.
      if ((!propInfo.PropertyIsReadOnly && propInfo.Parent != null && !string.IsNullOrEmpty(propInfo.ParentPropName)))
      {
        ((INotifyPropertyChanged) propInfo).PropertyChanged -= OnBrowsablePropertyValueChanged;
      }
      //If the command info is one we create then call a method to clean it up.
      if (propInfo.BrowseCommandInfo is CommandInfo commandInfo)
        commandInfo.DisconnectCommand();
      // Clearing the reference makes a second call return at the null check.
      propInfo.BrowseCommandInfo = null;
    }
    public static void DestroyRelayCommand(ObservableDynamicObject parent, string cmdPropName)
    {
      if (parent == null)
        return;
      // A value that is not a RelayCommand becomes null here.
      RelayCommand command = parent[cmdPropName] as RelayCommand;
      RFxEditorUtils.ClearRelayCommand(ref command);
      // The parent's entry is cleared whatever the cast produced.
      parent[cmdPropName] = null;
    }
		public static string CreateGPMultiValueString(IEnumerable<string> gpValue)
    {
      string multiValue = string.Empty;
      if (gpValue == null)
        return string.Empty;
      foreach (string value in gpValue)
      {
        // The separator depends on the accumulated text, so {"a","b"} gives "a;b" but {"","b"}
        // gives "b".
        if (!string.IsNullOrEmpty(multiValue))
          multiValue += ";";
        multiValue += value;
      }
      return multiValue;
    }
	}
}
