using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
  /// <summary>
  /// The fields table of a pop-up data or chart element: the element's chosen fields first, in
  /// their order and selected, then the source's other fields and expressions unselected. Selection
  /// is kept parallel to Fields; OriginalFields and OriginalSelection hold what reset returns to.
  /// </summary>
  internal class PopupFieldsTableControlViewModel : PropertyChangedBase, IPopupFieldsProvider, IPopupFieldParent
  {
    private IPopupPageController _pageController;
    private IPopupPageEditor _pageEditor;
    private bool _canUseLayerFields;
    private bool _useLayerFields;
    private bool _numericFieldsOnly;
    private bool _isDirty;

    public PopupFieldsTableControlViewModel(bool canUseLayerFields)
    {
      _canUseLayerFields = canUseLayerFields;
    }

    public ObservableCollection<PopupFieldViewModel> Fields { get; } = new ObservableCollection<PopupFieldViewModel>();

    public List<bool> Selection { get; } = new List<bool>();

    public List<PopupFieldViewModel> OriginalFields { get; } = new List<PopupFieldViewModel>();

    public List<bool> OriginalSelection { get; } = new List<bool>();

    public PopupData PopupData => _pageEditor?.PopupData;

    public bool IsInternalChange { get; set; }

    public string UndoRedoMessage { get; set; }

    public bool IsDirty => _isDirty;

    public bool CanUseLayerFields
    {
      get { return _canUseLayerFields; }
      set { SetProperty(ref _canUseLayerFields, value, () => CanUseLayerFields); }
    }

    /// <summary>The element shows every field of its source rather than its own list.</summary>
    public bool UseLayerFields
    {
      get { return _useLayerFields; }
      set
      {
        if (SetProperty(ref _useLayerFields, _canUseLayerFields && value, () => UseLayerFields) && !IsInternalChange)
          _isDirty = true;
      }
    }

    /// <summary>
    /// Fills the table from the element's fields. A new element without fields starts with the
    /// pop-up's default fields selected; a chart lists only numeric fields.
    /// </summary>
    public void Initialize(IPopupPageController pageController, IPopupPageEditor pageEditor, string[] fields, bool useLayerFields, bool isNewItem, bool numericFieldsOnly = false)
    {
      _pageController = pageController;
      _pageEditor = pageEditor;
      _numericFieldsOnly = numericFieldsOnly;

      IsInternalChange = true;
      UseLayerFields = useLayerFields;
      Fields.Clear();
      Selection.Clear();

      var chosen = fields ?? (isNewItem && PopupData != null ? PopupData.DefaultFields.ToArray() : Array.Empty<string>());
      foreach (var name in chosen)
        AddField(name, true);

      if (PopupData != null)
      {
        foreach (var fieldInfo in PopupData.FieldInfos.Where(f => f != null && (!_numericFieldsOnly || f.IsNumeric)))
          AddField(fieldInfo.FieldName, false);
        // Expressions give text, so a chart does not offer them.
        if (!_numericFieldsOnly)
          foreach (var expression in PopupData.Expressions)
            AddField(PopupInfoExpression.ExpandedExpressionName(expression.Name), false);
      }

      OriginalFields.Clear();
      OriginalFields.AddRange(Fields);
      OriginalSelection.Clear();
      OriginalSelection.AddRange(Selection);

      IsInternalChange = false;
      _isDirty = false;
    }

    public void Uninitialize()
    {
      _pageController = null;
      _pageEditor = null;
    }

    public void ClearIsDirty() => _isDirty = false;

    /// <summary>The names of the selected fields, in table order.</summary>
    public string[] GetSelectedFieldList() =>
      Fields.Where((field, index) => index < Selection.Count && Selection[index]).Select(field => field.FieldName).ToArray();

    public void OnFieldSelected(PopupFieldViewModel field, bool selected)
    {
      int index = Fields.IndexOf(field);
      if (index < 0 || index >= Selection.Count || Selection[index] == selected)
        return;
      Selection[index] = selected;
      if (!IsInternalChange)
        _isDirty = true;
      NotifyPropertyChanged("Selected");
    }

    public CIMPopupFieldDescription GetPopupFieldDescription(string fieldName) =>
      PopupData?.PopupInfo.FieldDescriptions?.FirstOrDefault(description => description.FieldName == fieldName);

    /// <summary>
    /// Keeps the table's expression rows in step with the pop-up's expressions: an added one is
    /// offered (when the table lists expressions), a removed one leaves, a renamed one is renamed.
    /// </summary>
    public void OnExpressionsChanged(PopupExpressionChangedEventArgs args, bool includeExpressions)
    {
      var expression = args.PopupExpression;
      if (expression == null)
        return;

      IsInternalChange = true;
      if (args.Change == PopupExpressionChangedEventArgs.ExpressionChange.Added)
      {
        if (includeExpressions)
          AddField(PopupInfoExpression.ExpandedExpressionName(expression.Name), false);
      }
      else if (args.Change == PopupExpressionChangedEventArgs.ExpressionChange.Removed)
      {
        var name = PopupInfoExpression.ExpandedExpressionName(expression.Name);
        int index = Fields.ToList().FindIndex(field => field.FieldName == name);
        if (index >= 0)
        {
          _isDirty |= Selection[index];
          Fields.RemoveAt(index);
          Selection.RemoveAt(index);
        }
      }
      else if (args.HasNameChange)
      {
        foreach (var field in Fields.Where(field => field.FieldName == args.ExpandedOldExpressionName))
        {
          field.FieldName = args.ExpandedNewExpressionName;
          field.DisplayName = args.ExpandedNewExpressionName;
        }
      }
      IsInternalChange = false;
    }

    /// <summary>The largest value among the given fields of the element's layer or table; 0 when none.</summary>
    public Task<double> GetMaximumAxisValue(List<string> fieldNames)
    {
      var mapMember = PopupData?.MapMember;
      return QueuedTask.Run(() =>
      {
        double max = 0;
        using (RowCursor cursor = mapMember is BasicFeatureLayer layer ? layer.Search() : (mapMember as StandaloneTable)?.Search())
        {
          while (cursor != null && cursor.MoveNext())
          {
            using (var row = cursor.Current)
            {
              foreach (var name in fieldNames)
              {
                var value = row[name];
                if (value != null && !(value is DBNull))
                  max = Math.Max(max, Convert.ToDouble(value));
              }
            }
          }
        }
        return max;
      });
    }

    private void AddField(string fieldName, bool selected)
    {
      if (string.IsNullOrEmpty(fieldName) || Fields.Any(field => field.FieldName == fieldName))
        return;
      var info = PopupData?.FieldInfos.FirstOrDefault(f => f?.FieldName == fieldName);
      Fields.Add(new PopupFieldViewModel(this, fieldName, info?.ToString(), selected));
      Selection.Add(selected);
    }
  }
}
