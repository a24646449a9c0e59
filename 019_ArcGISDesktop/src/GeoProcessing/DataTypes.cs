/*
 * Models geoprocessing parameter data types read from and written to "datatype" XML elements, and
 * backs a dialog that edits one such type as a list of rows. DataType parses an element into a
 * kind (simple, multivalue, value table or composite) with child types, and serializes it back.
 * DataTypesViewModel builds one editable row per child of a given DataType, lets the user add,
 * remove, reorder and retype rows and pick the multivalue or value-table toggle. GetResultDataType
 * then assembles the rows' XML into a new element and parses it back into a DataType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework;
using System.Windows.Input;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing{
  /// <summary>
  /// Immutable after construction; equality is by serialized XML, so two instances are equal when
  /// ToXML yields the same text.
  /// </summary>
  internal class DataType : IEquatable<DataType>{
    public enum type{
      eSimple,
      eMulti,
      eTable,
      eComposite
    }

    /// <summary>
    /// Child types; empty for types built from a bare name, and for simple types parsed from XML
    /// with no child elements.
    /// </summary>
    private DataType[] _composite;

    private string _typename;
    private string _label;
    private type _primary_type;

    public DataType(string name){
      _typename = name;
      _label = _typename.DataTypeLable();
      _composite = new DataType[0];
    }

    public DataType(XElement node){
      _typename = node.Attribute("name").Value;
      if (node.Element("displayname") != null)
        _label = node.Element("displayname").Value;
      else
        _label = _typename.DataTypeLable();
      // Every nested "datatype" element is parsed recursively, whatever the parent's kind.
      _composite = node.Elements("datatype")
        .Select(it => new DataType(it)).ToArray();

      // Only the fixed names below select a complex kind; any other name, including the two
      // record-set names, is simple.
      switch (_typename){
        case "GPMultiValue":
          // Only a lone composite child is flattened; lists with several rows keep every row.
          if (_composite.Length == 1 && _composite[0].IsComposite)
            _composite = _composite[0]._composite;
          _primary_type = type.eMulti;
          break;
        case "GPValueTable":
          _primary_type = type.eTable;
          break;
        case "GPComposite":
          _primary_type = type.eComposite;
          break;
        case "GPRecordSet":
        case "GPFeatureRecordSetLayer":
        default:
          _primary_type = type.eSimple;
          break;
      }
    }

    /// <summary>
    /// The argument must not be null. Child order and labels all affect the result because the
    /// whole XML text is compared.
    /// </summary>
    public bool Equals(DataType? c){
      var complex = c!.ToXML().ToString();
      var self = ToXML().ToString();

      return complex == self;
    }

    /// <summary>
    /// For a value table each child label goes on its own line; composite and multivalue join them
    /// with commas, e.g. "MultiValue of: a,b".
    /// </summary>
    public string TooltipLabels{
      get{
        var labels = String.Join(",", _composite.Select(it => it.Label));
        switch (_primary_type) {
          case type.eComposite:
            return string.Format("Composition of: {0}", labels);
          case type.eMulti:
            return string.Format("MultiValue of: {0}", labels);
          case type.eTable:
            labels = String.Join("\n", _composite.Select(it => it.Label));
            return string.Format("ValueTable of:\n{0}", labels);
          default:
            return _typename.DataTypeLable();
        }
      }
    }

    internal IReadOnlyList<DataType> types    { get => _composite; }
    public string                    Name     { get => _typename; }
    public string                    ColumnName { get => _label; }

    
    /// <summary>
    /// Recursive: a multivalue of a simple child and a composite of two simple children gives "[x]"
    /// and the two labels joined by a comma, nested as deep as the children go.
    /// </summary>
    public string Label { 
      get{
        if (_primary_type == type.eSimple) return _typename.DataTypeLable();
        var labels = String.Join(",", _composite.Select(it => it.Label));

        if (_primary_type == type.eMulti)
          return string.Format("[{0}]", labels);

        if(_primary_type == type.eTable)
          return "ValueTable";

        if (_primary_type == type.eComposite)
          return labels;

        return labels;
      }
    }

    public bool IsComplex  { get => _primary_type != type.eSimple; }
    public bool IsMultiValue { get => _primary_type == type.eMulti; }
    public bool IsValueTable { get => _primary_type == type.eTable; }
    public bool IsComposite  { get => _primary_type == type.eComposite; }


    /// <summary>
    /// Record sets are kept as simple types so they stay out of the complex branches above and are
    /// recognised only by name.
    /// </summary>
    public bool IsRecordSet {
      get{
        if (_primary_type != type.eSimple) return false;

        return _typename == "GPFeatureRecordSetLayer" || _typename == "GPRecordSet";
      }
    }



    /// <summary>
    /// Complex kinds write their fixed name and children but no displayname; simple kinds write the
    /// displayname but drop any children. A round trip therefore loses a complex type's label. The
    /// name attribute is added last, after the content.
    /// </summary>
    public static XElement toXML(DataType dt){
      var sub_elements = dt._composite
        .Select(it => toXML(it));
      var result = new XElement("datatype");

      var datatype = new XAttribute("name",dt._typename);
      switch (dt._primary_type) {
        case type.eMulti:
          datatype = new XAttribute("name","GPMultiValue");
          result.Add(sub_elements);
          break;
        case type.eTable:
          datatype = new XAttribute("name","GPValueTable");
          result.Add(sub_elements);
          break;
        case type.eComposite:
          datatype = new XAttribute("name","GPComposite");
          result.Add(sub_elements);
          break;
        case type.eSimple:
          result.Add(new XElement("displayname",dt._label));
          break;
      }
      result.Add(datatype);

      return result;
    }


    public XElement ToXML() => toXML(this);
  }



  /// <summary>
  /// Edits one DataType as rows; each row is a name plus optional sub-rows that together form a
  /// composite child.
  /// </summary>
  internal class DataTypesViewModel : ViewModelBase {

    /// <summary>
    /// One dialog row, or a sub-row when _controller is unset; only rows with a controller refresh
    /// OkEnabled when their name changes.
    /// </summary>
    internal sealed class DataTypeNameViewModel : PropertyChangedBase {

      internal string _name;

      internal DataTypesViewModel? _controller;
      internal string _label;

      internal ObservableCollection<DataTypeNameViewModel> _composite;

      /// <summary>
      /// Static, so the list is loaded once and shared by every row of every dialog.
      /// </summary>
      private static IList<GeoprocessingModule.DatatypeInfo>? _availableTypes;

      public string Name {
        get => _name;
        set {
          if (SetProperty(ref _name,value, () => Name))
            if(_controller != null)
              _controller.NotifyPropertyChanged("OkEnabled");
        }
      }

      public string ColumnName {
        get => _label;
        set => SetProperty(ref _label, value, () => ColumnName);
      }

      public ObservableCollection<DataTypeNameViewModel> composite {
        get => _composite;
      }


      /// <summary>
      /// Fire-and-forget: the first reader gets null, and the later notification makes bindings
      /// read AvailableTypes again. Only names whose component ID appears in the
      /// "esri_ParameterDataTypes" category are kept, sorted by label. If filtering throws, the
      /// list stays null and the next read retries.
      /// </summary>
      private async void check_availableTypes(){
        if (_availableTypes == null) {
          ICollection<GeoprocessingModule.DatatypeInfo> dataTypes = await GeoprocessingModule.QueryDatatypesAsync();
          try{
            var visible = Categories.GetComponentElements("esri_ParameterDataTypes").Select(it => it.ID).ToHashSet();

            _availableTypes = dataTypes.Where(it => visible.Contains(it.name))
              .OrderBy(it => it.label)
              .ToList();
            NotifyPropertyChanged("AvailableTypes");
          }
          catch(Exception e){
          }
        }
      }

      public IList<GeoprocessingModule.DatatypeInfo> AvailableTypes {
        get{
          check_availableTypes();
          return _availableTypes;
        }
      }


      /// <summary>
      /// A row with an empty name yields null, which drops it from its parent. With non-empty
      /// sub-rows the row becomes a composite whose first child is the row's own type, the reverse
      /// of how the constructor splits a complex child.
      /// </summary>
      internal XElement? toXML(){
        if (String.IsNullOrEmpty(_name)) return null;

        var dt = new XElement("datatype",
          new XAttribute("name",_name),
          new XElement("displayname",_label));
        if(_composite != null){
          var sub_elements = _composite.Select(it => it.toXML())
            .Where(it2 => it2 != null).ToArray();
          if (sub_elements.Count() > 0) {
            return new XElement("datatype", new XAttribute("name", "GPComposite"),
              new XElement("displayname", _label), dt, sub_elements);
          }
        }

        return dt;
      }
    }

    private string _dialogTitle = String.Empty;
    private bool? _dialogResult;

    private bool _isMultiValue;
    private bool _isValueTable;

    private int _currentItem;


    private ObservableCollection<DataTypeNameViewModel> _addedtypes;

    /// <summary>
    /// A complex child becomes a row named after its first child type, and the remaining child
    /// types become sub-rows. For example, a composite of GPString and GPLong labelled "Col" gives
    /// the row GPString/"Col" with sub-row GPLong.
    /// </summary>
    public DataTypesViewModel(DataType dataType){
      _isMultiValue = dataType.IsMultiValue;
      _isValueTable = dataType.IsValueTable;
      if (dataType.IsComplex) {
        _addedtypes = new ObservableCollection<DataTypeNameViewModel>(
          dataType.types.Select(it => {
            DataTypeNameViewModel expr;
            if (it.IsComplex) {
              var first = it.types.First();
              expr = new DataTypeNameViewModel {
                _name = first.Name,
                _label = it.ColumnName,
                _controller = this,
                _composite = new ObservableCollection<DataTypeNameViewModel>(
                it.types.Skip(1).Select(it2 => new DataTypeNameViewModel { _name = it2.Name, _label = it2.ColumnName }))
              };
            }
            else {
              expr = new DataTypeNameViewModel { _controller = this, _name = it.Name, _label = it.ColumnName, _composite = new ObservableCollection<DataTypeNameViewModel>() };
            }
            // Every row gets at least one empty sub-row for editing; its empty name makes toXML
            // skip it.
            if (expr._composite.Count == 0) expr._composite.Add(new DataTypeNameViewModel { _name = String.Empty });
            return expr;
          }));
      } else {
        _addedtypes = new ObservableCollection<DataTypeNameViewModel>();
        _addedtypes.Add(new DataTypeNameViewModel {_name = dataType.Name, _label = dataType.ColumnName, _composite = new ObservableCollection<DataTypeNameViewModel>(), _controller = this});
      }

      // Selects the last row, or -1 when a complex type had no children.
      _currentItem = _addedtypes.Count - 1;
    }

    public string Title{
      get => _dialogTitle; 
      set{ _dialogTitle = value;}
    }

    /// <summary>
    /// The multivalue and value-table toggles are mutually exclusive; setting one true clears the
    /// other and raises its notification.
    /// </summary>
    public bool IsMultiValue {
      get => _isMultiValue;
      private set{
        if (SetProperty(ref _isMultiValue, value, () => IsMultiValue)) {
          if (_isValueTable) {
            _isValueTable = false;
            NotifyPropertyChanged("IsValueTable");
          }
        }
      }
    }

    public bool IsValueTable {
      get=>_isValueTable; 
      private set{
        if (SetProperty(ref _isValueTable, value, () => IsValueTable)) {
          if (_isMultiValue) {
            _isMultiValue = false;
            NotifyPropertyChanged("IsMultiValue");
          }
        }
      }
    }

    /// <summary>
    /// "S" clears both toggles, giving a plain or composite type; any other parameter does nothing.
    /// </summary>
    public ICommand OnToggleClick {
      get {
        return new RelayCommand((o) =>{
          switch (o as string) {
            case "S":
              IsValueTable = false;
              IsMultiValue = false;
              break;
            case "T":
              IsValueTable = true;
              break;
            case "M":
              IsMultiValue  = true;
              break;
          }
        },() => { return true; }, false, false);
      }
    }

    public int curItem { get => _currentItem;
      set {
        SetProperty(ref _currentItem, value, () => curItem);
      }
    }

    public ICommand RemoveItem {
      get{
        return new RelayCommand(() => {
          // Index -1 means no selection; the last remaining row is never removed.
          if (curItem < 0 || (curItem == 0 && _addedtypes.Count == 1)) return;

          _addedtypes.RemoveAt(curItem);
          NotifyPropertyChanged("OkEnabled");
        }, true);
      }
    }

    public ICommand AddDataTypeName {
      get {
        return new RelayCommand(() => {
          AddNewDataTypeName();
        }, true);
      }
    }

    public ICommand MoveUp {
      get {
        return new RelayCommand(() => {
          // The top row cannot move up, and a single row cannot move at all.
          if (curItem < 0 || curItem == 0 || _addedtypes.Count == 1) return;
          _addedtypes.Move(curItem, curItem - 1);
        }, true);
      }
    }

    public ICommand MoveDown {
      get {
        return new RelayCommand(() => {
          // The bottom row cannot move down.
          if (curItem < 0 || (curItem == 0 && _addedtypes.Count == 1) || curItem == _addedtypes.Count - 1) return;

          _addedtypes.Move(curItem, curItem + 1);
        }, true);
      }
    }

    public ObservableCollection<DataTypeNameViewModel> AddedTypes {
      get => _addedtypes; 
    }


    private void AddNewDataTypeName(){
      _addedtypes.Add(new DataTypeNameViewModel {
        _name = String.Empty, _controller = this
      });
      NotifyPropertyChanged("OkEnabled");
    }

    public void OnOK() {
      DialogResult = true;
    }

    public Boolean? DialogResult { 
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }

    /// <summary>
    /// True when at least one row has a type name. With a single row this guarantees that row's XML
    /// is not null.
    /// </summary>
    public bool OkEnabled{
      get => _addedtypes.Any(it => !String.IsNullOrEmpty(it.Name));
    }

    /// <summary>
    /// Rows with empty names give null, and XElement ignores null content, so they are left out of
    /// the wrapper.
    /// </summary>
    public DataType GetResultDataType() {
      
      var subtypes = _addedtypes.Select(it => it.toXML());

      // Both toggles off with two rows, e.g. GPString and GPLong, gives a GPComposite of both. One
      // row gives that row's own element, which may itself be a composite if it has sub-rows.
      var result = _isMultiValue
        ? new XElement("datatype", new XAttribute("name", "GPMultiValue"), subtypes)
        : _isValueTable
          ? new XElement("datatype", new XAttribute("name", "GPValueTable"), subtypes)
          : _addedtypes.Count > 1
            ? new XElement("datatype", new XAttribute("name", "GPComposite"), subtypes)
            : subtypes.First();
      
      // Parsing reapplies the constructor rules, so a multivalue whose only row has sub-rows is
      // flattened into that composite's children.
      return new DataType(result);
    }

  }
}
