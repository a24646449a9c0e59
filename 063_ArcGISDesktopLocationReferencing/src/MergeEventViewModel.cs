/*
 * Each instance is one feature row in a merge list. It keeps the feature's object ID and its
 * trimmed display text, and offers a command that asks the parent list to unselect that ID. Its
 * status label is computed from the parent's first selected OID each time it is read. Because of
 * that, a change notice for the label comes only when UpdateStatus is called.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal sealed class MergeEventViewModel : ViewModelBase
  {
    public RelayCommand _unselectCommand;
    private readonly MergeEventsViewModel _parent;
    private readonly long _oid;
    private bool _hasExpression;
    private readonly string _displayItem;
    private bool _isSelected;

    public MergeEventViewModel(MergeEventsViewModel parent, long oid, string displayItem, bool hasGottenExpression = true)
    {
      _oid = oid;
      // displayItem must be non-null, because Trim is called on it.
      _displayItem = displayItem.Trim();
      _isSelected = false;
      _hasExpression = hasGottenExpression;
      _parent = parent;
    }

    public System.Windows.Input.ICommand UnselectCommand
    {
      get
      {
        // The command is created on first read and reused after that. Executing it forwards this
        // row's OID to the parent.
        return _unselectCommand ?? (_unselectCommand = new RelayCommand(() => UnselectFeature()));
      }
    }

    /// <summary>
    /// UnselectCommand will call this to trigger the parent to unselect this feature
    /// </summary>
    private void UnselectFeature()
    {
      _parent.UnselectFeature(_oid);
    }

    public long OID { get { return _oid; } }

    private string NullIfEmpty(string s)
    {
      if (!string.IsNullOrEmpty(s))
        return s;
      else
        return null;
    }

    public string DisplayItem
    {
      // Falls back to the OID text when there is no expression or the text is empty. For example,
      // OID 42 with hasGottenExpression false shows "42".
      get { return NullIfEmpty(_hasExpression ? _displayItem : null) ?? _oid.ToString(); }
    }
    public string StatusItem
    {
      get
      {
        return (_parent.FirstSelectedFeatureOID == _oid) ? MergeEventsViewRes.ParenPreserve : "";
      }
    }
    public void UpdateStatus()
    {
      NotifyPropertyChanged("StatusItem");
    }
    public bool IsSelected
    {
      get { return _isSelected; }
      set
      {
        SetProperty(ref _isSelected, value, () => IsSelected);
      }
    }
  }
}
