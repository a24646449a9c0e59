/*
 * Edits a multi-value field parameter as a list of rows, each a fieldItem holding one name, where
 * the parameter value is the rows joined by semicolons. setValueRaw splits the value into rows and
 * reloads the shared choice list from the XML. A row's Value setter and the delete command call
 * refresh, which joins the rows back into Value. Rows read the host's _list for their drop-down,
 * and _items and _list are guarded by _locks, which is also registered with WPF collection
 * synchronization.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;


using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Core.Geoprocessing;
using System.Windows.Data;
using ArcGIS.Desktop.Editing;

namespace Geoprocessing.Controls
{
  [gpControlAttribute(@"component/gpField.xaml")]
  internal class gpFieldListNew : ValueControlBase
  {
    public ObservableCollection<fieldItem> Items { get { return _items; } }

    protected gpFieldListNew()
    {
      // Registering the lock lets bound views accept changes to these collections made on other
      // threads while _locks is held.
      BindingOperations.EnableCollectionSynchronization(_items, _locks);
      BindingOperations.EnableCollectionSynchronization(_list, _locks);
    }

    protected object _locks = new object();
    protected ObservableCollection<fieldItem> _items = new ObservableCollection<fieldItem>();
    internal List<KeyValuePair<string, string>> _list = new List<KeyValuePair<string, string>>();

    public ICommand OnAddAll
    {
      get
      {
        return new RelayCommand(
            () =>
            {
              // Joins every choice value; choices Roads and Rivers give Roads;Rivers.
              string vs = string.Join(";", _list.Select(it => it.Value));
              Value = vs;
            }
            , true);
      }
    }

    public ICommand OnDelete
    {
      get
      {
        return new RelayCommand(
            () =>
            {
              lock (_locks)
              {
                // ToList copies the selection first so rows can be removed while iterating.
                foreach (var item in _items.Where(it => it.IsSelected).Select(it => it).ToList())
                  _items.Remove(item);

                // Remaining rows are renumbered from 1 after removal.
                int rowId = 1;
                foreach (var t in _items)
                  t.RowID = rowId++;

                // An emptied list gets one blank row back, pre-selected through the field so no
                // property change is raised.
                if (_items.Count == 0)
                {
                  // add clear item back
                  var xR = new fieldItem(this);
                  xR._isSelected = true;
                  _items.Add(xR);
                }

              }

              refresh();
            }
            , true);
      }
    }

    internal void refresh()
    {
      // Joins rows through fieldItem.ToString; rows A, B and the blank trailing row give A;B; with
      // a trailing separator.
      Value = string.Join<fieldItem>(";", _items);
    }

    public override void setValueRaw(string val)
    {
      base.setValueRaw(val);

      lock (_locks)
      {
      _list.Clear();
      // list[] may be empty?!
      if (xml_list_helper.is_list_type(_valueXml.Element("choice")))
        _list.AddRange(xml_list_helper.getKeyValueList(_valueXml.Element("choice"), xml_list_helper.var_item_tags));

      // Split always yields at least one token, so _items is non-empty when Last is read below.
      var tokens = val.Split(';');

      // grow or shrink
      int i = 0;
      // Existing rows are reused in place and their fields written directly, so the Value setter
      // and its host refresh are not triggered.
      for (i = 0; i < Math.Min(_items.Count, tokens.Length); ++i)
      {
        _items[i]._value = tokens[i];
        _items[i].refresh();
        _items[i].RowID = (i + 1);
      }
      for (; i < tokens.Length; ++i)
      {
        var xR = new fieldItem(this);
        xR._value = tokens[i];
        xR.RowID = (i + 1);
        _items.Add(xR);
      }
      //shrink if needed
      while (i < _items.Count)
        _items.RemoveAt(i);

      // add extra item, always
      if (_items.Last().Value != string.Empty)
      {
        // When the last row has text, all rows are deselected and a blank row numbered 0 is
        // appended; for A;B with three existing rows, the third is removed and then replaced by
        // the blank row.
        foreach (var t in _items)
          t.IsSelected = false;

        var w = new fieldItem(this);
        w.RowID = 0;
        _items.Add(w);
      }
      }
    }
  }

  internal class fieldItem : ViewModelBase
  {
    internal bool _isSelected = false;
    public bool IsSelected
    {
      get { return _isSelected; }
      set { SetProperty(ref _isSelected, value, () => IsSelected); }
    }
    internal string _value = string.Empty;
    public string Value
    {
      get { return _value; }
      set
      {
        // Only a real change pushes the joined value back to the host.
        if (SetProperty(ref _value, value, () => Value))
          _host.refresh();
      }
    }
    public string Key { get; set; }

    protected gpFieldListNew _host;

    internal void refresh()
    {
      NotifyPropertyChanged("Value");
      NotifyPropertyChanged("HasList");
      NotifyPropertyChanged("list");
    }

    internal fieldItem(gpFieldListNew h)
    {
      _host = h;
    }

    public bool HasList { get { return this._host._list.Count > 0; } }
    public ReadOnlyCollection<KeyValuePair<string, string>> list
    {
      // Each access wraps the host's shared choice list in a new read-only view.
      get { return new ReadOnlyCollection<KeyValuePair<string, string>>(_host._list); }
    }
    int _idx = 0;
    public int RowID
    {
      get { return _idx; }
      set { SetProperty(ref _idx, value, () => RowID); }
    }
    /// <summary>
    /// The host joins rows by this text.
    /// </summary>
    public override string ToString() { return _value; }
  }
}
