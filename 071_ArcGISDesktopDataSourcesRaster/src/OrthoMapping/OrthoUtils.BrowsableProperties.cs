using System.ComponentModel;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal static partial class OrthoUtils
  {
    /// <summary>
    /// The row a page shows a browsable path with: PropertyValue (the path), its browse command,
    /// the automation id and whether a popup notification (with its icon) is shown. With a parent
    /// record and a property name, each new PropertyValue is handed on to that property of the
    /// parent (DestroyBrowsablePropertyInfo detaches it).
    /// </summary>
    public static dynamic CreateBrowsablePropertyInfo(object propertyValue, CommandInfo browseCommandInfo, string automationId, bool showPopupNotification,
      string popupIcon = "", ObservableNativePSWrapper parent = null, string parentPropName = null)
    {
      dynamic propInfo = new ObservableDynamicObject();
      propInfo.PropertyValue = propertyValue;
      propInfo.BrowseCommandInfo = browseCommandInfo;
      propInfo.AutomationId = automationId;
      propInfo.ShowPopupNotification = showPopupNotification;
      propInfo.PopupIcon = popupIcon;
      propInfo.PropertyIsReadOnly = false;
      propInfo.Parent = parent;
      propInfo.ParentPropName = parentPropName;
      if (parent != null && !string.IsNullOrEmpty(parentPropName))
        ((INotifyPropertyChanged)propInfo).PropertyChanged += OnBrowsablePropertyValueChanged;
      return propInfo;
    }
  }
}
