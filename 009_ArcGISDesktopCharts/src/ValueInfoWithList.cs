using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

// Written for this repo from its callers (the first commit lacks it): a series of a chart as a row of its series
// grid: the value (field or category) that makes the series, its label and symbol, and the values the row may
// still take (those no other row of its grid holds).
namespace ArcGIS.Desktop.Charts
{
  internal class ValueInfoWithList : PropertyChangedBase, IDataGridInfo
  {
    private string _value;
    private string _label;
    private CIMSymbol _symbol;
    private ImageSource _symbolImage;
    private CIMChartTextProperties _dataLabelTextProps;
    private ImageSource _dataLabelTextImage;
    private bool _isSelected;
    private bool _isEditing;
    private List<string> _valueList;
    private ObservableCollection<ValueInfoWithList> _collection;

    public ValueInfoWithList(string value, string label, CIMSymbol symbol, List<string> valueList, ObservableCollection<ValueInfoWithList> collection)
      : this(value, label, symbol, null, valueList, collection) { }

    public ValueInfoWithList(string value, string label, CIMSymbol symbol, CIMChartTextProperties dataLabelTextProps, List<string> valueList,
      ObservableCollection<ValueInfoWithList> collection)
    {
      _value = value;
      _label = label;
      _symbol = symbol;
      _dataLabelTextProps = dataLabelTextProps;
      Init(valueList, collection);
    }

    /// <summary>Hands the row the values of the series and the grid it stands in.</summary>
    public void Init(List<string> valueList, ObservableCollection<ValueInfoWithList> collection)
    {
      _collection = collection;
      ValueList = valueList;
    }

    public string Value
    {
      get => _value;
      set => SetProperty(ref _value, value, () => Value);
    }

    public string Label
    {
      get => _label;
      set => SetProperty(ref _label, value, () => Label);
    }

    public CIMSymbol Symbol
    {
      get => _symbol;
      set => SetProperty(ref _symbol, value, () => Symbol);
    }

    public ImageSource SymbolImage
    {
      get => _symbolImage;
      set => SetProperty(ref _symbolImage, value, () => SymbolImage);
    }

    public CIMChartTextProperties DataLabelTextProps
    {
      get => _dataLabelTextProps;
      set => SetProperty(ref _dataLabelTextProps, value, () => DataLabelTextProps);
    }

    public ImageSource DataLabelTextImage
    {
      get => _dataLabelTextImage;
      set => SetProperty(ref _dataLabelTextImage, value, () => DataLabelTextImage);
    }

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value, () => IsSelected);
    }

    /// <summary>The row's label is being edited in the grid.</summary>
    public bool IsEditing
    {
      get => _isEditing;
      set => SetProperty(ref _isEditing, value, () => IsEditing);
    }

    /// <summary>All the values of the series.</summary>
    public List<string> ValueList
    {
      get => _valueList;
      set
      {
        SetProperty(ref _valueList, value, () => ValueList);
        NotifyPropertyChanged(nameof(AvailableValues));
      }
    }

    /// <summary>The values the row may take: its own and those no other row of its grid holds.</summary>
    public List<string> AvailableValues
    {
      get
      {
        var values = new List<string>();
        if (_valueList == null)
          return values;
        foreach (var v in _valueList)
        {
          bool taken = false;
          if (_collection != null)
            foreach (var row in _collection)
              if (row != this && row.Value == v && !string.IsNullOrEmpty(v))
                taken = true;
          if (!taken)
            values.Add(v);
        }
        return values;
      }
    }
  }
}
