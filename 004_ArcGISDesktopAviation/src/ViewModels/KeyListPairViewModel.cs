/*
 * Wraps a KeyListPair model for binding. The key and the modified flag are read straight from the
 * model. The selected values sit in an observable collection that is filled from the model's
 * values. After that load, each add to or remove from the collection is forwarded to the model,
 * and ValuesModified is then re-announced so bound views can refresh.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
  class KeyListPairViewModel : ViewModelBase
  {
    private Models.KeyListPair _Model;
    private List<string> _KeySelectableValues;
    private ObservableCollection<string> _SelectedValues;


    public KeyListPairViewModel(Models.KeyListPair model)
    {
      _Model = model;
      Model = model;
      _SelectedValues = new ObservableCollection<string>();
      // The handler is attached after LoadValues runs, so loaded values are not passed back to the
      // model's AddValue.
      LoadValues();
      _SelectedValues.CollectionChanged += OnSelectedValuesCollectionChanged;
    }

    public String Key
    {
      get { return _Model.Key; }
    }

    public bool ValuesModified
    {
      get { return _Model.ValuesModified; }
    }

    public List<string> KeySelectableValues
    {
      get { return _KeySelectableValues; }
    }

    public ObservableCollection<string> SelectedValues
    {
      get { return _SelectedValues; }
      set
      {
        // The handler is moved from the old collection to the new one, so only the current
        // collection feeds the model; values already in the new collection are not passed to
        // AddValue.
        if (_SelectedValues != null)
          _SelectedValues.CollectionChanged -= OnSelectedValuesCollectionChanged;
        SetProperty(ref _SelectedValues, value);
        if (_SelectedValues != null)
          _SelectedValues.CollectionChanged += OnSelectedValuesCollectionChanged;
      }
    }

    private void OnSelectedValuesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Only Add and Remove reach the model; Replace, Move and Reset change nothing in it but
      // still re-announce ValuesModified.
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        foreach (string addItem in e.NewItems)
        {
          _Model.AddValue(addItem);
        }
      }
      else if (e.Action == NotifyCollectionChangedAction.Remove)
      {
        foreach (string removeItem in e.OldItems)
        {
          _Model.RemoveValue(removeItem);
        }
      }
      this.NotifyPropertyChanged(nameof(ValuesModified));
    }

    private void LoadValues()
    {
      IEnumerable<string> values = _Model.GetValues();
      foreach (string value in values)
      {
        _SelectedValues.Add(value);
      }
    }

    public void SetKeySelectableValues(List<string> fields)
    {
      // Only the first call has an effect, and it stores a copy of fields; later calls keep that
      // first list.
      if (_KeySelectableValues == null)
        _KeySelectableValues = new List<string>(fields);
    }
  }
}
