/*
 * Base for the checkable entries offered when inserting dynamic text. Each subclass builds its
 * token from a layout name, a map frame name and a map member URI.
 */
using System.Xml.Serialization;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Core;
using QuaneniaSoftware.Windows;
using ArcGIS.Desktop.Framework.Controls; 
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
  internal abstract class DynamicTextItem : ObservableObjectBase
  {
    public DynamicTextItem(string caption, string tooltip, string tag, string selectedTag)
    {
      Caption = caption;
      NotifyPropertyChanged("Caption");
      Tooltip = tooltip;
      NotifyPropertyChanged("Tooltip");
      Tag = tag;
      NotifyPropertyChanged("Tag");
      // A null or empty selectedTag checks every item; otherwise only the item whose tag matches
      // starts checked.
      IsChecked = (string.IsNullOrEmpty(selectedTag) || (tag == selectedTag));
    }
    public abstract string GetToken(string LayoutName, string MapFrameName, string MapMemberUri);

    public string Caption { get; private set; }
    public string Tooltip { get; private set; }
    public string Tag { get; private set; }

    private bool _isChecked;
    public bool IsChecked
    {
      get { return _isChecked; }
      set { SetProperty(ref _isChecked, value, "IsChecked"); }
    }
  }
}
