/*
 * Backs the arrangement panel for layout table frames. Query reads the fitting strategy, minimum
 * font size, columns, column balancing, sort fields and gaps from the selected elements. Each
 * setter then writes its one value back and commits it as an update-table-frames operation.
 * SortFieldItem rows call back into the panel's CommitSortFields whenever their direction or case
 * flag changes, and so do the add, remove and move commands. CommitSortFields rewrites the sort
 * settings of every field of the single selected CIM table frame. TableFrameGapItem rows store no
 * value: they read and commit a named gap property through the panel.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Layouts;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  #region class SortFieldItem

  /// <summary>
  /// One row of the sort list. Its direction and case flags are pushed to the owning panel as soon
  /// as they change, and equality by Name lets the panel's IndexOf and Remove find a row by field
  /// name alone.
  /// </summary>
  public class SortFieldItem : ViewModelBase
  {
    #region backing fields

    bool _ascending;
    bool _isCaseSensitive;

    #endregion

    #region ctor

    /// <summary>
    /// The flags are written to the backing fields, not through the setters, so building a row
    /// never triggers CommitSortFields. VM stays null if vm is not a TableFrameArrangementPanelVM.
    /// </summary>
    public SortFieldItem(string name, string alias, bool ascending, bool isCaseSensitive, object vm)
    {
      Name = name;
      Alias = alias;
      Tip = string.Format(Resources.TableFrameFieldAndAliasTip, alias);

      _ascending = ascending;
      NotifyPropertyChanged(() => Ascending);

      _isCaseSensitive = isCaseSensitive;
      NotifyPropertyChanged(() => IsCaseSensitive);

      this.VM = vm as TableFrameArrangementPanelVM;
    }

    #endregion

    #region properties

    public string Name { get; private set; }
    public string Alias { get; private set; }
    public string Tip { get; private set; }

    public bool Ascending
    {
      get => _ascending;
      set
      {
        // The commit runs only when SetProperty reports a change, so setting the same value again
        // does not rewrite the frame.
        if (SetProperty(ref _ascending, value, () => Ascending))
          VM.CommitSortFields();
      }
    }

    public bool IsCaseSensitive
    {
      get => _isCaseSensitive;
      set
      {
        if (SetProperty(ref _isCaseSensitive, value, () => IsCaseSensitive))
          VM.CommitSortFields();
      }
    }

    #endregion

    #region private properties

    private TableFrameArrangementPanelVM VM { get; set; }

    #endregion

    /// <summary>
    /// Alias and the sort flags are ignored: two rows for the same field name are equal even if one
    /// is descending.
    /// </summary>
    public override bool Equals(object obj)
    {
      var sortFieldItem = obj as SortFieldItem;
      if (sortFieldItem == null)
        return false;

      return Name == sortFieldItem.Name;
    }

    public override int GetHashCode()
      => Name.GetHashCode();
  }

  #endregion class SortFieldItem
  
  #region class TableFrameGapItem

  /// <summary>
  /// A row for one gap setting, identified by the property name in GapProp. The panel's
  /// InitialValue and Commit do the reading and writing, so the row itself holds no number.
  /// </summary>
  internal class TableFrameGapItem : ViewModelBase, IComparable
  {

    #region ctor

    public TableFrameGapItem(string caption, string tip, object vm, string gapProp)
    {
      Caption = caption;
      Tip = tip;
      this.VM = vm as TableFrameArrangementPanelVM;
      this.GapProp = gapProp;
    }

    #endregion ctor

    #region properties

    public string Caption { get; private set; }

    public string Tip { get; private set; }

    public double? Gap
    {
      // NaN is passed to InitialValue as the fallback, and null is allowed by the nullable type.
      get => VM.InitialValue(GapProp, (double?)Double.NaN);
      set
      {
        // The new value is compared with the current read-back so that unchanged edits are not
        // committed. NaN compares unequal even to itself, so a NaN value always passes this test.
        if (value != Gap)
          VM.Commit(GapProp, value, Resources.OperationUpdateTableFrames);
      }
    }

    #endregion properties

    #region internal methods

    /// <summary>
    /// After Query reloads the elements, this makes bindings read Gap again through the panel.
    /// </summary>
    internal void RefreshGap()
    {
      NotifyPropertyChanged(() => Gap);
    }

    #endregion

    #region private properties

    private TableFrameArrangementPanelVM VM { get; set; }

    private string GapProp { get; set; }

    #endregion

    #region IComparable

    /// <summary>
    /// Anything that is not a gap item, including null, sorts after this one. Otherwise the order
    /// is the culture-sensitive comparison of captions, and Equals reuses it, so items with equal
    /// captions are equal.
    /// </summary>
    public int CompareTo(object o)
    {
      TableFrameGapItem item = o as TableFrameGapItem;
      if (item == null)
        return 1;

      return this.Caption.CompareTo(item.Caption);
    }

    #endregion IComparable

    #region object override methods

    public override bool Equals(object obj)
      => CompareTo(obj) == 0;

    public override int GetHashCode()
      => Caption.GetHashCode();

    #endregion object override methods

  }

  #endregion

  internal class TableFrameArrangementPanelVM : GeneralPanelVM
  {

    #region Command Creation

    /// <summary>
    /// A temporary record for InitSortFields: it keeps each sorted field's stored order so the list
    /// can be ordered before the rows are built.
    /// </summary>
    internal struct SortInfo
    {
      internal string name;
      internal string alias;
      internal FieldSortInfo info;
      internal int order;
    }

    /// <summary>
    /// The three sort-list commands pair an action with a predicate that enables it, and they are
    /// built before the base setup runs.
    /// </summary>
    internal override void Create()
    {
      RemoveSortFieldCmd = new RelayCommand(() => OnRemoveSortField(), () => CanRemoveSortField());
      MoveSortFieldUpCmd = new RelayCommand(() => OnMoveSortFieldUp(), () => CanMoveSortFieldUp());
      MoveSortFieldDownCmd = new RelayCommand(() => OnMoveSortFieldDown(), () => CanMoveSortFieldDown());

      base.Create();
    }

    /// <summary>
    /// Each command is disconnected and cleared. The null checks let Dispose skip commands that
    /// were never created or have already been released.
    /// </summary>
    internal override void Dispose()
    {
      if (RemoveSortFieldCmd != null)
      {
        RemoveSortFieldCmd.Disconnect();
        RemoveSortFieldCmd = null;
      }

      if (MoveSortFieldUpCmd != null)
      {
        MoveSortFieldUpCmd.Disconnect();
        MoveSortFieldUpCmd = null;
      }

      if (MoveSortFieldDownCmd != null)
      {
        MoveSortFieldDownCmd.Disconnect();
        MoveSortFieldDownCmd = null;
      }

      base.Dispose();
    }

    #endregion

    #region query

    /// <summary>
    /// With no elements, nothing is reloaded and the previous values stay. Each value is read by
    /// property name with null as the fallback into its backing field, not through its setter, so
    /// loading never commits anything back. Then its change and any visibility that depends on it
    /// are announced.
    /// </summary>
    internal override async Task Query()
    {
      if (_elements == null || _elements.Length < 1)
        return;

      _fittingStrategy = InitialValue("FittingStrategy", (TableFrameFittingStrategy?)null);
      NotifyPropertyChanged(() => FittingStrategy);

      _minFontSize = InitialValue("MinFontSize", (double?)null);
      NotifyPropertyChanged(() => MinFontSize);
      NotifyPropertyChanged(() => IsMinFontSizeVisible);

      _columns = InitialValue("Columns", (int?)null);
      NotifyPropertyChanged(() => Columns);
      NotifyPropertyChanged(() => IsColumnsVisible);

      _balanceColumns = InitialValue("BalanceColumns", (bool?)null);
      NotifyPropertyChanged(() => BalanceColumns);

      InitSortFields();

      RefreshGaps();

      await base.Query();
    }

    #endregion query

    #region properties

    internal override string Caption => Resources.Arrangement;

    #region backing fields

    private TableFrameFittingStrategy? _fittingStrategy;
    private double? _minFontSize;
    private int? _columns;
    private bool? _makeColumnsSameWidth;
    private bool? _balanceColumns;

    #endregion backing fields

    /// <summary>
    /// The three visibility flags are derived from _fittingStrategy, so they are announced again
    /// after each real change.
    /// </summary>
    public TableFrameFittingStrategy? FittingStrategy
    {
      get => _fittingStrategy;
      set
      {
        if (SetProperty(ref _fittingStrategy, value, () => FittingStrategy))
        {
          CommitFittingStrategy(_fittingStrategy);
          NotifyPropertyChanged(() => IsMinFontSizeVisible);
          NotifyPropertyChanged(() => IsColumnsVisible);
          NotifyPropertyChanged(() => IsMakeColumnsSameWidthVisible);
        }
      }
    }

    /// <summary>
    /// A null strategy is never written. Otherwise the one value is written and committed without
    /// further prompting, and the same pattern is used by the other Commit methods below.
    /// </summary>
    internal async Task CommitFittingStrategy(TableFrameFittingStrategy? fittingStrategy)
    {
      if (fittingStrategy == null)
        return;

      WriteValue("FittingStrategy", fittingStrategy.Value);

      await CommitAsync(Resources.OperationUpdateTableFrames, false);
    }

    public double? MinFontSize
    {
      get => _minFontSize;
      set
      {
        if (SetProperty(ref _minFontSize, value, () => MinFontSize))
        {
          CommitMinFontSize(_minFontSize);
        }
      }
    }

    internal async Task CommitMinFontSize(double? MinFontSize)
    {
      if (MinFontSize == null)
        return;

      WriteValue("MinFontSize", MinFontSize.Value);

      await CommitAsync(Resources.OperationUpdateTableFrames, false);
    }

    /// <summary>
    /// True only for the two strategies that adjust font size. For example, AdjustColumns gives
    /// false, so the minimum font size is hidden.
    /// </summary>
    public bool IsMinFontSizeVisible => _fittingStrategy == TableFrameFittingStrategy.AdjustColumnsAndFont || _fittingStrategy == TableFrameFittingStrategy.AdjustFontSize;

    public int? Columns
    {
      get => _columns;
      set
      {
        // The commit is not run here. It is handed to _deColumns with a 500 argument and the new
        // value.
        if (SetProperty(ref _columns, value, () => Columns))
          _deColumns.Execute(500, CommitColumns, value);
      }
    }

    /// <summary>
    /// This is the object-typed callback for _deColumns. A value that is not an int becomes null,
    /// and then nothing is written.
    /// </summary>
    private void CommitColumns(object obj)
    {
      CommitColumns(obj as int?);
    }

    internal async Task CommitColumns(int? columns)
    {
      if (columns == null)
        return;

      WriteValue("Columns", columns.Value);

      await CommitAsync(Resources.OperationUpdateTableFrames, false);
    }

    /// <summary>
    /// True only for the two strategies that adjust columns.
    /// </summary>
    public bool IsColumnsVisible => _fittingStrategy == TableFrameFittingStrategy.AdjustColumns || _fittingStrategy == TableFrameFittingStrategy.AdjustColumnsAndFont;

    public bool? MakeColumnsSameWidth
    {
      get => _makeColumnsSameWidth;
      set
      {
        if (SetProperty(ref _makeColumnsSameWidth, value, () => MakeColumnsSameWidth))
        {
          CommitMakeColumnsSameWidth(_makeColumnsSameWidth);
        }
      }
    }

    internal async Task CommitMakeColumnsSameWidth(bool? flag)
    {
      if (flag == null)
        return;

      WriteValue("MakeColumnsSameWidth", flag.Value);

      await CommitAsync(Resources.OperationUpdateTableFrames, false);
    }

    /// <summary>
    /// Constant false, so the same-width option is never shown whatever the strategy.
    /// </summary>
    public bool IsMakeColumnsSameWidthVisible => false;

    public bool? BalanceColumns
    {
      get => _balanceColumns;
      set
      {
        // A null from the UI is ignored, and the last value stays in place.
        if (value == null)
          return;

        if (SetProperty(ref _balanceColumns, value, () => BalanceColumns))
        {
          CommitBalanceColumns(_balanceColumns);
        }
      }
    }

    internal async Task CommitBalanceColumns(bool? balanceColumns)
    {
      if (balanceColumns == null)
        return;

      WriteValue("BalanceColumns", balanceColumns.Value);

      await CommitAsync(Resources.OperationUpdateTableFrames, false);
    }

    /// <summary>
    /// Sorting is offered only for exactly one element. A null _elements gives null == 1, which is
    /// false.
    /// </summary>
    public bool IsSortingEnabled => _elements?.Length == 1;

    public ObservableCollection<SortFieldItem> SortFieldItems { get; private set; }
    
    public SortFieldItem SelectedSortFieldItem
    {
      get => _selectedSortFieldItem;
      set => SetProperty(ref _selectedSortFieldItem, value, () => SelectedSortFieldItem);
    }

    /// <summary>
    /// A new collection is built on each read from the visible fields of the single selected
    /// TableFrame. It skips OBJECTID and shape in any letter case, and it skips names already in
    /// SortFieldItems. For example, visible OBJECTID, NAME and POP, with NAME already sorted,
    /// yields only POP. New rows start ascending and case-sensitive.
    /// </summary>
    public ObservableCollection<SortFieldItem> UnusedSortFieldItems
    {
      get
      {
        if (_elements?.Length != 1)
          return null;

        var tf = _elements.FirstOrDefault() as TableFrame;
        if (tf == null)
          return null;

        IEnumerable<string> fieldNames = tf.FieldDescriptions?.Where(fd => fd.IsVisible)?.Select(fd => fd.Name);
        if (fieldNames == null)
          return null;

        var unusedSortFieldItems = new ObservableCollection<SortFieldItem>();
        foreach (var name in fieldNames)
        {
          if (!string.Equals(name, "OBJECTID", StringComparison.OrdinalIgnoreCase) &&
              !string.Equals(name, "shape", StringComparison.OrdinalIgnoreCase) &&
              !SortFieldItems.Any(i => i.Name == name))
          {
            var alias = tf?.FindAlias(name);
            unusedSortFieldItems.Add(new SortFieldItem(name, alias, true, true, this));
          }
        }

        return unusedSortFieldItems;
      }
    }

    #region Init Sort Fields

    /// <summary>
    /// The sort list is built only from a single CIM table frame with fields. Otherwise it returns
    /// early and the current list is kept. Fields with a sort setting and a non-negative order are
    /// collected, ordered by SortOrder and turned into rows, and the first row is selected.
    /// </summary>
    internal void InitSortFields()
    {
      //Add all the CIMTableFields backing the CIMTableFrame's fields to the sort
      CIMTableFrame ctf = null;
      if (_cimElements != null && _cimElements.Length == 1)
        ctf = _cimElements[0] as CIMTableFrame;
      if (ctf == null || ctf.Fields == null)
        return;

      var lstSortFields = new List<SortInfo>();
      foreach (CIMTableField f in ctf.Fields)
      {
        // A negative SortOrder counts as unsorted. This matches the -1 that CommitSortFields
        // writes to every field it resets.
        if (f.SortInfo != FieldSortInfo.None && 0 <= f.SortOrder)
          lstSortFields.Add(new SortInfo()
          {
            name = f.Name,
            /* alias from the tableframe - it already has updated alias*/
            alias = TableFrame.SelectedTableFrame?.FindAlias(f.Name),
            info = f.SortInfo,
            order = f.SortOrder
          });
      }

      var fields = new ObservableCollection<SortFieldItem>();
      if (lstSortFields.Any())
      {
        // Ascending by stored order: fields stored with orders 2 and 0 appear with the order-0
        // field first.
        lstSortFields.Sort((si1, si2) => { return si1.order.CompareTo(si2.order); });
        foreach (var f in lstSortFields)
        {
          // Each FieldSortInfo value is split into two flags. For example,
          // DescCase gives ascending false and case-sensitive true.
          // CommitSortFields joins them back into the same four values.
          bool ascending = (f.info == FieldSortInfo.Asc || f.info == FieldSortInfo.AscCase);
          bool isCaseSensitive = (f.info == FieldSortInfo.AscCase || f.info == FieldSortInfo.DescCase);
          fields.Add(new SortFieldItem(f.name, f.alias, ascending, isCaseSensitive, this));
        }
      }

      SortFieldItems = fields;
      NotifyPropertyChanged(() => SortFieldItems);

      _selectedSortFieldItem = fields?.FirstOrDefault();
      NotifyPropertyChanged(() => SelectedSortFieldItem);

      NotifyPropertyChanged(() => IsSortingEnabled);
      NotifyPropertyChanged(() => UnusedSortFieldItems);
    }

    #endregion

    /// <summary>
    /// Rewrites all sorting from the list. Every field is first reset to None and -1, then each
    /// listed row gets its combined sort value and the next order from 0. For example, rows POP
    /// (descending, not case-sensitive) and NAME (ascending, case-sensitive) become POP Desc order
    /// 0 and NAME AscCase order 1.
    /// </summary>
    internal async Task CommitSortFields()
    {
      NotifyPropertyChanged(() => SortFieldItems);
      if (_cimElements == null || _cimElements.Length != 1)
        return;

      var cimTableFrame = _cimElements[0] as CIMTableFrame;
      if (cimTableFrame == null || cimTableFrame.Fields == null)
        return;

      // The list is copied before the work is queued, so later UI edits do not change the rows
      // while they are written.
      var sortItems = SortFieldItems?.ToList();
      // The CIM changes and the commit run inside QueuedTask.Run.
      await QueuedTask.Run(async () =>
        {
          //reset all the sorting
          foreach (var cimField in cimTableFrame.Fields)
          {
            var f = (CIMTableField)cimField;
            f.SortInfo = FieldSortInfo.None;
            f.SortOrder = -1;
          }

          //Commit the sort order
          if (sortItems != null)
          {
            // The copy lets new fields be appended while the lookups still search the original
            // array.
            var fields = new List<CIMTableFrameField>(cimTableFrame.Fields);
            int sortOrder = 0;
            foreach (var item in sortItems)
            {
              var f = cimTableFrame.Fields.FirstOrDefault((xf) => { return ((CIMTableField)xf).Name == item.Name; });
              // If a sorted field is not in the frame, a default field is added under its name and
              // kept hidden.
              if (f == null)
              {
                //add the field to the array - default is not visible
                f = TableFrame.GetDefaultTableFrameField(cimTableFrame);
                ((CIMTableField)f).Name = item.Name;
                ((CIMTableField)f).IsVisible = false;
                fields.Add(f);
              }
              if (f != null)
              {
                if (item.Ascending && item.IsCaseSensitive)
                  ((CIMTableField)f).SortInfo = FieldSortInfo.AscCase;
                else if (item.Ascending && !item.IsCaseSensitive)
                  ((CIMTableField)f).SortInfo = FieldSortInfo.Asc;
                else if (!item.Ascending && item.IsCaseSensitive)
                  ((CIMTableField)f).SortInfo = FieldSortInfo.DescCase;
                else if (!item.Ascending && !item.IsCaseSensitive)
                  ((CIMTableField)f).SortInfo = FieldSortInfo.Desc;

                ((CIMTableField)f).SortOrder = sortOrder++;
              }
            }

            // The count differs only when a field was appended, and only then is the array
            // replaced.
            if (cimTableFrame.Fields.Length != fields.Count())
            {
              cimTableFrame.Fields = fields.ToArray();
            }
          }
          await CommitAsync(Resources.OperationUpdateTableFrames, false);
        });
    }

    /// <summary>
    /// Gates NewSortFieldItem, so a selection counts as a pick only while the picker popup is open.
    /// </summary>
    public bool PopupOpen {get; set;}

    /// <summary>
    /// The getter always returns null, so the picker never shows a current choice. The setter
    /// closes the popup before adding, so any later selection change while it is closed is ignored.
    /// </summary>
    public SortFieldItem NewSortFieldItem
    {
      get
      {
        return null;
      }
      set
      {
        if (!PopupOpen)
          return;
        PopupOpen = false;
        NotifyPropertyChanged(() => PopupOpen);

        AddSortFieldAsync(value);
      }
    }

    /// <summary>
    /// A new row is appended, so it gets the last order and the lowest priority, and it becomes the
    /// selection. The notification at the end makes the picker read null again.
    /// </summary>
    internal async Task AddSortFieldAsync(SortFieldItem item)
    {
      if (item == null)
        return;

      SortFieldItems.Add(item);
      SelectedSortFieldItem = item;

      await CommitSortFields();
      NotifyPropertyChanged(() => NewSortFieldItem);
    }

    #region RemoveSortField

    private SortFieldItem _selectedSortFieldItem;
    public RelayCommand RemoveSortFieldCmd { get; private set; }
    internal bool CanRemoveSortField() => SelectedSortFieldItem != null;

    internal void OnRemoveSortField()
    {
      RemoveSortFieldAsync();
    }

    /// <summary>
    /// The row is removed by name equality, and the first remaining row, or null, becomes the
    /// selection.
    /// </summary>
    internal async Task RemoveSortFieldAsync()
    {
      if (!CanRemoveSortField())
        return;

      SortFieldItems.Remove(SelectedSortFieldItem);
      SelectedSortFieldItem = SortFieldItems?.FirstOrDefault();

      await CommitSortFields();
    }

    #endregion

    #region MoveSortFieldUp

    //MoveSortFieldUp
    public RelayCommand MoveSortFieldUpCmd { get; private set; }
    /// <summary>
    /// IndexOf returns -1 for a row that is not in the list, and then this is false just as it is
    /// for the first row.
    /// </summary>
    internal bool CanMoveSortFieldUp()
    {
      if (SortFieldItems == null)
        return false;

      if (SelectedSortFieldItem == null)
        return false;

      return (0 < SortFieldItems.IndexOf(SelectedSortFieldItem));
    }

    internal void OnMoveSortFieldUp()
    {
      MoveSortFieldUpAsync();
    }

    /// <summary>
    /// The selection is captured before the move and set again after the commit.
    /// </summary>
    internal async Task MoveSortFieldUpAsync()
    {
      if (!CanMoveSortFieldUp())
        return;

      var selItem = SelectedSortFieldItem;
      int idx = SortFieldItems.IndexOf(SelectedSortFieldItem);
      // For example, a row at index 2 moves to index 1 and so gets order 1 at commit.
      SortFieldItems.Move(idx, idx-1);
      await CommitSortFields();

      SelectedSortFieldItem = selItem;
    }

    #endregion

    #region MoveSortFieldDown

    //MoveSortFieldDown
    public RelayCommand MoveSortFieldDownCmd { get; private set; }
    internal bool CanMoveSortFieldDown()
    {
      if (SortFieldItems == null)
        return false;

      if (SelectedSortFieldItem == null)
        return false;

      // With three rows, index 2 is the last one, so 2 < 2 is false.
      return (SortFieldItems.IndexOf(SelectedSortFieldItem) < (SortFieldItems.Count - 1));
    }

    internal void OnMoveSortFieldDown()
    {
      MoveSortFieldDownAsync();
    }

    internal async Task MoveSortFieldDownAsync()
    {
      if (!CanMoveSortFieldDown())
        return;

      var selItem = SelectedSortFieldItem;
      int idx = SortFieldItems.IndexOf(SelectedSortFieldItem);
      SortFieldItems.Move(idx, idx + 1);
      await CommitSortFields();

      SelectedSortFieldItem = selItem;
    }

    #endregion

    public ObservableCollection<TableFrameGapItem> Gaps => _gaps;

    ObservableCollection<TableFrameGapItem> _gaps;

    /// <summary>
    /// The first call creates the four gap rows in a fixed order, each bound to its property name.
    /// Later calls only make each row read its value again, since the rows hold no values of their
    /// own.
    /// </summary>
    private void RefreshGaps()
    {
      if (_gaps == null)
      {
        _gaps = new ObservableCollection<TableFrameGapItem>();
        _gaps.Add(new TableFrameGapItem(Resources.TableFrameColumnGap, Resources.TableFrameColumnGapTip, this, "ColumnGap"));
        _gaps.Add(new TableFrameGapItem(Resources.TableFrameHeadingGap, Resources.TableFrameHeadingGapTip, this, "HeadingGap"));
        _gaps.Add(new TableFrameGapItem(Resources.TableFrameHorizontalTextGap , Resources.TableFrameHorizontalTextGapTip , this, "HorizontalTextGap"));
        _gaps.Add(new TableFrameGapItem(Resources.TableFrameVerticalTextGap, Resources.TableFrameVerticalTextGapTip, this, "VerticalTextGap"));
        NotifyPropertyChanged(() => Gaps);
      }
      else
      {
        foreach (var g in _gaps)
          g.RefreshGap();
      }
    }

    #endregion properties

    #region private methods

    /// <summary>
    /// Used only by the Columns setter to pass CommitColumns and the new value.
    /// </summary>
    private DelayedExecute _deColumns = new DelayedExecute();

    #endregion private methods
  }
}
