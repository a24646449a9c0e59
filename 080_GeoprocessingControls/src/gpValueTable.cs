using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace Geoprocessing.Controls
{
  /// <summary>
  /// A value table parameter: one column a member datatype of the parameter's type
  /// (<c>&lt;datatype name="GPValueTable"&gt;&lt;datatype name=".."&gt;&lt;displayname/&gt;&lt;/datatype&gt;...</c>),
  /// one row a line of the value, rows separated by ';' and cells by ' ' (an empty cell is "#").
  /// It hosts the cells' controls. The value XML gives each column's choice list and domain filter
  /// in column order: <c>&lt;choice&gt;&lt;choice/&gt;...&lt;/choice&gt;</c>, <c>&lt;domainFilter&gt;&lt;domainFilter/&gt;...&lt;/domainFilter&gt;</c>.
  /// </summary>
  [gpControl("component/gpValueTable.xaml")]
  internal class gpValueTable : ValueControlBase, IValueEdit
  {
    internal List<valueTableColumn> _columns = new List<valueTableColumn>();
    /// <summary>The columns of the type, in type order: a column's place in the value XML.</summary>
    List<valueTableColumn> _typeColumns = new List<valueTableColumn>();
    protected ObservableCollection<valueTableRow> _rows = new ObservableCollection<valueTableRow>();
    protected bool _auto_add_empty_row = true;
    protected bool _canAddRemoveRows = true;
    /// <summary>1 while the table hands an edited cell's value on.</summary>
    protected int _updating;
    protected bool _suspended;
    protected bool _dirty;
    protected bool _rows_incomplete;
    string _controlLayout;
    bool _canDrag;

    public ObservableCollection<valueTableRow> Items => _rows;
    public IList<valueTableColumn> Columns => _columns;
    internal bool canAddRemoveRows => _canAddRemoveRows;

    public string ControlLayout
    {
      get => _controlLayout;
      set { _controlLayout = value; notify(() => ControlLayout); }
    }
    public bool CanDrag
    {
      get => _canDrag;
      set { _canDrag = value; notify(() => CanDrag); }
    }

    protected override void assignType(XElement typeXml)
    {
      base.assignType(typeXml);
      // Each member datatype gets a copy of the parameter XML with its own displayname and
      // datatype, as the composite control does.
      _columns = typeXml.Element("datatype").Elements("datatype")
        .Select(it =>
        {
          XElement xe = new XElement(typeXml);
          xe.Attribute("control_guid")?.Remove();
          xe.Element("displayname")?.Remove();
          xe.AddFirst(new XElement("displayname", it.Element("displayname")?.Value ?? it.Attribute("name")?.Value));
          xe.Element("datatype").ReplaceWith(it);
          var header = new valueTableHeader(xe);
          header.OnApply = new RelayCommand(() => apply_checked(header));
          return (valueTableColumn)header;
        })
        .ToList();
      _typeColumns = _columns;
      update_layout(_columns.Count);
    }

    /// <summary>Sets how the rows are laid out and whether an empty row is kept at the end.</summary>
    protected virtual void update_layout(int column)
    {
      ControlLayout = column == 1 ? "ONE-COLUMN" : "GRID";
    }

    protected virtual valueTableRow NewRow() => new valueTableRow(this);

    /// <summary>The columns with their choice list and domain filter from the value XML.</summary>
    protected List<valueTableColumn> getValueTableColumnDomain(XElement valueXml, List<valueTableColumn> columns)
    {
      foreach (var col in columns)
      {
        var index = _typeColumns.IndexOf(col);
        col.value_choice = valueXml?.Element("choice")?.Elements("choice").ElementAtOrDefault(index);
        col._domainFilter = valueXml?.Element("domainFilter")?.Elements("domainFilter").ElementAtOrDefault(index);
      }
      return columns;
    }

    #region value
    protected void setOnlyValue(string val) => base.setValueRaw(val);

    public override void setValueRaw(string val)
    {
      Interlocked.Exchange(ref _updating, 0);
      val ??= string.Empty;
      setOnlyValue(val);
      if (_suspended)
        return;
      _dirty = false;
      bool suspended = _suspended;
      _suspended = true;
      try
      {
        _columns = getValueTableColumnDomain(_valueXml, _columns);
        UpdateRows(val);
      }
      finally
      {
        _suspended = suspended;
        _rows_incomplete = false;
      }
    }

    /// <summary>The non-empty rows joined by ';'.</summary>
    public override string getValueRaw()
    {
      return string.Join(";", _rows.Select(it => it.ToString()).Where(it => !valueTableRow.IsEmpty(it)));
    }

    /// <summary>Gives each row its line of the value, adding and dropping rows to match.</summary>
    protected void UpdateRows(string val)
    {
      _rows_incomplete = true;
      var lines = string.IsNullOrEmpty(val) ? new List<string>() : val.split(';').ToList();
      while (_rows.Count > lines.Count)
        _rows.RemoveAt(_rows.Count - 1);
      for (int i = 0; i < lines.Count; i++)
      {
        if (i >= _rows.Count)
          _rows.Add(NewRow());
        _rows[i].RowID = i + 1;
        _rows[i].setText(lines[i]);
      }
      add_empty_row();
      _rows_incomplete = false;
    }

    void add_empty_row()
    {
      if (!_auto_add_empty_row || !_canAddRemoveRows)
        return;
      if (_rows.Count > 0 && valueTableRow.IsEmpty(_rows[^1].ToString()))
        return;
      var row = NewRow();
      row.RowID = _rows.Count + 1;
      _rows.Add(row);
      row.setText(string.Empty);
    }

    /// <summary>Hands the rows' value to the host.</summary>
    void push_rows()
    {
      for (int i = 0; i < _rows.Count; i++)
        _rows[i].RowID = i + 1;
      Value = getValueRaw();
      add_empty_row();
    }

    /// <summary>Adds a row for each value, the value in the column, the other cells empty.</summary>
    void add_rows(int column, IEnumerable<string> values)
    {
      var lines = _rows.Select(it => it.ToString()).Where(it => !valueTableRow.IsEmpty(it)).ToList();
      foreach (var value in values)
        lines.Add(valueTableRow.make_string(_columns.Select((_, i) => i == column ? value : string.Empty).ToList()));
      var val = string.Join(";", lines);
      UpdateRows(val);
      Value = val;
    }

    /// <summary>Closing a column's list adds a row for each checked entry.</summary>
    void apply_checked(valueTableHeader header)
    {
      var index = _columns.IndexOf(header);
      var keys = header.ChoiceList?.Where(it => it.IsChecked).Select(it => it.Key).ToList();
      if (index < 0 || keys == null || keys.Count == 0 || !_canAddRemoveRows)
        return;
      foreach (var item in header.ChoiceList)
        item.IsChecked = false;
      add_rows(index, keys);
    }
    #endregion

    #region row commands
    public ICommand OnDel => new RelayCommand(o =>
    {
      if (o is valueTableRow row && _rows.Remove(row))
        push_rows();
    });
    public ICommand OnDelAll => new RelayCommand(() =>
    {
      _rows.Clear();
      push_rows();
    });
    public ICommand OnUp => new RelayCommand(o => move(o as valueTableRow, -1));
    public ICommand OnDown => new RelayCommand(o => move(o as valueTableRow, 1));

    void move(valueTableRow row, int by)
    {
      var from = row == null ? -1 : _rows.IndexOf(row);
      var to = from + by;
      if (from < 0 || to < 0 || to >= _rows.Count)
        return;
      _rows.Move(from, to);
      push_rows();
    }
    #endregion

    #region IValueEdit
    /// <summary>The cells take their values from the rows, so the table has none to give.</summary>
    Task<string> IValueEdit.GetValueAsync(IValueControl paramViewModel) => Task.FromResult(default(string));

    void IValueEdit.UpdateValue(IValueControl param)
    {
      if (_suspended || Interlocked.Exchange(ref _updating, 1) == 1)
        return;
      try
      {
        _dirty = true;
        push_rows();
      }
      finally
      {
        Interlocked.Exchange(ref _updating, 0);
      }
    }

    Task<string> IValueEdit.getMetadataAsync(string paramName) => _host?.getMetadataAsync(paramName) ?? Task.FromResult(default(string));

    bool IValueEdit.NoLabels() => true;

    /// <summary>Many values dropped on a cell become rows of its column.</summary>
    bool IValueEdit.add_many(IValueControl param, string[] values)
    {
      if (!_canAddRemoveRows)
        return false;
      if (values == null)
        return true;
      var column = _rows.Select(it => it.Items.IndexOf(param as ValueControlBase)).FirstOrDefault(it => it >= 0, -1);
      if (column < 0)
        return false;
      add_rows(column, values);
      return true;
    }

    IValueControl[] IValueEdit.GetDependency(IValueControl from) => _host?.GetDependency(this) ?? Array.Empty<IValueControl>();

    void IValueEdit.SetBusy(bool busy) => _host?.SetBusy(busy);
    #endregion
  }
}
