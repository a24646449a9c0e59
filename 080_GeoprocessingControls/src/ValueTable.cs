/*
 * Models a geoprocessing value table for WPF binding. Column descriptors are read from parameter
 * XML, and each row holds one value control per column. A header subclass adds search filtering
 * and check-all selection over a column's choices. Rows are built from the host's column list, so
 * a row's items match its columns by index. setText pushes each column's choice XML into its
 * control, then splits a row string into per-control values; make_string joins the values back,
 * writing "#" for empty ones. Each column's choice list is built on first read and dropped
 * whenever its choice XML or filter changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace Geoprocessing.Controls
{
  #region  Header + pair
  internal class valueTableColumn : PropertyChangedBase
  {
	internal XElement _typeXml;
	internal XElement? _domainFilter;
	XElement? _value_choice;
	internal XElement? _value_ui;
	/// <summary>
	/// Clearing the cache and notifying both ChoiceList and HasList makes bound lists rebuild from
	/// the new choice XML on their next read.
	/// </summary>
	internal XElement? value_choice
	{
	  get => _value_choice;
	  set
	  {
		if (_value_choice == value) return;
		_value_choice = value;
		// reset
		_choiceList = null;
		NotifyPropertyChanged(nameof(ChoiceList));
		NotifyPropertyChanged(nameof(HasList));
	  }
	}
	public string Name => _typeXml.Element("displayname")!.Value;
	public bool HasList => (_value_choice != null && !HideList && !IsReadOnly) 
	                        && _value_choice.Attribute("type")?.Value != "choicelist"; // disable further child control
	public string? AutomationId => _typeXml.Attribute("name")?.Value;
  public string? paramName => AutomationId;
  internal bool IsReadOnly => _typeXml.Element("datatype")?.Attribute("readonly")?.Value == "true";
	/// By control type: Row count > 1 ex: tablename: dataelement
	internal bool HideList { get; set; }
  public bool IsField => _typeXml.Element("datatype")?.Attribute("name")?.Value == "Field";
	List<pair>? _choiceList;
	/// <summary>
	/// Stays null for hidden or read-only columns. If building throws, null is returned without
	/// caching, so the next read tries again.
	/// </summary>
	public IList<pair>? ChoiceList
	{
	  get
	  {
	  	try
	  	{
		  if (_choiceList == null
				  && !HideList && !IsReadOnly)
				  _choiceList = makeChoiceList();
		  return _choiceList;
	  	}
	  	catch
	  	{
		  return null;
	  	}
	  }
	}
	/// <summary>
	/// Each pair takes the XML value as Text and the key as Key. The filter runs before sorting.
	/// Only Field columns are sorted: 1 is ascending and 2 descending by Text, any other value
	/// keeps XML order. Variable items, if there are any, follow a separator pair whose text and
	/// key are both separator_key.
	/// </summary>
	List<pair> makeChoiceList()
	{
	  IEnumerable<pair> unsorted_list = xml_list_helper.getKeyValueList(_value_choice!)
		  .Select(it => new pair(it.Value, it.Key));
	  if (_filter != null)
		unsorted_list = unsorted_list.Where(_filter);

	  var sorting = IsField ? GeoprocessingModule.GetOptions().FieldsSorting : 0;
	  unsorted_list = sorting switch
	  {
			// see GPOptions.FieldsSorting
		1 => unsorted_list.OrderBy(it => it.Text),
		2 => unsorted_list.OrderByDescending(it => it.Text),
		_ => unsorted_list
	  };
	  var var_item_list = xml_list_helper.getKeyValueList(_value_choice!, [xml_list_helper.var_item_tags[1]])
		  .Select(it => new pair(it.Value, it.Key));
	  // This only tests whether any variable item exists; the sequence is enumerated again by
	  // AddRange.
	  if (var_item_list.FirstOrDefault() != null)
	  {
		var list = unsorted_list.ToList();
		list.Add(new pair(xml_list_helper.separator_key, xml_list_helper.separator_key));
		list.AddRange(var_item_list);
		return list;
	  }
	  return unsorted_list.ToList();
	}
	/// <summary>
	/// Dropping the cache makes the next ChoiceList read re-query, re-filter and re-sort the XML.
	/// </summary>
	protected void update_filter(Func<pair, bool>? filter)
	{
	  _filter = filter;
	  _choiceList = null;
	  NotifyPropertyChanged(nameof(ChoiceList));
	}
	Func<pair, bool>? _filter;
	// children
	internal sealed class pair(string text, string key) : PropertyChangedBase
	{
	  public bool IsChecked
	  {
		get => _isChecked;
		set => SetProperty(ref _isChecked, value, () => IsChecked);
	  }
	  public string Text => text;
	  public string Key => key;
	  public override string ToString() => Text;
	  internal bool _isChecked;
	}

	public string? debug_it { get; internal set; }
  
	public valueTableColumn(XElement typeXml) => _typeXml = typeXml;
  }
  #endregion

  #region value table row
  internal class valueTableRow : PropertyChangedBase
  {
	public ObservableCollection<ValueControlBase> Items => _items;
	ObservableCollection<ValueControlBase> _items = new ObservableCollection<ValueControlBase>();
	gpValueTable _host;
	/// <summary>
	/// Each column gets a new control with its own param XML: an empty value, an empty choice and
	/// enabled set to true, plus the column's UI element when it has one. Control order equals
	/// column order, which setText relies on.
	/// </summary>
	internal valueTableRow(gpValueTable host)
	{
	  _host = host;
	  foreach (var col in host._columns)
	  {
		var ctrl = ValueControlBase.createControl(col._typeXml);
		var valueXml = new XElement("param",
			new XElement("value", ""),
			new XElement("choice"));
		valueXml.SetAttributeValue("enabled", "true");
		if (col._value_ui != null)
		  valueXml.Add(col._value_ui);
		ctrl._valueXml = valueXml;
		ctrl.bind(host);
		_items.Add(ctrl);
	  }
	  // One read-only column makes the whole row non-deletable.
	  CanDelete = host.canAddRemoveRows && !host._columns.Any(it => it.IsReadOnly);
	}
	public ICommand OnDel => _host.OnDel;
	public ICommand OnDelAll => _host.OnDelAll;
	public ICommand OnUp => _host.OnUp;
	public ICommand OnDown => _host.OnDown;
	bool _isSelected;
	public bool IsSelected { get => _isSelected; set => base.SetProperty(ref _isSelected, value); }
	int _rowid;
	public int RowID { get => _rowid; 
	  internal set => base.SetProperty(ref _rowid, value, nameof(RowID)); }
	string _row_text = string.Empty;
 
  /// <summary>
  /// "#" marks an empty slot, so "#", "# #" and whitespace all count as empty.
  /// </summary>
  internal static bool IsEmpty(string value_txt)
	{
	  if (string.IsNullOrEmpty(value_txt)) return true;
	  var val_text = value_txt.Replace('#', ' ').Trim(); // workaround
	  return string.IsNullOrEmpty(val_text);
	}
	/// <summary>This is mostly useless as the underlying editor can be anything</summary>
	public bool CanDelete { get; init; }

  /// split val_text by ' ' regardless of quotation mark
  internal void setText(string val)
	{
	  // First pass: copy each column's current choice, domain filter and UI XML into its control
	  // before any values are applied.
	  for (int i = 0; i < _items.Count; i++)
	  {
		var col = _host._columns[i];
		var choice_elm = col.value_choice;

		var ctrl = _items[i];
		if (choice_elm != null)
		{
		  var itemtype = choice_elm.Attribute("type")!.Value;
		  // A vector choice holds one child per row, so RowID 1 takes the first child. A RowID of
		  // 0 or beyond the children yields null and falls back to an empty choice.
		  if (itemtype == "vector")
		  {
			// row 1
			// ParameterInfo.get_ValueList_Xml flattens multi_dim_dict
			choice_elm = choice_elm.Elements("choice").ElementAtOrDefault(_rowid - 1);
		  }
		  else if (itemtype == "choicelist")
		  {
			// choicelist
			// event gpEditControl_PreviewMouseUp
			if (ctrl is gpComposite cc)
			  ctrl._valueXml.SetAttributeValue("datatype", cc.ItemControl.DataTypeName);
		  }
		}
		// Keeps a "choice" element in place so the Element("choice")! lookup on the next call
		// still finds one.
		if (choice_elm == null) choice_elm = new XElement("choice");
		ctrl._valueXml.Element("choice")!.ReplaceWith(choice_elm);

		// Keeps at most one domainFilter element per control, always the column's current one.
		var filter = ctrl._valueXml.Element("domainFilter");
		if (filter != null)
		  filter.ReplaceWith(col._domainFilter);
		else
		  ctrl._valueXml.Add(col._domainFilter);

		if (col._value_ui != null)
		{
		  ctrl._valueXml.Element(col._value_ui.Name.LocalName)!.ReplaceWith(col._value_ui);
		}
	  }

	  // binding starts with this
	  // initial: 2 #
	  if (_row_text == val && !string.IsNullOrEmpty(val) && _items.Count > 0)
		_row_text = make_string(_items); // <string> -> "#"

	  if (_row_text != val)
	  {
		_row_text = val;
		// "#" or empty maps to an empty value. Quoted text longer than two characters is
		// un-escaped after pair trimming, and a trailing escaped backslash loses its last
		// character.
		Func<string, string> cleaned = it =>
		{
			 if (it == "#" || string.IsNullOrEmpty(it))
				return string.Empty;
			 //  string is GUID, number, single characters ...or combination.
			 var quoted = it.Length > 2 && it[0] == '"' && it[^1] == '"';
			 it = it.trim_pair_any();
			 // double-escape backslash
			 if (quoted) it = it.un_literal();
			 if (it.is_escaped_backslash_last())
				 it = it.Remove(it.Length - 1);
			 return it;
		 };
		// A single-column row is not split, so a value containing spaces stays whole.
		var cleaned_values = _items.Count > 1 ? gp_string_ext.split(val).Select(cleaned).ToList() : [ cleaned(val) ];

		//with index binding, clearing textbox does not default to 0.
		for (int i = 0; i < Math.Min(cleaned_values.Count(), _items.Count); i++)
		{
		  var ctrl = _items[i];
		  ctrl.setValueRaw(cleaned_values[i]);
		  ctrl.invalidateUI(false);
		}
		// Clears every control and fully refreshes its UI when the new text is empty.
		if (cleaned_values.Count == 0 && string.IsNullOrEmpty(val))
		  foreach (var ctrl in _items)
		  {
			ctrl.setValueRaw(string.Empty);
			ctrl.invalidateUI(true);
		  }
	  }
	  else
	  {
		// With unchanged text, each value is stored again, with "#" turned into an empty value.
		foreach (var ctrl in _items)
		  ctrl.setValueRaw(ctrl.Value == "#" ? string.Empty : ctrl.Value); // for active gp vis fetch
	  }
	}

	public override string ToString()
	{
	  return make_string(_items);
	}

	/// <summary>
	/// If a ListBox is left while the left button is held, dragging stays enabled until the mouse
	/// is released over that ListBox. The handler is detached first so it is never attached twice.
	/// </summary>
	public ICommand MouseLeaveCmd => new RelayCommand(o =>
	{
		if (o is ListBox lb)
		{
		  lb.MouseUp -= Lb_MouseUp;
		  if (Mouse.LeftButton == MouseButtonState.Pressed)
		  {
			lb.MouseUp += Lb_MouseUp;
			return;
		  }
		}
		_host.CanDrag = false;
	});
	public ICommand MouseEnterCmd => new RelayCommand(() =>
		_host.CanDrag = true);

	void Lb_MouseUp(object sender, MouseButtonEventArgs e)
	{
	  if (sender is ListBox lb)
	  {
		_host.CanDrag = false;
		lb.MouseUp -= Lb_MouseUp;
	  }
	}
	/// <summary>
	/// Joins the values with single spaces. Empty values become "#" and others pass through
	/// quote_and_escape, so values "a" and "" give "a" quoted as needed, then " #".
	/// </summary>
	internal static string make_string(ICollection list)
	{
	  var sb = new System.Text.StringBuilder();
	  foreach (var item in list)
	  {
		if (sb.Length > 0) sb.Append(' ');

		// internal value
		var val_str = item is ValueControlBase it
			? it.getValueRaw()
			: item.ToString();
		if (string.IsNullOrEmpty(val_str)) val_str = "#";
		else val_str = val_str.quote_and_escape();

		sb.Append(val_str);
	  }
	  return sb.ToString();
	}
  }
  #endregion

  #region  vt Head
  internal sealed class valueTableHeader : valueTableColumn
  {
	bool _popup;
	FieldSettingsViewModel? _fieldSettingsVM;
	public valueTableHeader(XElement typeXml) : base(typeXml)
	{
	  if (IsField)
	  {
		_fieldSettingsVM = new FieldSettingsViewModel();
		// A change to alias display or sorting rebuilds the filter. Because update_filter clears
		// the cache, the list is also re-sorted.
		GeoprocessingModule.GetOptions().PropertyChanged += (_, e) =>
		{
		if (e.PropertyName == nameof(ArcGIS.Desktop.Internal.GeoProcessing.GPOptions.FieldsShowAlias) ||
			e.PropertyName == nameof(ArcGIS.Desktop.Internal.GeoProcessing.GPOptions.FieldsSorting))
			update_filter(make_filter());
		};
	  }
	}

	public FieldSettingsViewModel? FieldSettingsVM => _fieldSettingsVM;
	public bool FieldSettingsVisibility => _fieldSettingsVM != null;

	#region filtering facillity
	public ICommand? OnApply { get; internal set; }
	/// <summary>
	/// Unchecks every choice, then closes the popup. Closing through IsPopup still runs OnApply.
	/// </summary>
	public static ICommand OnCancel => new RelayCommand(o =>
	{
	  if (o is valueTableHeader me)
	  {
		foreach (var item in me.ChoiceList)
		{
		  item.IsChecked = false;
		}
		me.IsPopup = false;
	  }
	});
	string? _lastSearchedText;
	/// <summary>
	/// Returns null when there is no search text, so nothing is filtered. When aliases are shown it
	/// matches Key, otherwise Text; both are case-insensitive substring matches.
	/// </summary>
	internal Func<pair, bool>? make_filter()
	{
	  if (string.IsNullOrEmpty(_lastSearchedText))
		return null;
	  return _fieldSettingsVM?.ShowAliases ?? false
		  ? it => (it.Key.Contains(_lastSearchedText, StringComparison.CurrentCultureIgnoreCase))
		  : it => (it.Text.Contains(_lastSearchedText, StringComparison.CurrentCultureIgnoreCase));
	}

	public string? SearchText
	{
	  get => _lastSearchedText;
	  set
	  {
		if (SetProperty(ref _lastSearchedText, value, nameof(SearchText)))
		{
		  update_filter(make_filter());
		}
	  }
	}

	#endregion

	/// <summary>
	/// OnApply runs only when the popup actually changes from open to closed. Opening only raises
	/// an IsCheckedAll change notification.
	/// </summary>
	public bool IsPopup
	{
	  get => _popup;
	  set
	  {
		if (SetProperty(ref _popup, value, nameof(IsPopup)) && !value)
		  OnApply?.Execute(null);
		if (value) IsCheckedAll = true;
	  }
	}
	public ICommand OnCheck => new RelayCommand(o =>
	{
	  if (o is pair p)
	  {
		p.IsChecked = !p.IsChecked;
		IsCheckedAll = true;
	  }
	});
	/// <summary>
	/// If any item is unchecked, all become checked; if all are checked, all are cleared.
	/// </summary>
	public ICommand OnCheckAll => new RelayCommand(() =>
	  {
		var check = ChoiceList!.Any(it => !it.IsChecked);
		foreach (var item in ChoiceList!)
		  item.IsChecked = check;
		IsCheckedAll = check;
	  });
	/// <summary>
	/// Three-state result: false when nothing (or no list) is checked, true when all are, null when
	/// some are. The setter only raises the change notification.
	/// </summary>
	public bool? IsCheckedAll
	{
	  get => ChoiceList?.Any(it => it.IsChecked) == true
		  ? (ChoiceList!.All(it => it.IsChecked) ? true : null)
		  : false;
	  private set => NotifyPropertyChanged(nameof(IsCheckedAll));
	}
  }
  #endregion
}
