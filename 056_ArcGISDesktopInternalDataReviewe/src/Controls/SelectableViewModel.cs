/*
 * View model that pairs a content object, assigned to Model, with a nullable IsSelected flag.
 * Changes to the flag raise PropertyChanged.
 */
using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
  internal class SelectableViewModel : ViewModelBase
  {
    public SelectableViewModel()
    {

    }
    public SelectableViewModel(object content, bool? isSelected = false, PropertyChangedEventHandler handler = null)
    {
      Model = content;
      IsSelected = isSelected;
      // The handler is attached after IsSelected is set, so it does not see the initial value.
      if (handler != null)
        this.PropertyChanged += handler;
    }

    private bool? _isSelected;
    public bool? IsSelected
    {
      get { return _isSelected; }
      set { SetProperty(ref _isSelected, value, () => IsSelected); }
    }
  }
}
