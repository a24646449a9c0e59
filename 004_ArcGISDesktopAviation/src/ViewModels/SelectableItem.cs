/*
 * A checkable list entry with a name, an optional description and a Selected or Unselected status;
 * only IsChecked and Status raise change notifications.
 */
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Contracts;
using System.ComponentModel;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
  internal class SelectableItem : ViewModelBase
  {
    private string _name;
    private bool _isChecked;
    private string _description;

    /// <summary>
    /// Flag WorkspaceTableItem reads so that unchecking during a reset only updates Status.
    /// </summary>
    public bool Resetting { get; set; } = false;
    public string Name { get => _name; set => _name = value; }
    public bool IsChecked { get => _isChecked; set => SetProperty(ref _isChecked, value, () => IsChecked); }
    public string Description { get => _description; set => _description = value; }
    
    private StatusEnum _status = StatusEnum.Unselected;
    public StatusEnum Status { get => _status; set => SetProperty(ref _status, value, "Status"); }

    public SelectableItem()
    {      
    }

    public override string ToString()
    {
      // With a description the text is Name-Description, for example "Runways-Main"; otherwise it
      // is just Name.
      if (!string.IsNullOrWhiteSpace(_description))
      {
          return Name + '-' + Description;
      }
        return Name;
    }

    internal enum StatusEnum
    {
      Selected = 0,
      Unselected = 1
    }
  }
}
