/*
 * Holds one key field name and, whenever KeyField changes, raises FieldUpdate with the name it
 * held before. The setter saves the old value before calling SetProperty, and the object's own
 * PropertyChanged handler forwards it.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.Aviation.ViewModels.Preferences
{
  internal class SummaryTableKeyField : ViewModelBase
  {
    private string _prev_field;
    public SummaryTableKeyField(string kf)
    {
      KeyField = kf;
      // Subscribed after the first KeyField assignment, so constructing the object raises no
      // FieldUpdate.
      PropertyChanged += OnPropertyChanged;
    }

    private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(KeyField))
      {
        FieldUpdated(_prev_field);
      }
    }

    private string _KeyField;
    public string KeyField
    {
      get { return _KeyField; }
      set
      {
        // Saved on every set, even one that assigns the current value.
        _prev_field = _KeyField;
        SetProperty(ref _KeyField, value, () => KeyField);
      }
    }
    public string PreviousField
    {
      get { return _prev_field; }
    }

    public event EventHandler<string> FieldUpdate;
    private void FieldUpdated(string e)
    {
      FieldUpdate?.Invoke(this, e);
    }
  }
}
