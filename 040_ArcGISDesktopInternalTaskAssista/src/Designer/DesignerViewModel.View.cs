using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  internal partial class DesignerViewModel
  {
    private object _itemVM;
    /// <summary>The designer item being edited; the view shows its editor (raised as "Control").</summary>
    public object ItemVM
    {
      get { return _itemVM; }
      set { _itemVM = value; NotifyPropertyChanged("Control"); }
    }

    /// <summary>An editor the item supplies itself; null lets the view look one up.</summary>
    public UserControl UserControl { get; set; }

    private HostDialog _actionControl;
    /// <summary>The action being edited above the item's editor (raised as "ActionControl").</summary>
    public HostDialog ActionControl
    {
      get { return _actionControl; }
      set { _actionControl = value; NotifyPropertyChanged("ActionControl"); }
    }

    public UserControl ActionUserControl { get; set; }
  }
}
